/*
 * Settings for the combatant info shown while buying combatants in a shop. They choose dialogue or
 * HUD display, the UI box and whether a portrait is included. SetContent fills one page of the
 * inherited page list with the combatant and an optional portrait.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Buy: Combatant information.
	/// </summary>
	public class ShopBuyCombatantInfo : BaseCombatantInformationDisplay
	{
		/// <summary>
		/// Portrait type.
		/// </summary>
		[EditorEndCondition()]
		[EditorAutoInit()]
		[EditorCondition("showPortrait", true)]
		[EditorHelp("Portrait Type", "Select the portrait type that will be used.")]
		public AssetSelection<PortraitTypeAsset> portraitType;

		/// <summary>
		/// Shop: As dialogue.
		/// </summary>
		[EditorHelp("As Dialogue", "The combatant info will be displayed as a dialogue when accepting a combatant from the list.\nThe quantity selection starts when accepting the combatant info dialogue.\nIf disabled, the info will be displayed like a HUD (i.e. without available interaction), accepting a selected combatant will start the quantity selection.")]
		public bool asDialogue = false;

		/// <summary>
		/// Shop: Use UI.
		/// </summary>
		[EditorHelp("UI Box", "The UI box used to display the info.")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// Shop: Show portrait.
		/// </summary>
		[EditorSeparator()]
		[EditorHelp("Show Portrait", "Display a portrait of the combatant (if available).")]
		public bool showPortrait = false;

		public ShopBuyCombatantInfo()
		{
		}

		public override void SetContent(IUIBox box, Combatant combatant, int pageIndex)
		{
			// The portrait is looked up only when showPortrait is set; if the lookup yields null,
			// the page gets null instead of a UIPortrait wrapper.
			IPortrait p = this.showPortrait ? combatant.UI.GetPortrait(this.portraitType) : null;
			// pageIndex indexes the inherited page collection directly, so it must be within that
			// collection's range.
			this.page[pageIndex].SetContent(box, combatant,
				(p != null ? new UIPortrait(p) : null));
		}
	}
}

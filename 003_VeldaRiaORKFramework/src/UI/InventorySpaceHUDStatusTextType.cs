using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Shows a combatant's used and total inventory space and the used share as a percent,
	/// refreshed when its inventory changes.
	/// </summary>
	[EditorSettingInfo("Inventory Space", "Displays the combatant's inventory space (current and maximum).")]
	public class InventorySpaceHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Space Format", "Define the format that will be used for the space value.\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string spaceFormat = "0";
		[EditorHelp("Percent Format", "Define the format that will be used for the percent value (<spacepercent>).\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string percentFormat = "0.0";
		
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<space> = used space, <spacetotal> = total space, <spacepercent> = percent value")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<space>");
	
		
		/// <summary>
		/// Gets the displayed text.
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}
	
		
		/// <summary>
		/// Gets the text content for the selected data call and language of this type.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <returns>The content.</returns>
		public override UIText GetContent(DataCall call)
		{
			// Only combatant users are handled; any other user gives null, so nothing is
			// displayed.
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if(combatant != null)
			{
				// The helper's result is scaled by 100 to give a percent. For example, a fraction
				// of 0.25 with the default "0.0" format shows as 25.0.
				float percent = ValueHelper.GetPercent(
					combatant.Inventory.Space, 0, combatant.Inventory.TotalSpace) * 100f;
				UIText r = this.text.Current;
				
				// Used and total space share the same number format, so setting one decimal
				// affects both values.
				r.Replace("<spacetotal>", combatant.Inventory.TotalSpace.ToString(this.spaceFormat));
				r.Replace("<spacepercent>", percent.ToString(this.percentFormat));
				r.Replace("<space>", combatant.Inventory.Space.ToString(this.spaceFormat));
				// Variable text codes are resolved last, from the first handler of the configured
				// variable origin.
				r.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				
				return r;
			}
			return null;
		}
		
		
		/// <summary>
		/// Registers the notify for the selected call.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Pooled list of variable handlers to unregister. Used for variable text codes.</param>
		/// <param name="isTimeUpdate">Updates each frame on next update?</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			// Call base first so the variable-origin subscriptions stay in place alongside the
			// inventory event.
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if(combatant != null)
			{
				// Must stay paired with the removal in Unregister, which resolves the same
				// combatant from the same call.
				combatant.Events.UIInventoryChanged += notify;
			}
		}
		
		
		/// <summary>
		/// Unregisters the notify for the selected call.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Pooled list of variable handlers to unregister. Used for variable text codes.</param>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);
			
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if(combatant != null)
			{
				combatant.Events.UIInventoryChanged -= notify;
			}
		}
	}
}

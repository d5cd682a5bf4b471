/*
 * Builds HUD text for a shortcut slot from a drag shortcut wrapper. Only the wrapper's SlotOrigin
 * is read, so a wrapper with an origin always yields text regardless of what else it carries. The
 * shortcut settings fill the slot codes from that origin before variable codes resolve against the
 * variable origin's first handler. Other users, or a wrapper without a slot origin, give null.
 */
using UnityEngine;

using VeldaRia.Makinom;

using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Shortcut slot.
	/// </summary>
	[EditorSettingInfo("Shortcut Slot", "Displays information of a shortcut slot (used this for empty slots to display the slot index).")]
	public class ShortcutSlotHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// The text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("<slotname> = slot name, <slotshortname> = slot short name, <slotdescription> = slot description, <sloticon> = slot icon, <slotcustomcontent=KEY> = slot custom content 'KEY'\n" +
			"<slotindex> = slot index")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <inheritdoc />
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		/// <inheritdoc />
		public override UIText GetContent(DataCall call)
		{
			DragShortcutWrapper wrapper = (call.User as DragShortcutWrapper);
			if (wrapper != null && wrapper.SlotOrigin != null)
			{
				UIText local = this.text.Current;
				ORK.ShortcutSettings.ReplaceSlotContent(local, wrapper.SlotOrigin);

				local.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

				return local;
			}

			return null;
		}
	}
}

/*
 * Builds HUD text for a slot of an inventory container, taken from a drag shortcut wrapper that
 * carries that slot. Only the <slotindex> code is filled, formatted through the inventory
 * container settings. Variable codes are then resolved against the variable origin's first
 * handler. Any other user, or a wrapper without a container slot, gives null.
 */
using UnityEngine;

using VeldaRia.Makinom;

using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Inventory container slot.
	/// </summary>
	[EditorSettingInfo("Inventory Container Slot", "Displays information of an inventory container's slot.")]
	public class InventoryContainerSlotHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// The text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("<slotindex> = slot index")]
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
			if (wrapper != null && wrapper.InventoryContainerSlot != null)
			{
				UIText local = this.text.Current;
				local.Replace("<slotindex>", ORK.InventoryContainers.FormatSlotIndex(wrapper.InventoryContainerSlot.SlotIndex));

				local.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

				return local;
			}

			return null;
		}
	}
}

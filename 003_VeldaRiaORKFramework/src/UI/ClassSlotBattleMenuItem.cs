using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Battle menu settings for class slots.
	/// </summary>
	[EditorSettingInfo("Class Slot", "Lists the combatant's class slots and allows changing the equipped class (similar to the class slot menu).")]
	public class ClassSlotBattleMenuItem : BaseBattleMenuItem
	{
		[EditorSeparator]
		[EditorTitleLabel("List Sorting")]
		/// <summary>
		/// The sorting settings for class lists.
		/// </summary>
		public AdvancedContentSorter
			contentSorter = new AdvancedContentSorter();

		/// <summary>
		/// Add unequipping.
		/// </summary>
		[EditorSeparator]
		public AddUnequipButton
			unequipButton = new AddUnequipButton();
		/// <summary>
		/// Only add unequipping if it's allowed.
		/// </summary>
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorHelp("Only If Allowed", "The unequip button is only added if unequipping is allowed on the class slot.", "")]
		public bool
			unequipOnlyAllowed = false;

		/// <summary>
		/// The button.
		/// </summary>
		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("ClassButton")]
		public ContentInput button;
		
		/// <summary>
		/// Content layout for the class slot.
		/// </summary>
		[EditorFoldout("Slot Content Layout", "Define the layout of the class slot buttons.", "")]
		[EditorEndFoldout]
		public ORKSlotButtonContentLayout
			contentLayout;
		/// <summary>
		/// Use empty layout.
		/// </summary>
		[EditorFoldout("Empty Content Layout", "The empty content layout is used when a class slot isn't equipped with anything.", "")]
		[EditorHelp("Use Empty Layout", "Use a separate content layout for empty class slots.\nIf disabled, empty class slots will use the slot content layout.", "")]
		public bool
			useEmptyLayout = false;
		/// <summary>
		/// Use a different content layout for empty class slots.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("useEmptyLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ORKSlotButtonContentLayout
			emptyContentLayout;

		/// <summary>
		/// Creates an instance of 'ClassSlotBattleMenuItem'.
		/// </summary>
		public ClassSlotBattleMenuItem()
		{
			// Re-assigns the field defaults so every instance starts from the same state;
			// emptyContentLayout is left unset here and relies on auto-init when useEmptyLayout is
			// enabled.
			this.contentSorter = new AdvancedContentSorter();
			this.unequipButton = new AddUnequipButton();
			this.unequipOnlyAllowed = false;
			this.button = new ContentInput("Class");
			this.contentLayout = new ORKSlotButtonContentLayout("title", ORKSlotContentLayoutType.SlotTextAndIcon);
			this.useEmptyLayout = false;
		}
		/// <summary>
		/// Returns the item's editor name.
		/// </summary>
		/// <returns>
		/// The name.
		/// </returns>
		public override string ToString()
		{
			return "Class Slot";
		}

		/// <summary>
		/// Adds the item to the list.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="owner">Combatant.</param>
		/// <param name="bm">Battle menu.</param>
		/// <param name="parent">Parent (from a battle event, when the battle menu was called by one).</param>
		public override void AddToMenu(
			ref List<BMItem> list,
			Combatant owner,
			BattleMenu bm,
			BattleMenuItem parent)
		{
			// One button opens the slot list; the individual slots are created later in
			// ClassSlotBMItem.Accepted, which calls GetChoiceContent for each slot.
			var content = bm.contentLayout.GetContent(this.button.GetContent());
			// Custom input is applied after the content is built, so it decorates the final button
			// rather than the raw content.
			this.customInput.Use(content);
			list.Add(new ClassSlotBMItem(content, this, parent));
		}

		/// <summary>
		/// Gets the content for a class slot choice.
		/// </summary>
		/// <returns>
		/// The choice content.
		/// </returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="classSlot">Class slot.</param>
		public UIButtonInputContent GetChoiceContent(Combatant combatant, ClassSlot classSlot)
		{
			// An equipped slot shows the class with the combatant's data; an empty slot shows the
			// slot's own empty content instead.
			if(classSlot.Equipped) {
				return this.contentLayout.GetContent(
					classSlot.Settings,
					classSlot.Class,
					combatant);
			}
			else if(this.useEmptyLayout) {
				// The empty layout is only read when useEmptyLayout is true, which is also the
				// only case where the editor initialises it.
				return this.emptyContentLayout.GetContent(
					classSlot.Settings,
					classSlot.Settings.emptyContent);
			}

			// With the empty layout disabled, empty slots fall back to the regular slot layout,
			// showing the slot's empty content.
			return this.contentLayout.GetContent(
				classSlot.Settings,
				classSlot.Settings.emptyContent);
		}
	}
}

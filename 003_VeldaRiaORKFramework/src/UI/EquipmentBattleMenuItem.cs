using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Equipment battle menu item.
    /// </summary>
    [EditorSettingInfo("Equipment", "Lists the combatant's equipment slots and allows changing the equipment (similar to the equipment menu).")]
    public class EquipmentBattleMenuItem : BaseBattleMenuItem
    {
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref='EquipmentBattleMenuItem'/> class.
		/// </summary>
		public EquipmentBattleMenuItem()
		{
			// Defaults list every slot whatever its contribution, and keep blocked and linked
			// slots visible and active.
			this.onlyContributing = Consider.Ignore;
			this.blockedSlotDisplay = BlockedSlotDisplayType.Show;
			this.linkedSlotDisplay = BlockedSlotDisplayType.Show;
			
			// Sorter, unequip settings, button and slot layout are created here, so a new item
			// never starts with them null. emptyContentLayout is not created here.
			this.contentSorter = new AdvancedContentSorter();
			this.unequipButton = new AddUnequipButton();
			this.unequipOnlyAllowed = false;
			// Default button text, used unless changed in the editor.
			this.button = new ContentInput("Equipment");
			// Slot buttons default to showing the slot's text and icon.
			this.contentLayout = new ORKSlotButtonContentLayout("title", ORKSlotContentLayoutType.SlotTextAndIcon);
			// Off by default, so empty slots fall back to contentLayout.
			this.useEmptyLayout = false;
		}
		#endregion

		#region Variables

		#region Inspector
		#region List

		[EditorHelp("Only Contributing", "Select if only equipment slots that are contributing to the wearer's status will be displayed:\n- Yes: Only equipment slots contributing will be used.\n- No: Only equipment slots that are not contributing will be used.\n- Ignore: Ignores the equipment slots contribution.", "")]
		/// <summary>
		/// Equipment slots contribution to wearer's status.
		/// </summary>
		public Consider onlyContributing;

		[EditorHelp("Blocked Slot Display", "Select how equipment slots that are currently blocked (by equipment on other slots) will be displayed:\n- Show: They're shown and active like unblocked slots.\n- Inactive: They're shown, but inactive.\n- Hidden: They're not shown.")]
		/// <summary>
		/// Determines how blocked slots will be displayed.
		/// </summary>
		public BlockedSlotDisplayType blockedSlotDisplay;
		
		[EditorHelp("Linked Slot Display", "Select how equipment slots that are currently linked to other slots (by multi-slot equipment) will be displayed:\n- Show: They're shown and active like unblocked slots.\n- Inactive: They're shown, but inactive.\n- Hidden: They're not shown.")]
		/// <summary>
		/// Determines how linked slots will be displayed.
		/// </summary>
		public BlockedSlotDisplayType linkedSlotDisplay;
		
		#region Content Sorting

		[EditorSeparator]
		[EditorTitleLabel("List Sorting")]
		/// <summary>
		/// Available content sorting.
		/// </summary>
		public AdvancedContentSorter contentSorter;

		#endregion
		#region Unequip Buttons

		[EditorSeparator]
		/// <summary>
		/// Automatic unequip buttons.
		/// </summary>
		public AddUnequipButton unequipButton;
		
		[EditorHelp("Only If Allowed", "The unequip button is only added if unequipping is allowed on the equipment slot.", "")]
		/// <summary>
		/// If the unequip button is only added if allowed.
		/// </summary>
		[EditorElseCondition]
		[EditorEndCondition]
		public bool unequipOnlyAllowed;

		#endregion
		#region Contents
		
		/// <summary>
		/// Unlike the other built-in items there's no action-info option, so this custom button is
		/// always used.
		/// </summary>
		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The button.
		/// </summary>
		[EditorLanguageExport("EquipmentButton")]
		public ContentInput button;
		
		[EditorFoldout("Slot Content Layout", "Define the layout of the equipment slot buttons.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The slot content layout.
		/// </summary>
		public ORKSlotButtonContentLayout contentLayout;

		[EditorHelp("Use Empty Layout", "Use a separate content layout for empty equipment slots.\nIf disabled, empty equipment slots will use the slot content layout.", "")]
		[EditorFoldout("Empty Content Layout", "The empty content layout is used when an equipment slot isn't equipped with anything.", "")]
		/// <summary>
		/// Determines whether to use the empty layout.
		/// </summary>
		public bool useEmptyLayout;

		/// <summary>
		/// Only shown while useEmptyLayout is true. GetChoiceContent reads it only in that case.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("useEmptyLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The empty content layout.
		/// </summary>
		public ORKSlotButtonContentLayout emptyContentLayout;
		
		#endregion
		#endregion
		#endregion

		#endregion

		/// <summary>
		/// Returns the <see cref="EquipmentBattleMenuItem"/> as string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return "Equipment";
		}

		/// <summary>
		/// Adds an <see cref="EquipmentSlotBMItem"/> to the given list.
		/// </summary>
		/// <param name="list">The <see cref="BMItem"/> list.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="bm">Battle Menu.</param>
		/// <param name="parent">Parent.</param>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// Always the custom button. The cast throws if the menu layout isn't a
			// ButtonContentLayout<ORKContentLayout>.
			var content = ((ButtonContentLayout<ORKContentLayout>)bm.contentLayout).GetContent(this.button.GetContent());

			this.customInput.Use(content);

			// Only one entry is added here for all slots. It receives this item, carrying the list
			// and layout settings above.
			list.Add(new EquipmentSlotBMItem(content, this, parent));
		}
		
		/// <summary>
		/// Gets the content for the given <see cref="EquipmentSlot"/>.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="equipSlot">Equip slot.</param>
		public UIButtonInputContent GetChoiceContent(Combatant combatant, EquipmentSlot equipSlot)
		{
			// An equipped slot shows its equipment. An empty slot shows the slot's own
			// emptyContent instead.
			if (equipSlot.Equipped)
			{
                // The combatant is passed only for equipped slots. Empty-slot content is built
                // without it.
                return this.contentLayout.GetContent(equipSlot.Settings, equipSlot.Equipment, combatant);
            }
			else if (this.useEmptyLayout)
			{
				// Reached only for empty slots with useEmptyLayout on.
				return this.emptyContentLayout.GetContent(equipSlot.Settings, equipSlot.Settings.emptyContent);
			}

			// Empty slot with useEmptyLayout off: it uses the same layout as equipped slots, fed
			// the slot's emptyContent.
			return this.contentLayout.GetContent(equipSlot.Settings, equipSlot.Settings.emptyContent);
		}
	}
}

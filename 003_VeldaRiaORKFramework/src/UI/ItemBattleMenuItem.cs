/*
 * Defines the battle menu entry for items, whose fields set whether item types come before the
 * items, whether empty types show, whether types need a usable item to be active, how types and
 * items are sorted, and the button's content and layout. AddToMenu adds one button to the list,
 * built from the configured content and wrapped in an ItemTypeBMItem.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Item battle menu item: lists the items usable in battle (optionally separated by item
	/// types).
	/// </summary>
	[EditorSettingInfo("Item", "Lists the items usable in battle.")]
	public class ItemBattleMenuItem : BaseBattleMenuItem
	{
		[EditorHelp("Use Sub Menu", "The item types are shown first, the items after selecting a type.", "")]
		public bool subMenu = false;

		/// <summary>
		/// Only shown in the editor while subMenu is enabled.
		/// </summary>
		[EditorHelp("Show Empty Types", "Item types without usable items are shown as well.", "")]
		[EditorCondition("subMenu", true)]
		[EditorEndCondition]
		public bool showEmptyTypes = false;

		[EditorHelp("Check Useable", "An item type is only active if one of its items can be used.", "")]
		public bool checkUseableItem = false;

		[EditorSeparator]
		[EditorTitleLabel("Type Sorting")]
		public TypeSorter typeSorter = new TypeSorter();

		[EditorSeparator]
		[EditorTitleLabel("List Sorting")]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorLanguageExport("ItemButton")]
		[EditorEndFoldout]
		public ContentInput button = new ContentInput();

		[EditorHelp("Own Item Layout", "The item buttons use their own content layout instead of the battle menu's.", "")]
		public bool ownItemLayout = false;

		/// <summary>
		/// Only shown and edited while ownItemLayout is enabled.
		/// </summary>
		[EditorCondition("ownItemLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ORKButtonContentLayout itemLayout;

		public ItemBattleMenuItem()
		{
		}

		public override string ToString()
		{
			return "Item";
		}

		/// <summary>
		/// The own target menu can be used.
		/// </summary>
		public override bool AllowOwnTargetMenu
		{
			get { return true; }
		}

		/// <summary>
		/// Adds the item entry, which opens the item types or items.
		/// </summary>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// The entry's own button always uses the battle menu's layout, not itemLayout.
			var content = bm.contentLayout.GetContent(this.button.GetContent());
			this.customInput.Use(content);
			// Passes null as the first argument, with this entry and the parent.
			list.Add(new ItemTypeBMItem(null, content, this, parent));
		}
	}
}

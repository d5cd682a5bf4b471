using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Displays shortcuts stored in selected data.
	/// </summary>
	[EditorSettingInfo("Selected Data (Shortcuts)",
		"Displays shortcuts stored in selected data.\nEach viable shortcut (e.g. an ability or item) will be displayed as it's own button.")]
	public class SelectedDataBattleMenuItem : BaseBattleMenuItem
	{
		/// <summary>
		/// Selected game objects to display (as single- , group-data or linked-selected target)
		/// </summary>
		[EditorTitleLabel("Selected Data")]
		public SelectedData<GameObjectSelection> selectedData =
			new SelectedData<GameObjectSelection>();

		/// <summary>
		/// Use an own shortcut layout for generating the shortucts
		/// </summary>
		[EditorHelp("Own Shortcut Layout", "Use a custom content layout for shortcut buttons.")]
		[EditorSeparator]
		public bool ownShortcutLayout = false;
		/// <summary>
		/// The shortcut layout
		/// </summary>
		[EditorFoldout("Shortcut Content Layout", "Define the layout of the shortcut buttons.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownShortcutLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout shortcutLayout =
			new ORKButtonContentLayout("info", ORKContentLayoutType.Info);

		/// <summary>
		/// When this menu item is displayed in options (like the 'main menu').
		/// </summary>
		public override string ToString()
		{
			// The description of the selected data is used as this item's name in option lists.
			return this.selectedData.ToString();
		}

		/// <summary>
		/// Returns if this menu item used to display (and select) shortcuts.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance allows own target menu; otherwise, <c>false</c>.
		/// </value>
		public override Boolean AllowOwnTargetMenu
		{
			// This item always allows its own target menu, so the shortcut buttons it adds can
			// each open target selection.
			get { return true; }
		}

		/// <summary>
		/// Adds the shortcuts to the menu as a menu item.
		/// </summary>
		/// <param name="list">The list of menu items.</param>
		/// <param name="owner">The combatant for that the menu is created.</param>
		/// <param name="bm">The battle menu.</param>
		/// <param name="parent">The parent menu item in the hierarchy.</param>
		public override void AddToMenu(ref List<BMItem> list,
			Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			//get shortcuts from the selected data
			var entries = this.selectedData.GetSelectedData<IShortcut>(owner.Call,
				ORKSelectedDataHelper.GetShortcuts);

			//generate data
			for (var i = 0; i < entries.Count; ++i)
			{
				// Null entries from the selected data are skipped, so they produce no button.
				if (entries[i] != null)
				{
					//get button content from layout
					var content = ownShortcutLayout == true
						? this.shortcutLayout.GetContent(entries[i], owner)
						: bm.contentLayout.GetContent(entries[i], owner);
					//use as custom input content
					this.customInput.Use(content);

					// The link shortcut is checked before AbilityShortcut so the ability it wraps,
					// not the link itself, is given to the button.
					if (entries[i] is AbilityLinkShortcut)
					{
						// Ability buttons get the own layout only when it is enabled; null tells
						// the button to use the battle menu's layout.
						list.Add(new AbilityBMItem(((AbilityLinkShortcut)entries[i]).Shortcut,
							content, false, ownShortcutLayout == true ? this.shortcutLayout : null, parent));
					}
					else if (entries[i] is AbilityShortcut)
					{
						list.Add(new AbilityBMItem(((AbilityShortcut)entries[i]),
							content, false, ownShortcutLayout == true ? this.shortcutLayout : null, parent));
					}
					else if (entries[i] is ItemShortcut)
					{
						// Item buttons always use the content built above and are given no layout
						// of their own.
						list.Add(new ItemBMItem(((ItemShortcut)entries[i]),
							content, parent));
					}
					else if (entries[i] is DefendShortcut)
					{
						// Defend, escape and none buttons do not need the shortcut object, only
						// its content.
						list.Add(new DefendBMItem(content, parent));
					}
					else if (entries[i] is EscapeShortcut)
					{
						list.Add(new EscapeBMItem(content, parent));
					}
					else if (entries[i] is NoneShortcut)
					{
						// A none shortcut becomes an end button, so choosing it ends the
						// combatant's turn choice.
						list.Add(new EndBMItem(content, parent));
					}
					else if (entries[i] is EquipShortcut)
					{
						// The equipment shortcut object is passed on, so the button acts on that
						// specific equipment.
						list.Add(new EquipmentBMItem(((EquipShortcut)entries[i]),
							content, parent));
					}
					else if (entries[i] is GridExamineShortcut)
					{
						list.Add(new GridExamineBMItem(content, parent));
					}
					else if (entries[i] is GridMoveShortcut)
					{
						list.Add(new GridMoveBMItem(content, parent));
					}
					else if (entries[i] is GridOrientationShortcut)
					{
						// A shortcut of any type not listed here is still rendered and passed to
						// customInput, but no button is added for it.
						list.Add(new GridOrientationBMItem(content, parent));
					}
				}
			}
		}
	}
}

/*
 * Holds the settings for a loot dialogue part that shows battle loot shortcuts, and a nested
 * instance that filters, sorts and shows them. AddContent keeps a shortcut when inventoryAccess
 * accepts it, or when it is a combatant shortcut and addCombatantLoot is on. In both cases
 * CheckItemType must also pass. Initialize sorts the queue against the active group's leader, so
 * content added after it stays in arrival order. Create builds each box through the loot display
 * settings, hands them the shared quantityTicker dictionary, and removes each shortcut from the
 * queue as it is shown.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Loot", "Displays the battle's loot for defined content.")]
	public class LootSequenceLootDialogueType : BaseSequenceLootDialogueType
	{
		[EditorHelp("Item Type", "Select the item type that will be used.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Item Type",
			"Adds an item type.", "",
			"Remove", "Removes the item type.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Item Type", "Select the item type that will be used.", "" })]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<ItemTypeAsset>[] itemType;

		public SequenceLootDialogueDisplay display = new SequenceLootDialogueDisplay();

		[EditorHelp("Show Ok Button", "Show the 'Ok' button of the UI box." +
			"\nThe 'Ok' button can be used to accept/progress the loot dialogue and go through " +
			"pages in the individual UI boxes.", "")]
		[EditorSeparator]
		public bool showOkButton = false;

		[EditorHelp("Ok Closes All", "The 'Ok' button closes all open UI boxes instead of only the clicked UI box.", "")]
		[EditorIndent]
		[EditorCondition(new string[] { "showOkButton", "display.ShowMultiple" },
			new object[] { true, true })]
		[EditorEndCondition]
		public bool okClosesAll = false;

		[EditorFoldout("Loot Settings", "Define what kind of loot will be displayed by this notification.")]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

		[EditorSeparator]
		public InventoryAccessSettings inventoryAccess = new InventoryAccessSettings(true);

		[EditorHelp("Add Combatants", "Combatants (as loot) will be added to the list.", "")]
		public bool addCombatantLoot = true;

		[EditorHelp("Limit Item Type", "Limit the displayed loot to defined item types.")]
		[EditorSeparator]
		public bool limitItemType = false;

		[EditorHelp("Use Sub-Types", "The sub-types of the defined item types will also be allowed.", "")]
		[EditorCondition("limitItemType", true)]
		public bool useSubTypes = false;

		[EditorFoldout("Dialogue Settings", "Define the used UI box and other settings of the loot dialogue.", "")]
		[EditorEndFoldout]
		public ShortcutLootDisplaySettings loot = new ShortcutLootDisplaySettings();

		[EditorArray("Add UI Background",
			"Adds a UI background.", "",
			"Remove", "Removes this UI background.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[]
			{ "UI Background", "Select the background and UI layer it'll be displayed on.",
			"" })]
		public UIBackgroundSettings[] background = new UIBackgroundSettings[0];


		public LootSequenceLootDialogueType()
		{

		}


		public override string ToString()
		{
			return "Loot";
		}

		public override SequenceLootDialogueType.Instance CreateInstance(ref CombatantGainsText combatantGains)
		{
			return new LootInstance(this);
		}


		/// <summary>
		/// Returns true when limitItemType is off, or when the shortcut is neither an inventory nor
		/// a combatant shortcut. Otherwise it returns true on the first item type that matches.
		/// With limitItemType on and an empty itemType array, every inventory and combatant
		/// shortcut is rejected.
		/// </summary>
		public bool CheckItemType(IShortcut shortcut)
		{
			if (this.limitItemType)
			{
				if (shortcut is IInventoryShortcut)
				{
					var invShortcut = (IInventoryShortcut)shortcut;
					// useSubTypes lets a sub-type of a listed item type match as well.
					for (int i = 0; i < this.itemType.Length; i++)
					{
						if (this.itemType[i].StoredAsset != null &&
							invShortcut.IsItemType(this.itemType[i].StoredAsset.Settings, this.useSubTypes))
						{
							return true;
						}
					}
					return false;
				}
				else if (shortcut is CombatantShortcut)
				{
					// A combatant shortcut is matched through its combatant's setting, not through
					// the shortcut itself.
					var cbtShortcut = (CombatantShortcut)shortcut;
					for (int i = 0; i < this.itemType.Length; i++)
					{
						if (this.itemType[i].StoredAsset != null &&
							cbtShortcut.Combatant.Setting.IsItemType(this.itemType[i].StoredAsset.Settings, this.useSubTypes))
						{
							return true;
						}
					}
					return false;
				}
			}
			return true;
		}


		public class LootInstance : SequenceLootDialogueType.Instance
		{
			protected LootSequenceLootDialogueType settings;

			/// <summary>
			/// Queued shortcuts. Create removes each one as its box opens.
			/// </summary>
			protected List<IShortcut> contentList = new List<IShortcut>();


			public LootInstance(LootSequenceLootDialogueType settings)
			{
				this.settings = settings;
			}

			public override bool ShowOk
			{
				get
				{
					return this.settings.showOkButton;
				}
			}

			public override bool OkClosesAll
			{
				get
				{
					return this.settings.okClosesAll;
				}
			}

			public override bool AddContent(object content)
			{
				if (content is IShortcut)
				{
					var shortcut = (IShortcut)content;
					// A combatant shortcut passes even when inventoryAccess rejects it, as long as
					// addCombatantLoot is on. CheckItemType still applies to both paths.
					if ((this.settings.inventoryAccess.IsShortcut(shortcut) ||
						(this.settings.addCombatantLoot && content is CombatantShortcut)) &&
						this.settings.CheckItemType(shortcut))
					{
						this.contentList.Add(shortcut);
						return true;
					}
				}
				return false;
			}

			public override bool HasContent
			{
				get
				{
					return this.settings.loot.box.box.StoredAsset != null &&
						this.contentList.Count > 0;
				}
			}

			public override void Initialize()
			{
				// Sorts the list in place through the ref, using the active group leader.
				this.settings.contentSorter.Sort<IShortcut>(
					ORK.Game.ActiveGroup.Leader, ref this.contentList);
			}

			public override void Create(IUIBoxControl control, ref float delay,
				List<IUIBox> boxes, ref UIBackgroundSettings.Instances background,
				Dictionary<IUIBox, ShortcutLootDisplaySettings.QuantityTicker> quantityTicker)
			{
				if (this.contentList.Count > 0)
				{
					if (null == background)
					{
						background = new UIBackgroundSettings.Instances(this.settings.background);
						background.Open();
					}
					if (this.settings.display.ShowMultiple)
					{
						int i = 0;
						UIBaseLayout screen = this.settings.display.layout.GetScreen();
						// i counts the boxes opened in this call. i2 is decremented after each
						// removal, so the loop always reads the head of the queue.
						for (int i2 = 0; i2 < this.contentList.Count; i2++)
						{
							i++;
							// The quantityTicker dictionary is passed into loot.Create with each
							// shortcut.
							var box = this.settings.loot.Create(this.contentList[i2], quantityTicker);
							box.Control = control;
							box.IsFocusable = false;
							box.Layout = screen;
							// Each box opens after the running delay, and a positive timeBetween
							// pushes the delay out for the next box.
							box.Open(delay);
							if (this.settings.display.timeBetween > 0)
							{
								delay += this.settings.display.timeBetween;
							}
							boxes.Add(box);
							this.contentList.RemoveAt(i2--);
							// Items left after a Defined break stay queued and show on the next
							// call.
							if (SequenceLootDialogueDisplayType.Defined ==
								this.settings.display.type && i >= this.settings.display.displayCount)
							{
								break;
							}
						}
					}
					else
					{
						// In One mode only the head of the queue is shown. It opens at once and
						// gets no screen layout.
						var content = this.contentList[0];
						this.contentList.RemoveAt(0);
						var box = this.settings.loot.Create(content, quantityTicker);
						box.Control = control;
						box.IsFocusable = false;
						box.Open();
						boxes.Add(box);
					}
				}
			}
		}
	}
}

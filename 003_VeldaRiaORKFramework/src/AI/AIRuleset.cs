using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// The settings of an AI ruleset: its rules block actions and its battle AIs are used before
	/// the AI behaviours. Equipping takes these settings, see <see cref="AIRuleset"/>.
	/// </summary>
	public abstract class AIRulesetSetting : BaseLanguageDataWithSubType<AITypeAsset, AIType>, IPortraitContent
	{
		[EditorHelp("AI Type", "Select the AI type of this AI ruleset.", "")]
		public AssetSelection<AITypeAsset> aiType = new AssetSelection<AITypeAsset>();

		[EditorHelp("Block Attack", "The combatant doesn't use base attacks.", "")]
		[EditorFoldout("Rules", "The rules of this AI ruleset.", "")]
		public bool blockAttack = false;

		[EditorHelp("Block Counter Attack", "The combatant doesn't use counter attacks.", "")]
		public bool blockCounterAttack = false;

		[EditorArray("Add Blocked Ability", "Adds an ability the combatant doesn't use.", "", "Remove", "Removes the ability.", "", isCopy = true, isMove = true)]
		public AssetSelection<AbilityAsset>[] blockAbility = new AssetSelection<AbilityAsset>[0];

		[EditorArray("Add Blocked Item", "Adds an item the combatant doesn't use.", "", "Remove", "Removes the item.", "", isCopy = true, isMove = true)]
		public AssetSelection<ItemAsset>[] blockItem = new AssetSelection<ItemAsset>[0];

		[EditorHelp("Battle AI", "Battle AIs used before the combatant's AI behaviours, the first one finding an action is used.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Battle AI", "Adds a battle AI.", "", "Remove", "Removes the battle AI.", "", isCopy = true, isMove = true)]
		public AssetSelection<BattleAIAsset>[] battleAI = new AssetSelection<BattleAIAsset>[0];

		[EditorArray("Add Secondary AI Type", "Adds a secondary AI type.", "", "Remove", "Removes the secondary AI type.", "", isCopy = true, isMove = true)]
		public AssetSelection<AITypeAsset>[] secondaryAIType = new AssetSelection<AITypeAsset>[0];

		[EditorHelp("Sympathy Change", "The faction sympathy change when the AI ruleset is taken from a combatant of another faction.", "")]
		public float sympathyChange = 0;

		[EditorHelp("Own Prefab", "Use an own prefab (e.g. when dropped).", "")]
		public bool ownPrefab = false;

		[EditorCondition("ownPrefab", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ItemPrefabSettings prefabSettings;

		[EditorHelp("Own Inventory Schematics", "Use own schematics when the AI ruleset is added to or removed from an inventory.", "")]
		public bool ownInventorySchematics = false;

		[EditorCondition("ownInventorySchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics inventorySchematics;

		[EditorHelp("Own Notifications", "Use own notifications when the AI ruleset is added or removed.", "")]
		public bool ownNotifications = false;

		[EditorCondition("ownNotifications", true)]
		[EditorAutoInit]
		public AINotification addedNotification;

		[EditorEndCondition]
		[EditorAutoInit]
		public AINotification removedNotification;

		[EditorHelp("Own Add Text", "Use an own console text when the AI ruleset is added.", "")]
		public bool ownConsoleAdd = false;

		[EditorCondition("ownConsoleAdd", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextAI consoleAdd;

		[EditorHelp("Own Remove Text", "Use an own console text when the AI ruleset is removed.", "")]
		public bool ownConsoleRemove = false;

		[EditorCondition("ownConsoleRemove", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextAI consoleRemove;

		[EditorHelp("Item Type", "Select the primary item type of this AI ruleset.\nThe item type is used when listing AI rulesets in shops.", "")]
		[EditorFoldout("AI Ruleset Settings", "Additional settings for this AI ruleset.", "")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		[EditorArray("Add Secondary Item Type", "Adds a secondary item type.", "", "Remove", "Removes the secondary item type.", "", isCopy = true, isMove = true)]
		public AssetSelection<ItemTypeAsset>[] secondaryItemType = new AssetSelection<ItemTypeAsset>[0];

		[EditorHelp("Use Quantity", "The AI ruleset is stacked in the inventory (has a quantity).", "")]
		[EditorSeparator]
		public bool useQuantity = false;

		[EditorHelp("Keep Zero Quantity", "The AI ruleset stays in the inventory with a quantity of 0.", "")]
		public ToggleSettingOverride keepZeroQuantity = ToggleSettingOverride.Inherit;

		[EditorHelp("Equip Conditions", "Use conditions a combatant must meet to equip the AI ruleset.", "")]
		public bool useEquipConditions = false;

		[EditorCondition("useEquipConditions", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CombatantGeneralConditionSettings equipConditions;

		[EditorFoldout("Price Settings", "The buy and sell prices of this AI ruleset.", "")]
		[EditorEndFoldout(2)]
		public PriceSettings price = new PriceSettings();

		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for this AI ruleset.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this AI ruleset.", "")]
		public bool ownShortcutUI = false;

		[EditorCondition("ownShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings shortcutUI;

		[EditorHelp("Own Number Format", "This AI ruleset uses its own quantity format.", "")]
		public bool ownNumberFormat = false;

		[EditorCondition("ownNumberFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat quantityFormat;

		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes the portrait.", "", isCopy = true, isMove = true)]
		public TypePrefabViewPortrait[] portrait = new TypePrefabViewPortrait[0];

		[EditorArray("Add Custom Schematic", "Adds a custom schematic.", "", "Remove", "Removes the custom schematic.", "", isCopy = true, isMove = true)]
		[EditorEndFoldout]
		public KeySchematicSetting[] customSchematic = new KeySchematicSetting[0];

		/// <summary>
		/// Creates new AI ruleset settings.
		/// </summary>
		public AIRulesetSetting()
		{
		}

		/// <summary>
		/// Creates new AI ruleset settings.
		/// </summary>
		/// <param name="name">The name.</param>
		public AIRulesetSetting(string name) : base(name)
		{
		}

		/// <summary>
		/// The AI type of this AI ruleset.
		/// </summary>
		public override AITypeAsset TypeAsset
		{
			get { return this.aiType.StoredAsset; }
		}

		/// <summary>
		/// The prefab settings (own or the inventory's).
		/// </summary>
		public virtual ItemPrefabSettings Prefab
		{
			get { return this.ownPrefab ? this.prefabSettings : ORK.InventorySettings.prefabSettings; }
		}

		/// <summary>
		/// Checks if the AI type or a secondary AI type is the given type.
		/// </summary>
		/// <param name="type">The AI type.</param>
		/// <param name="checkParent">Also check the parent types.</param>
		/// <returns><c>true</c> if it is the type.</returns>
		public override bool IsType(AIType type, bool checkParent)
		{
			if (base.IsType(type, checkParent))
			{
				return true;
			}
			for (int i = 0; i < this.secondaryAIType.Length; i++)
			{
				if (this.secondaryAIType[i].StoredAsset != null &&
					this.secondaryAIType[i].StoredAsset.Settings.IsType(type, checkParent))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a secondary AI type, null if there is none at the index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The AI type.</returns>
		public virtual AIType GetSecondaryType(int index)
		{
			if (index >= 0 && index < this.secondaryAIType.Length &&
				this.secondaryAIType[index].StoredAsset != null)
			{
				return this.secondaryAIType[index].StoredAsset.Settings;
			}
			return null;
		}

		/// <summary>
		/// The primary item type, <c>null</c> if none.
		/// </summary>
		public virtual ItemType ItemType
		{
			get { return this.itemType.StoredAsset != null ? this.itemType.StoredAsset.Settings : null; }
		}

		/// <summary>
		/// Checks if the primary or a secondary item type is the given item type.
		/// </summary>
		/// <param name="type">The item type.</param>
		/// <param name="checkParent">Also check the parent types.</param>
		/// <returns><c>true</c> if it is the item type.</returns>
		public virtual bool IsItemType(ItemType type, bool checkParent)
		{
			ItemType primary = this.ItemType;
			if (primary != null && primary.IsType(type, checkParent))
			{
				return true;
			}
			for (int i = 0; i < this.secondaryItemType.Length; i++)
			{
				if (this.secondaryItemType[i].StoredAsset != null &&
					this.secondaryItemType[i].StoredAsset.Settings.IsType(type, checkParent))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the primary and secondary item types to a list (each only once).
		/// </summary>
		/// <param name="addToList">The list.</param>
		public virtual void GetItemType(List<ItemType> addToList)
		{
			ItemType primary = this.ItemType;
			if (primary != null && !addToList.Contains(primary))
			{
				addToList.Add(primary);
			}
			for (int i = 0; i < this.secondaryItemType.Length; i++)
			{
				if (this.secondaryItemType[i].StoredAsset != null &&
					!addToList.Contains(this.secondaryItemType[i].StoredAsset.Settings))
				{
					addToList.Add(this.secondaryItemType[i].StoredAsset.Settings);
				}
			}
		}

		/// <summary>
		/// Checks if a combatant can equip the AI ruleset.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it can be equipped.</returns>
		public virtual bool CanEquip(Combatant combatant)
		{
			return combatant != null && this.CheckEquipConditions(combatant);
		}

		/// <summary>
		/// Checks the equip conditions of the AI ruleset.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if the conditions are met.</returns>
		public virtual bool CheckEquipConditions(Combatant combatant)
		{
			return !this.useEquipConditions || this.equipConditions == null ||
				this.equipConditions.Check(combatant);
		}

		/// <summary>
		/// Gets the portrait for the given portrait type.
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		/// <returns>The portrait.</returns>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return TypePrefabViewPortrait.GetPortrait(portraitType, this.portrait);
		}

		/// <summary>
		/// Formats a quantity of this AI ruleset.
		/// </summary>
		/// <param name="value">The quantity.</param>
		/// <returns>The formatted quantity.</returns>
		public string FormatQuantity(int value)
		{
			return this.ownNumberFormat ? this.quantityFormat.FormatInt(value) :
				ORK.TextDisplaySettings.numberFormatting.aiRulesetQuantityFormat.FormatInt(value);
		}

		/// <summary>
		/// Gets the custom schematic with the specified key, or null.
		/// </summary>
		/// <param name="callKey">The call key.</param>
		/// <returns>The custom schematic.</returns>
		public KeySchematicSetting GetCustomSchematic(string callKey)
		{
			for (int i = 0; i < this.customSchematic.Length; i++)
			{
				if (this.customSchematic[i].callKey == callKey)
				{
					return this.customSchematic[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets an action from the ruleset's battle AIs; blocked actions are not used.
		/// </summary>
		/// <param name="call">The battle AI call.</param>
		/// <returns>The action, <c>null</c> if no battle AI found one.</returns>
		public virtual BaseAction GetAction(BattleAICall call)
		{
			for (int i = 0; i < this.battleAI.Length; i++)
			{
				if (this.battleAI[i].StoredAsset != null)
				{
					BaseAction action = this.battleAI[i].StoredAsset.Settings.GetAction(call);
					if (action != null && !this.IsBlocked(action))
					{
						return action;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Checks if the ruleset blocks an action.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <returns><c>true</c> if the action is blocked.</returns>
		public virtual bool IsBlocked(BaseAction action)
		{
			if (action == null)
			{
				return false;
			}
			if ((this.blockAttack && action.IsType(ActionType.Attack)) ||
				(this.blockCounterAttack && action.IsType(ActionType.CounterAttack)))
			{
				return true;
			}
			if (action is AbilityAction)
			{
				Ability ability = ((AbilityAction)action).Ability.Setting;
				for (int i = 0; i < this.blockAbility.Length; i++)
				{
					if (this.blockAbility[i].StoredAsset != null &&
						this.blockAbility[i].StoredAsset.Settings == ability)
					{
						return true;
					}
				}
			}
			else if (action is ItemAction)
			{
				Item item = ((ItemAction)action).Item.Setting;
				for (int i = 0; i < this.blockItem.Length; i++)
				{
					if (this.blockItem[i].StoredAsset != null &&
						this.blockItem[i].StoredAsset.Settings == item)
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// An AI ruleset: equipped in a combatant's AI ruleset slot.
	/// </summary>
	[EditorLanguageExport("AIRuleset")]
	public class AIRuleset : AIRulesetSetting
	{
		/// <summary>
		/// Creates a new AI ruleset.
		/// </summary>
		public AIRuleset()
		{
		}

		/// <summary>
		/// Creates a new AI ruleset.
		/// </summary>
		/// <param name="name">The name.</param>
		public AIRuleset(string name) : base(name)
		{
		}
	}

	/// <summary>
	/// The asset holding an AI ruleset.
	/// </summary>
	public class AIRulesetAsset : MakinomGenericAssetWithType<AIRuleset, AITypeAsset>
	{
		public AIRulesetAsset()
		{
		}

		/// <summary>
		/// Name identifying the data type of this asset.
		/// </summary>
		public override string DataName
		{
			get
			{
				return "AI Ruleset";
			}
		}
	}
}

using System;

namespace VeldaRia.ORKFramework
{
	#region Menus

	/// <summary>
	/// How the item types of a menu are displayed.
	/// </summary>
	public enum MenuTypeDisplay
	{
		/// Types aren't displayed.
		None,
		/// All types are merged into one list.
		Merged,
		/// Types are displayed as tabs.
		Tabs,
		/// Types are displayed in their own UI box.
		UIBox
	}

	/// <summary>
	/// How the item types of a menu are displayed (without merging).
	/// </summary>
	public enum MenuTypeDisplayNoMerge
	{
		None,
		Tabs,
		UIBox
	}

	/// <summary>
	/// How the UI boxes of a menu part are displayed.
	/// </summary>
	public enum MenuBoxDisplay
	{
		/// Type and content use the same UI box.
		Same,
		/// One UI box is used for all contents.
		One,
		/// Each content uses its own UI box.
		Multi,
		/// The UI boxes are displayed one after another.
		Sequence
	}

	/// <summary>
	/// The combatants a menu screen can use.
	/// </summary>
	public enum MenuCombatantScope
	{
		/// Only the current combatant.
		Current,
		/// The combatant's group.
		Group,
		/// The battle group members.
		Battle,
		/// The battle party members.
		BattleParty,
		/// All group members, battle members first.
		BattleAllSorted
	}

	/// <summary>
	/// How the details of a menu content are displayed.
	/// </summary>
	public enum MenuDetailsBoxMode
	{
		/// No details box.
		None,
		/// A details box displaying information.
		Info,
		/// A details box that uses the content.
		Use,
		/// The details are displayed by a HUD.
		HUD
	}

	/// <summary>
	/// The mode of a quantity selection.
	/// </summary>
	public enum QuantitySelectionMode
	{
		Remove,
		Drop,
		Give,
		Buy,
		Sell
	}

	/// <summary>
	/// The mode of a shop.
	/// </summary>
	public enum ShopMode
	{
		Buy,
		Sell,
		Exit
	}

	/// <summary>
	/// How the item types of a shop are displayed.
	/// </summary>
	public enum ShopTypeDisplay
	{
		Merged,
		Tabs,
		UIBox
	}

	/// <summary>
	/// What happens with a purchased item.
	/// </summary>
	public enum ShopPurchaseMode
	{
		Buy,
		BuyAndUse
	}

	/// <summary>
	/// The quantity used when selecting a quantity.
	/// </summary>
	public enum QuantityType
	{
		Default,
		One,
		All,
		Select
	}

	/// <summary>
	/// The source of an inventory exchange menu.
	/// </summary>
	public enum CallMenuExchangeSource
	{
		User,
		Object,
		ItemBox
	}

	/// <summary>
	/// The source of an inventory exchange.
	/// </summary>
	public enum InventoryExchangeSourceType
	{
		User,
		Object,
		ItemBox
	}

	/// <summary>
	/// How loot is displayed in a sequence dialogue.
	/// </summary>
	public enum SequenceLootDialogueDisplayType
	{
		One,
		Defined
	}

	/// <summary>
	/// The HUD used for UI key content.
	/// </summary>
	public enum AddUIKeyHUDType
	{
		None,
		UIKeySetup,
		HUD
	}

	#endregion

	#region Shortcuts

	/// <summary>
	/// Where a shortcut can be used.
	/// </summary>
	public enum UseableIn
	{
		/// Not useable.
		None,
		/// Only useable in battles.
		Battle,
		/// Only useable in the field.
		Field,
		/// Useable in battles and in the field.
		Both
	}

	/// <summary>
	/// The types of shortcuts.
	/// </summary>
	public enum ShortcutType
	{
		None,
		Empty,
		Any,
		Item,
		Equipment,
		Currency,
		Ability,
		Attack,
		CounterAttack,
		Defend,
		Escape,
		AIBehaviour,
		AIRuleset,
		CraftingRecipe,
		GridMove,
		GridOrientation,
		GridExamine
	}

	/// <summary>
	/// How a shortcut is checked.
	/// </summary>
	public enum ShortcutCheckType
	{
		Any,
		Type,
		Defined
	}

	/// <summary>
	/// The ability an ability link shortcut uses.
	/// </summary>
	public enum ShortcutAbilityLinkType
	{
		BaseAttack,
		CounterAttack
	}

	/// <summary>
	/// How the current shortcut list is changed.
	/// </summary>
	public enum ShortcutListChange
	{
		Next,
		Previous,
		DefinedIndex
	}

	/// <summary>
	/// Which shortcut slots a HUD lists.
	/// </summary>
	public enum ShortcutHUDListType
	{
		Defined,
		Range
	}

	/// <summary>
	/// What a click on a shortcut slot does.
	/// </summary>
	public enum ShortcutHUDClickUseType
	{
		None,
		Use,
		Assign,
		Drag
	}

	/// <summary>
	/// What happens when a shortcut is assigned within the shortcut slots.
	/// </summary>
	public enum ShortcutHUDInnerAssignType
	{
		None,
		Keep,
		Swap,
		Remove
	}

	/// <summary>
	/// What a click on an equipment slot does.
	/// </summary>
	public enum EquipmentSlotHUDClickUseType
	{
		None,
		Unequip,
		Drag
	}

	/// <summary>
	/// When use counts are reset.
	/// </summary>
	public enum UseCountResetType
	{
		Ignore,
		All,
		BattleStart,
		BattleEnd,
		TurnStart,
		TurnEnd
	}

	/// <summary>
	/// When the use costs of an ability are consumed automatically.
	/// </summary>
	public enum UseCostAutoConsumeType
	{
		No,
		Always,
		OnSelection,
		WithoutTargets
	}

	/// <summary>
	/// The kind of content a use block blocks.
	/// </summary>
	public enum UseBlockType
	{
		Ability,
		Item
	}

	/// <summary>
	/// What a use block blocks.
	/// </summary>
	public enum UseBlockScope
	{
		Single,
		Type,
		RootType,
		All,
		Custom
	}

	/// <summary>
	/// How an item is added to an inventory.
	/// </summary>
	public enum InventoryAddType
	{
		/// Added as a new stack.
		Add,
		/// Added to an existing stack of the same item.
		AutoStack,
		/// Stacked and split at the stack limit.
		AutoSplit
	}

	/// <summary>
	/// The inventory space check.
	/// </summary>
	public enum InventorySpaceCheckType
	{
		IsEmpty,
		IsFull,
		OccupiedSpace,
		RemainingSpace,
		TotalSpace
	}

	/// <summary>
	/// What an item does with its ability.
	/// </summary>
	public enum ItemAbilityType
	{
		None,
		Use,
		Learn
	}

	/// <summary>
	/// The upgrade state of a content.
	/// </summary>
	public enum UpgradeDisplayType
	{
		NoUpgrade,
		Upgradeable,
		CostsFail,
		ConditionsFail
	}

	/// <summary>
	/// The state of a passive ability.
	/// </summary>
	public enum PassiveAbilityStateType
	{
		AlwaysEnabled,
		StartDisabled,
		Disabled
	}

	/// <summary>
	/// When a temporary ability is removed.
	/// </summary>
	public enum TemporaryAbilityRemoveType
	{
		None,
		Turn,
		Time,
		BattleStart,
		BattleEnd
	}

	#endregion

	#region HUDs

	/// <summary>
	/// The ability a HUD displays.
	/// </summary>
	public enum HUDAbilityType
	{
		Ability,
		Attack,
		CounterAttack,
		ClassAbility
	}

	/// <summary>
	/// The action of a combatant a HUD displays.
	/// </summary>
	public enum HUDCombatantActionType
	{
		Current,
		Next,
		Casting
	}

	/// <summary>
	/// The combatant actions a HUD lists.
	/// </summary>
	public enum HUDCombatantActionListType
	{
		User,
		Target
	}

	/// <summary>
	/// The status effect bonuses a HUD displays.
	/// </summary>
	public enum HUDStatusEffectBonusDisplay
	{
		All,
		Add,
		Remove
	}

	/// <summary>
	/// How many status effects of a kind a HUD displays.
	/// </summary>
	public enum HUDStatusEffectCountLimit
	{
		All,
		One,
		Defined
	}

	/// <summary>
	/// What a click on a class slot does.
	/// </summary>
	public enum ClassSlotHUDClickUseType
	{
		None,
		Default,
		Unequip,
		Drag
	}

	/// <summary>
	/// The status values a HUD lists.
	/// </summary>
	public enum StatusValueListType
	{
		All,
		Defined,
		StatusType,
		StatusValueType
	}

	/// <summary>
	/// The modifiers a HUD lists.
	/// </summary>
	public enum ModifierListType
	{
		All,
		Defined,
		None,
		Strength,
		Weakness,
		Recovery,
		Immunity
	}

	/// <summary>
	/// The modifier attributes a HUD lists.
	/// </summary>
	public enum ModifierAttributeListType
	{
		All,
		Strength,
		Weakness,
		Recovery,
		Immunity
	}

	#endregion

	#region Quests and research

	/// <summary>
	/// The status of a quest or task.
	/// </summary>
	public enum QuestStatusType
	{
		Inactive,
		Active,
		Finished,
		Failed
	}

	/// <summary>
	/// The quest status a check looks for.
	/// </summary>
	public enum QuestCheckType
	{
		NotAdded,
		Inactive,
		Active,
		Finished,
		Failed
	}

	/// <summary>
	/// The quests that are removed.
	/// </summary>
	public enum QuestRemoveType
	{
		Quest,
		QuestType,
		SelectedData,
		All
	}

	/// <summary>
	/// The quest tasks that are selected.
	/// </summary>
	public enum QuestTaskSelectionType
	{
		QuestTask,
		Quest,
		QuestType,
		All
	}

	/// <summary>
	/// The requirement type of a quest task.
	/// </summary>
	public enum QuestTaskRequirementType
	{
		Count,
		FinishedTask,
		Item,
		EnemyKill
	}

	/// <summary>
	/// The display state of a research item.
	/// The researchable state is also named Normal, None and Show by the research menus and UI.
	/// </summary>
	public enum ResearchDisplayType
	{
		/// The research item can be researched.
		Researchable,
		/// The research item can be researched.
		Normal = Researchable,
		/// The research item can be researched (no restriction applies).
		None = Researchable,
		/// The research item can be researched (shown as researchable).
		Show = Researchable,
		/// The research limit is reached (costs and requirements are valid).
		LimitFail,
		/// The costs can't be paid (requirements are valid).
		CostsFail,
		/// The requirements aren't met.
		RequirementsFail,
		/// The research item is being researched.
		InResearch,
		/// The research item is fully researched.
		Complete
	}

	/// <summary>
	/// How long a research item takes.
	/// </summary>
	public enum ResearchItemDuration
	{
		None,
		Time,
		Manual
	}

	/// <summary>
	/// The research that is selected.
	/// </summary>
	public enum ResearchSelection
	{
		ResearchItem,
		ResearchTree,
		ResearchType,
		All
	}

	#endregion

	#region Loot and other

	/// <summary>
	/// How loot drop replacements are chosen.
	/// </summary>
	public enum LootDropReplacement
	{
		None,
		Auto,
		Conditions
	}

	/// <summary>
	/// Where loot is stored.
	/// </summary>
	public enum LootStoreType
	{
		BattleLoot,
		SelectedData,
		ItemBoxID,
		ItemBoxObject
	}

	/// <summary>
	/// Which loot tables are used.
	/// </summary>
	public enum LootTableSelectionType
	{
		First,
		All,
		Random
	}

	/// <summary>
	/// The variables loot checks use.
	/// </summary>
	public enum LootVariableOrigin
	{
		Combatant,
		Spawner
	}

	/// <summary>
	/// The move speed of a combatant.
	/// </summary>
	public enum MoveSpeedType
	{
		Walking,
		Running,
		Sprinting
	}

	/// <summary>
	/// How a combatant is selected.
	/// </summary>
	public enum SelectCombatantType
	{
		Combatant,
		Linked,
		LastTarget,
		AttackedBy,
		Attacked,
		KilledBy,
		GroupTarget,
		IndividualTarget
	}

	#endregion
}

using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;
using VeldaRia.ORKFramework.Combatants;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The setting of a combatant (the combatant asset's data): type, start level and class, prefabs,
	/// status development, start values, inventory and equipment, bonuses, AI, death and notification settings.
	/// A combatant is created from it.
	/// </summary>
	[EditorLanguageExport("Combatant")]
	public class CombatantSetting : BaseLanguageDataWithSubType<CombatantTypeAsset, CombatantType>
	{
		#region Type
		/// <summary>
		/// The combatant type.
		/// </summary>
		[EditorHelp("Combatant Type", "Select the combatant type of this combatant.", "")]
		[EditorFoldout("Base Settings", "The base settings of the combatant.", "")]
		public AssetSelection<CombatantTypeAsset> combatantType = new AssetSelection<CombatantTypeAsset>();

		/// <summary>
		/// Secondary combatant types.
		/// </summary>
		[EditorArray("Add Secondary Type", "Adds a secondary combatant type.", "",
			"Remove", "Removes the secondary combatant type.", "", isCopy = true, isMove = true)]
		public AssetSelection<CombatantTypeAsset>[] secondaryType = new AssetSelection<CombatantTypeAsset>[0];

		/// <summary>
		/// Use the short name as the name of the spawned game object.
		/// </summary>
		[EditorHelp("Use Short Name", "The short name is used for the spawned game object's name.", "")]
		public bool useShortName = false;

		/// <summary>
		/// Sets the name of the spawned game object.
		/// </summary>
		[EditorHelp("Set Object Name", "The spawned game object's name is set to the combatant's name.", "")]
		public bool setObjectName = true;

		/// <summary>
		/// The combatant has no bestiary entry.
		/// </summary>
		[EditorHelp("No Bestiary Entry", "The combatant isn't added to the bestiary.", "")]
		public bool noBestiaryEntry = false;

		/// <summary>
		/// The combatant can't be scanned.
		/// </summary>
		[EditorHelp("Not Scanable", "The combatant can't be scanned (its bestiary entry isn't completed by scans).", "")]
		[EditorEndFoldout]
		public bool notScanable = false;
		#endregion

		#region Level and class
		/// <summary>
		/// The start level.
		/// </summary>
		[EditorHelp("Start Level", "The level the combatant starts with.", "")]
		[EditorFoldout("Level and Class", "The start level and class of the combatant.", "")]
		public int startLevel = 1;

		/// <summary>
		/// The start class level.
		/// </summary>
		[EditorHelp("Start Class Level", "The class level the combatant starts with.", "")]
		public int startClassLevel = 1;

		/// <summary>
		/// The start class.
		/// </summary>
		[EditorHelp("Start Class", "The class the combatant starts with.", "")]
		public AssetSelection<ClassAsset> startClass = new AssetSelection<ClassAsset>();

		/// <summary>
		/// The class level can rise.
		/// </summary>
		[EditorHelp("Can Level Up Class", "The combatant's class level can rise by class experience.", "")]
		public bool canLevelUpClass = true;

		/// <summary>
		/// Keep the equipment when changing the class.
		/// </summary>
		[EditorHelp("Replace Class Equipment", "The combatant's available equipment replaces the class's.", "")]
		public bool replaceClassEquipment = false;

		/// <summary>
		/// Replaces the default initial class slots.
		/// </summary>
		[EditorHelp("Replace Default Initial Class Slots", "The default initial class slots aren't used.", "")]
		public bool replaceDefaultInitialClassSlots = false;

		/// <summary>
		/// The initial class slots.
		/// </summary>
		[EditorArray("Add Initial Class Slot", "Adds a class slot the combatant starts with.", "",
			"Remove", "Removes the class slot.", "", isCopy = true, isMove = true)]
		public InitialClassSlot[] initialClassSlot = new InitialClassSlot[0];

		/// <summary>
		/// Replaces the default added classes.
		/// </summary>
		[EditorHelp("Replace Default Add Classes", "The default added classes aren't used.", "")]
		public bool replaceDefaultAddClasses = false;

		/// <summary>
		/// The classes added to the combatant.
		/// </summary>
		[EditorArray("Add Class", "Adds a class to the combatant.", "",
			"Remove", "Removes the class.", "", isCopy = true, isMove = true)]
		public AddClass[] addClass = new AddClass[0];

		/// <summary>
		/// Uses an own level format.
		/// </summary>
		[EditorHelp("Own Level Format", "Use an own number format for the combatant's level and class level.", "")]
		public bool ownLevelFormat = false;

		/// <summary>
		/// The level format.
		/// </summary>
		[EditorCondition("ownLevelFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat levelFormat;

		/// <summary>
		/// Uses an own console text for class level ups.
		/// </summary>
		[EditorHelp("Own Class Level Up Text", "Use an own console text for class level ups.", "")]
		public bool ownConsoleLevelUpClass = false;

		/// <summary>
		/// The console text for class level ups.
		/// </summary>
		[EditorCondition("ownConsoleLevelUpClass", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public ConsoleTextLevelUp consoleLevelUpClass;
		#endregion

		#region Status
		/// <summary>
		/// The status development.
		/// </summary>
		[EditorHelp("Status Development", "Select the status development of the combatant.", "")]
		[EditorFoldout("Status Settings", "The status development and start values.", "")]
		public AssetSelection<StatusDevelopmentAsset> statusDevelopment = new AssetSelection<StatusDevelopmentAsset>();

		/// <summary>
		/// Conditional status developments, the first valid replaces the status development.
		/// </summary>
		[EditorArray("Add Conditional Development", "Adds a conditional status development.", "",
			"Remove", "Removes the conditional status development.", "", isCopy = true, isMove = true)]
		public ConditionalStatusDevelopment[] conditionalDevelopment = new ConditionalStatusDevelopment[0];

		/// <summary>
		/// The start values of status values.
		/// </summary>
		[EditorArray("Add Start Value", "Adds a start value of a status value.", "",
			"Remove", "Removes the start value.", "", isCopy = true, isMove = true)]
		public StartStatusValue[] startValue = new StartStatusValue[0];

		/// <summary>
		/// The attack modifier start values.
		/// </summary>
		[EditorArray("Add Attack Modifier", "Adds an attack modifier start value.", "",
			"Remove", "Removes the start value.", "", isCopy = true, isMove = true)]
		public AttackModifierStartValue[] attackModifierStart = new AttackModifierStartValue[0];

		/// <summary>
		/// The defence modifier start values.
		/// </summary>
		[EditorArray("Add Defence Modifier", "Adds a defence modifier start value.", "",
			"Remove", "Removes the start value.", "", isCopy = true, isMove = true)]
		public DefenceModifierStartValue[] defenceModifierStart = new DefenceModifierStartValue[0];

		/// <summary>
		/// Replaces the default bonuses.
		/// </summary>
		[EditorHelp("Replace Default Bonuses", "The default combatant bonuses aren't used.", "")]
		public bool replaceDefaultBonuses = false;

		/// <summary>
		/// The combatant's bonuses.
		/// </summary>
		[EditorEndFoldout]
		public BonusSettings bonus = new BonusSettings();
		#endregion

		#region Abilities, inventory and equipment
		/// <summary>
		/// The ability development.
		/// </summary>
		[EditorFoldout("Abilities", "The abilities learned by the combatant.", "")]
		[EditorEndFoldout]
		public LearnAbilitySetting abilityDevelopment = new LearnAbilitySetting();

		/// <summary>
		/// The availability of the combatant's abilities (e.g. only from shortcut slots).
		/// </summary>
		public CombatantAbilityAvailability abilityAvailability = new CombatantAbilityAvailability();

		/// <summary>
		/// The base attacks (used in order, a timeout restarts from the first).
		/// </summary>
		[EditorArray("Add Base Attack", "Adds a base attack.", "",
			"Remove", "Removes the base attack.", "", isCopy = true, isMove = true)]
		public ActiveAbilitySelection[] baseAttack = new ActiveAbilitySelection[0];

		/// <summary>
		/// The time after a base attack until the base attacks start from the first again (0 for no timeout).
		/// </summary>
		[EditorHelp("Base Attack Timeout", "The time after a base attack until the next attack is the first base attack again.\nSet to 0 to not restart.", "")]
		public float baseAttackTimeout = 0;

		/// <summary>
		/// The counter attack.
		/// </summary>
		public ActiveAbilitySelection counterAttack = new ActiveAbilitySelection();

		/// <summary>
		/// The auto shortcut slots: new abilities and items are added to them.
		/// </summary>
		[EditorArray("Add Auto Shortcut Slots", "Adds auto shortcut slots.", "",
			"Remove", "Removes the auto shortcut slots.", "", isCopy = true, isMove = true)]
		public AutoShortcutSlots[] autoShortcutSlots = new AutoShortcutSlots[0];

		/// <summary>
		/// Replaces the default start inventory.
		/// </summary>
		[EditorHelp("Replace Default Start Inventory", "The default start inventory isn't added.", "")]
		[EditorFoldout("Inventory and Equipment", "The start inventory and equipment.", "")]
		public bool replaceDefaultStartInventory = false;

		/// <summary>
		/// The start inventory.
		/// </summary>
		public CombatantStartInventory startInventory = new CombatantStartInventory();

		/// <summary>
		/// The start equipment, the first that can be equipped is used.
		/// </summary>
		[EditorArray("Add Start Equipment", "Adds start equipment.", "",
			"Remove", "Removes the start equipment.", "", isCopy = true, isMove = true)]
		public StartEquipment[] startEquipment = new StartEquipment[0];

		/// <summary>
		/// The available equipment (used without class or when replacing the class's).
		/// </summary>
		public AvailableEquipmentSelection availableEquipment = new AvailableEquipmentSelection();

		/// <summary>
		/// The loot of the combatant.
		/// </summary>
		public CombatantLoot loot = new CombatantLoot();

		/// <summary>
		/// The experience rewards of defeating the combatant.
		/// </summary>
		[EditorArray("Add Experience Reward", "Adds an experience reward for defeating the combatant.", "",
			"Remove", "Removes the experience reward.", "", isCopy = true, isMove = true)]
		public CombatantExperienceReward[] experienceReward = new CombatantExperienceReward[0];

		/// <summary>
		/// Uses own steal settings.
		/// </summary>
		[EditorHelp("Own Steal Settings", "Use own steal settings.", "")]
		public bool ownStealSettings = false;

		/// <summary>
		/// What can be stolen from the combatant.
		/// </summary>
		[EditorArray("Add Steal Content", "Adds content that can be stolen.", "",
			"Remove", "Removes the steal content.", "", isCopy = true, isMove = true)]
		public StealContent[] stealContent = new StealContent[0];

		/// <summary>
		/// The price of the combatant (e.g. in shops).
		/// </summary>
		[EditorEndFoldout]
		public PriceSettings price = new PriceSettings();
		#endregion

		#region Prefab and animations
		/// <summary>
		/// The prefab.
		/// </summary>
		[EditorFoldout("Prefab Settings", "The combatant's prefab.", "")]
		public CombatantPrefabSettings prefab = new CombatantPrefabSettings();

		/// <summary>
		/// Conditional prefabs, the first valid replaces the prefab.
		/// </summary>
		[EditorArray("Add Conditional Prefab", "Adds a conditional prefab.", "",
			"Remove", "Removes the conditional prefab.", "", isCopy = true, isMove = true)]
		public ConditionalCombatantPrefab[] conditionalPrefab = new ConditionalCombatantPrefab[0];

		/// <summary>
		/// The body parts.
		/// </summary>
		[EditorArray("Add Body Part", "Adds a body part.", "",
			"Remove", "Removes the body part.", "", isCopy = true, isMove = true)]
		public CombatantBodyPartSetting[] bodyPart = new CombatantBodyPartSetting[0];

		/// <summary>
		/// The movement settings.
		/// </summary>
		public MovementSettings moveSettings = new MovementSettings();

		/// <summary>
		/// Uses an own animation system.
		/// </summary>
		[EditorHelp("Own Animation System", "Use an own animation system.", "")]
		public bool ownAnimationSystem = false;

		/// <summary>
		/// The animation system.
		/// </summary>
		public CombatantAnimationSystem animationSystem = new CombatantAnimationSystem();

		/// <summary>
		/// Replaces the default animations.
		/// </summary>
		[EditorHelp("Replace Default Animations", "The default animations aren't used.", "")]
		public bool replaceDefaultAnimations = false;

		/// <summary>
		/// The animations.
		/// </summary>
		[EditorEndFoldout]
		public AnimationsFieldBattle animations = new AnimationsFieldBattle();
		#endregion

		#region Portraits
		/// <summary>
		/// Uses a random portrait set.
		/// </summary>
		[EditorHelp("Use Random Portrait Set", "A random portrait set is used.", "")]
		[EditorFoldout("Portraits", "The portrait sets of the combatant.", "")]
		public bool useRandomPortraitSet = false;

		/// <summary>
		/// The portrait sets.
		/// </summary>
		[EditorArray("Add Portrait Set", "Adds a portrait set.", "",
			"Remove", "Removes the portrait set.", "", isCopy = true, isMove = true)]
		public CombatantPortraitSet[] portraitSet = new CombatantPortraitSet[0];

		/// <summary>
		/// The reaction portraits.
		/// </summary>
		[EditorEndFoldout]
		public CombatantReactionPortraitSettings reactionPortraits = new CombatantReactionPortraitSettings();
		#endregion

		#region Research trees
		/// <summary>
		/// Uses an own UI to display the combatant's research trees merged into one tree.
		/// </summary>
		[EditorHelp("Own Merged Research Tree UI", "Use an own UI to display the combatant's research trees merged into one tree " +
			"(e.g. in a research tree view menu part's merged display).\n" +
			"If disabled, the merged display shows no tree UI.", "")]
		[EditorFoldout("Research Trees", "The display of the combatant's research trees.", "")]
		public bool ownResearchTreeUI = false;

		/// <summary>
		/// The UI used to display the combatant's merged research trees.
		/// </summary>
		[EditorCondition("ownResearchTreeUI", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		[EditorEndFoldout]
		public UIResearchTreeSettings researchTreeUI;
		#endregion

		#region Custom settings
		/// <summary>
		/// The custom settings of the combatant (each combatant uses its own instances).
		/// </summary>
		[EditorFoldout("Custom Settings", "Custom settings add custom functionality to the combatant " +
			"(e.g. used by schematics and status effects).", "")]
		[EditorEndFoldout]
		public CustomSettings customSettings = new CustomSettings();
		#endregion

		#region Grid, notifications and flying texts
		/// <summary>
		/// Uses own grid move over settings.
		/// </summary>
		[EditorHelp("Own Grid Move Over", "Use own settings for moving over allies and enemies on a battle grid.", "")]
		[EditorFoldout("Battle Grid", "The battle grid settings.", "")]
		public bool ownGridMoveOver = false;

		/// <summary>
		/// Can move over allies.
		/// </summary>
		public bool gridMoveOverAllies = true;

		/// <summary>
		/// Can move over enemies.
		/// </summary>
		public bool gridMoveOverEnemies = false;

		/// <summary>
		/// Uses an own grid cell size setting.
		/// </summary>
		public bool ownGridCellSize = false;

		/// <summary>
		/// Uses a grid cell size.
		/// </summary>
		public bool useGridCellSize = false;

		/// <summary>
		/// The grid cell size (the cells the combatant occupies).
		/// </summary>
		[EditorEndFoldout]
		public GridCellAreaSettings gridCellSize = new GridCellAreaSettings();

		/// <summary>
		/// Blocks status effect notifications.
		/// </summary>
		[EditorFoldout("Notifications", "Block notifications and flying texts.", "")]
		public bool blockNotificationsStatusEffect = false;

		/// <summary>
		/// Blocks status value notifications.
		/// </summary>
		public bool blockNotificationsStatusValue = false;

		/// <summary>
		/// Blocks miss flying texts.
		/// </summary>
		public bool blockFlyingTextsMiss = false;

		/// <summary>
		/// Blocks block flying texts.
		/// </summary>
		public bool blockFlyingTextsBlocking = false;

		/// <summary>
		/// Blocks modifier immunity flying texts.
		/// </summary>
		public bool blockFlyingTextsModifierImmunity = false;

		/// <summary>
		/// Blocks level up flying texts.
		/// </summary>
		[EditorEndFoldout]
		public bool blockFlyingTextsLevelUp = false;
		#endregion

		#region Other settings
		/// <summary>
		/// The AI settings.
		/// </summary>
		public CombatantAISettings ai = new CombatantAISettings();

		/// <summary>
		/// The auto start battle settings (a battle starts when the player comes within range or is detected).
		/// </summary>
		public AutoStartBattleSettings autoStartBattles = new AutoStartBattleSettings();

		/// <summary>
		/// The death settings.
		/// </summary>
		public CombatantDeathSettings death = new CombatantDeathSettings();

		/// <summary>
		/// The object variables.
		/// </summary>
		public CombatantObjectVariableSetting objectVariables = new CombatantObjectVariableSetting();

		/// <summary>
		/// The schematics of the combatant.
		/// </summary>
		public CombatantSchematicSettings schematicSettings = new CombatantSchematicSettings();
		#endregion

		/// <summary>
		/// Creates a new combatant setting.
		/// </summary>
		public CombatantSetting()
		{
		}

		/// <summary>
		/// Creates a new combatant setting.
		/// </summary>
		/// <param name="name">The name.</param>
		public CombatantSetting(string name) : base(name)
		{
		}

		#region Properties
		/// <summary>
		/// Gets the combatant type asset.
		/// </summary>
		public override CombatantTypeAsset TypeAsset
		{
			get { return this.combatantType.StoredAsset; }
		}

		/// <summary>
		/// Gets the AI settings.
		/// </summary>
		public virtual CombatantAISettings AI
		{
			get { return this.ai; }
		}

		/// <summary>
		/// Gets the death settings.
		/// </summary>
		public virtual CombatantDeathSettings Death
		{
			get { return this.death; }
		}

		/// <summary>
		/// Gets the object variable settings.
		/// </summary>
		public virtual CombatantObjectVariableSetting ObjectVariables
		{
			get { return this.objectVariables; }
		}

		/// <summary>
		/// Gets the reaction portrait settings.
		/// </summary>
		public virtual CombatantReactionPortraitSettings ReactionPortraits
		{
			get { return this.reactionPortraits; }
		}

		/// <summary>
		/// Gets the item type of the combatant's type (used when listing combatants in shops).
		/// </summary>
		public ItemType ItemType
		{
			get { return this.TypeData != null ? this.TypeData.ItemType : null; }
		}
		#endregion

		#region Types
		/// <summary>
		/// Gets a secondary combatant type.
		/// </summary>
		/// <param name="index">The index of the secondary type.</param>
		/// <returns>The type, or null if the index isn't set.</returns>
		public virtual CombatantType GetSecondaryType(int index)
		{
			if (index >= 0 && index < this.secondaryType.Length &&
				this.secondaryType[index].StoredAsset != null)
			{
				return this.secondaryType[index].StoredAsset.Settings;
			}
			return null;
		}

		/// <summary>
		/// Checks if the combatant is of a type, by its primary or a secondary type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="checkParent">Checks the parent types.</param>
		public override bool IsType(CombatantType type, bool checkParent)
		{
			if (base.IsType(type, checkParent))
			{
				return true;
			}
			for (int i = 0; i < this.secondaryType.Length; i++)
			{
				if (this.secondaryType[i].StoredAsset != null &&
					this.secondaryType[i].StoredAsset.Settings.IsType(type, checkParent))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks the item type of the combatant's type.
		/// </summary>
		/// <param name="type">The item type.</param>
		/// <param name="checkParent">Checks the parent types.</param>
		public virtual bool IsItemType(ItemType type, bool checkParent)
		{
			return this.TypeData != null && this.TypeData.IsItemType(type, checkParent);
		}

		/// <summary>
		/// Adds the item types of the combatant's type to the list.
		/// </summary>
		/// <param name="addToList">The list.</param>
		public virtual void GetItemType(List<ItemType> addToList)
		{
			ItemType itemType = this.ItemType;
			if (itemType != null && !addToList.Contains(itemType))
			{
				addToList.Add(itemType);
			}
		}
		#endregion

		#region Level, class and development
		/// <summary>
		/// Gets the start class.
		/// </summary>
		public virtual Class GetStartClass()
		{
			return this.startClass.StoredAsset != null ? this.startClass.StoredAsset.Settings : null;
		}

		/// <summary>
		/// Formats a level.
		/// </summary>
		/// <param name="value">The level.</param>
		public virtual string FormatLevel(int value)
		{
			if (this.ownLevelFormat)
			{
				return this.levelFormat.FormatInt(value);
			}
			return ORK.TextDisplaySettings.numberFormatting.FormatInt(value);
		}

		/// <summary>
		/// Formats a class level.
		/// </summary>
		/// <param name="value">The class level.</param>
		public virtual string FormatClassLevel(int value)
		{
			return this.FormatLevel(value);
		}

		/// <summary>
		/// Gets the status development used by the combatant: the first valid conditional development, else the status development.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The status development or null.</returns>
		public virtual StatusDevelopment GetStatusDevelopment(Combatant combatant)
		{
			for (int i = 0; i < this.conditionalDevelopment.Length; i++)
			{
				if (this.conditionalDevelopment[i].Check(combatant))
				{
					return this.conditionalDevelopment[i].statusDevelopment.StoredAsset.Settings;
				}
			}
			return this.statusDevelopment.StoredAsset != null ? this.statusDevelopment.StoredAsset.Settings : null;
		}

		/// <summary>
		/// Gets the combatant's start value of a status value.
		/// </summary>
		/// <param name="status">The status value.</param>
		/// <param name="startValue">Receives the start value.</param>
		/// <returns>True, if the combatant defines a start value for the status value.</returns>
		public virtual bool GetStartValue(StatusValueSetting status, ref int startValue)
		{
			for (int i = 0; i < this.startValue.Length; i++)
			{
				if (this.startValue[i].status.Is(status))
				{
					startValue = this.startValue[i].startValue;
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Prefabs and portraits
		/// <summary>
		/// Gets the prefab of the combatant: the first conditional prefab whose conditions are valid, else the prefab.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="index">Receives the conditional prefab's index, -1 for the prefab.</param>
		/// <returns>The prefab.</returns>
		public virtual GameObject GetPrefab(Combatant combatant, ref int index)
		{
			if (combatant == null || !combatant.Object.BlockConditionalPrefabs)
			{
				for (int i = 0; i < this.conditionalPrefab.Length; i++)
				{
					if (this.conditionalPrefab[i].Check(combatant))
					{
						index = i;
						return this.conditionalPrefab[i].prefab.prefab.StoredAsset;
					}
				}
			}
			index = -1;
			return this.prefab.prefab.StoredAsset;
		}

		/// <summary>
		/// Registers the listener with the status changes the conditional prefabs check.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The listener (the combatant's object handler).</param>
		public virtual void PrefabRegisterStatusChanges(Combatant combatant, IStatusChanged notify)
		{
			for (int i = 0; i < this.conditionalPrefab.Length; i++)
			{
				this.conditionalPrefab[i].statusConditions.RegisterStatusChanges(combatant, notify);
			}
		}

		/// <summary>
		/// Gets the index of the portrait set used by the combatant: the first valid set, 0 if none is valid.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual int GetPortraitSetIndex(Combatant combatant)
		{
			for (int i = 0; i < this.portraitSet.Length; i++)
			{
				if (this.portraitSet[i].Check(combatant))
				{
					return i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Gets the portrait of a portrait set, null if none.
		/// </summary>
		/// <param name="setIndex">The portrait set index.</param>
		/// <param name="portraitType">The portrait type.</param>
		public virtual IPortrait GetPortrait(int setIndex, PortraitTypeAsset portraitType)
		{
			if (setIndex >= 0 && setIndex < this.portraitSet.Length)
			{
				return CombatantPrefabViewPortrait.GetPortrait(portraitType, this.portraitSet[setIndex].portrait);
			}
			return null;
		}

		/// <summary>
		/// Gets the UI used to display the combatant's research trees merged into one tree, null if the combatant uses none.
		/// </summary>
		/// <returns>The research tree UI.</returns>
		public virtual object GetResearchTreeUI()
		{
			if (this.ownResearchTreeUI && this.researchTreeUI != null)
			{
				return this.researchTreeUI.settings.Get();
			}
			return null;
		}

		/// <summary>
		/// Registers the listener with the status changes the portrait sets check.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="notify">The listener (the combatant's UI handler).</param>
		public virtual void PortraitRegisterStatusChanges(Combatant combatant, IStatusChanged notify)
		{
			for (int i = 0; i < this.portraitSet.Length; i++)
			{
				this.portraitSet[i].RegisterStatusChanges(combatant, notify);
			}
		}
		#endregion
	}

	/// <summary>
	/// The prefab of a combatant, with its spawn, animation and changes settings.
	/// </summary>
	public class CombatantPrefabSettings : BaseData
	{
		/// <summary>
		/// The prefab.
		/// </summary>
		[EditorHelp("Prefab", "Select the prefab of the combatant.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// The child object used as the combatant's game object.
		/// </summary>
		public ChildObjectSettings childObject = new ChildObjectSettings();

		/// <summary>
		/// The offset to the spawn position.
		/// </summary>
		[EditorHelp("Spawn Offset", "The offset added to the spawn position.", "")]
		public Vector3 spawnOffset = Vector3.zero;

		/// <summary>
		/// The radius used when the prefab has no radius component.
		/// </summary>
		[EditorHelp("Fallback Radius", "The radius used when no radius component is found.", "")]
		public float fallbackRadius = 1.0f;

		/// <summary>
		/// The object changes of the prefab.
		/// </summary>
		public ObjectChanges.Settings changesSettings = new ObjectChanges.Settings();

		/// <summary>
		/// Uses an own animation system.
		/// </summary>
		[EditorHelp("Own Animation System", "The prefab uses an own animation system and animations.", "")]
		public bool ownAnimationSystem = false;

		/// <summary>
		/// The animation system.
		/// </summary>
		public CombatantAnimationSystem animationSystem = new CombatantAnimationSystem();

		/// <summary>
		/// Replaces the default animations.
		/// </summary>
		public bool replaceDefaultAnimations = false;

		/// <summary>
		/// The animations.
		/// </summary>
		public AnimationsFieldBattle animations = new AnimationsFieldBattle();

		/// <summary>
		/// Creates new prefab settings.
		/// </summary>
		public CombatantPrefabSettings()
		{
		}
	}

	/// <summary>
	/// A prefab used while its status conditions are valid.
	/// </summary>
	public class ConditionalCombatantPrefab : BaseData
	{
		/// <summary>
		/// The prefab.
		/// </summary>
		public CombatantPrefabSettings prefab = new CombatantPrefabSettings();

		/// <summary>
		/// Keeps the spawned instance's scale when replacing the prefab.
		/// </summary>
		[EditorHelp("Use Spawned Scale", "The replacing prefab uses the scale of the spawned instance.", "")]
		public bool useSpawnedScale = true;

		/// <summary>
		/// The status conditions.
		/// </summary>
		public StatusConditionSettings statusConditions = new StatusConditionSettings();

		/// <summary>
		/// Creates a new conditional prefab.
		/// </summary>
		public ConditionalCombatantPrefab()
		{
		}

		/// <summary>
		/// Checks if the prefab is used by the combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool Check(Combatant combatant)
		{
			return this.prefab.prefab.StoredAsset != null &&
				combatant != null && this.statusConditions.Check(combatant);
		}
	}
}

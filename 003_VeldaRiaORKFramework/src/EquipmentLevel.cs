/*
 * Holds the settings of one equipment level as public fields, each laid out in the editor by its
 * attributes, where condition attributes show a field only when a flag such as ownPrefab or
 * ownPrice is set. The constructor gives defaults: every array starts empty, every override flag
 * starts false, and only randomBonusAddPrevious and variableUsePrevious start true. SetData first
 * lets the base class load the fields, then converts data saved under older keys into the current
 * fields. GetCopy makes a copy by sending this instance's own data back through SetData, so that
 * conversion also runs on every copy.
 */
using System;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// In-game settings of an equipment level.
	/// </summary>
	public class EquipmentLevel : BaseData
	{
		/// <summary>
		/// Points to reach this level; the constructor sets it to 0.
		/// </summary>
		[EditorHelp("Level Points", "Points needed to reach this level.", "")]
		[EditorFoldout("Level Settings", "Settings for this equipment level.", "")]
		public int lvlPoints;

		/// <summary>
		/// Always created by the constructor, so code reading it needs no null check.
		/// </summary>
		[EditorFoldout("Upgrade Settings", "Optionally allow upgrading to this level using status value and item costs. Upgrades can be used using menu screens and schematics.\nThis system is used independent of the 'Level Up Type', i.e. upgrades can be used without reaching the level points needed for this level.\nPlease note that level 1 upgrades will not be used.", "")]
		[EditorEndFoldout]
		public LevelUpgradeSettings
			upgradeSettings;

		/// <summary>
		/// False after construction, but SetData can switch it on when the loaded data has no key
		/// with this name and at least one schematic asset is found.
		/// </summary>
		[EditorHelp("Own Equip Schematics", "Override the default init/equip/unequip schematics defined in 'Inventory > Inventory Settings'.")]
		[EditorFoldout("Schematic Settings", "Optionally use schematics when initializing, equipping or unequipping this equipment.")]
		public bool
			ownEquipSchematics;

		/// <summary>
		/// The constructor never creates this field, so it starts null. When the data has no
		/// 'ownEquipSchematics' key, SetData builds it from that data and keeps it only if a
		/// schematic asset is stored; otherwise it sets it back to null. Code reading it must allow
		/// null.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownEquipSchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public EquipmentSchematics
			schematics;

		[EditorHelp("Use Durability", "This equipment uses durability, i.e. it can wear off.\nWhen the equipment's durability reaches 0, it can stop giving bonuses, unequip or be destroyed.", "")]
		[EditorFoldout("Durability Settings", "An equipment can optionaly use durability (i.e. it can wear off).\nWhen using durability, the durability can be changed using schematics.\nWhen an equipment's durability reaches 0, it can stop giving bonuses, unequip or be destroyed.", "")]
		public bool
			useDurability;

		[EditorHelp("Auto Init", "Automatically initialize the durability when an instance of the equipment is created in-game, e.g. when adding the equipment to an inventory or item box.\nAuto initialization will use the player combatant in formulas.\nEquipment is otherwise only initialized when being equipped on a combatant (which happens each time it's equipped).\nInitialization will set the maximum durability, depending on the state (e.g. not being initialize dbefore), the durability will also be set.", "")]
		[EditorCondition("useDurability", true)]
		public bool
			autoInitDurability;

		/// <summary>
		/// The constructor sets NoBonuses.
		/// </summary>
		[EditorHelp("Outworn Action", "Select what happens if the durability reaches 0:\n- No Bonuses: The equipment's bonuses and abilities can't be used, and the equipment can't level up.\n- Unequip: The equipment will automatically be unequipped. It can't be equipped any longer.\n- Destroy: The equipment will be destroyed (i.e. lost).\n- None: The equipment can be used as if it wasn't outworn.\n- Schematic: Uses a schematic.\n'Unequip' will also block all bonuses from an equipment, i.e. bonuses will not be displayed in status value previews when an equipment is outworn.", "")]
		public EquipmentDurabilityType
			durabilityType;

		/// <summary>
		/// Not created by the constructor, so it stays null until the data loader fills it.
		/// </summary>
		[EditorHelp("Outworn Schematic", "Select a schematic asset that will be started when this equipment is outworn.\nThe combatant the equipment is equipped on will be used as 'Starting Object'.\nThe equipment is available as (local) selected data with the key 'action'.", "")]
		[EditorCondition("durabilityType", EquipmentDurabilityType.Schematic)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSource<MakinomSchematicAsset>
			outwornSchematicAsset;

		/// <summary>
		/// Like the outworn schematic, the constructor leaves this null.
		/// </summary>
		[EditorHelp("Maximum Durability", "The maximum durability this equipment can have (also the durability start value).")]
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection>
			maxDurability;

		/// <summary>
		/// Starts as an empty array, so code can loop over it without a null check.
		/// </summary>
		[EditorFoldout("Equipment Slot Changes", "Equipment can add additional equipment slots and block/remove equipment slots while it's equipped.", "")]
		[EditorTitleLabel("Additional Equipment Slots")]
		[EditorHelp("Equipment Slot", "Select the equipment slot that will be added.", "")]
		[EditorArray("Add Equipment Slot", "Adds an additional equipment slot to the combatant.", "",
			"Remove", "Removes the equipment slot.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[]{"Equipment Slot", "Select the equipment slot that will be used.", ""})]
		public AssetSelection<EquipmentSlotAsset>[]
			addEquipmentSlot;

		[EditorSeparator]
		[EditorTitleLabel("Blocked Equipment Slots")]
		[EditorHelp("Blocked Slot", "Select the equipment slot that will be blocked.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Blocked Slot", "Adds a blocked equipment slot to the combatant.", "",
			"Remove", "Removes the blocked equipment slot.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[]{"Equipment Slot", "Select the equipment slot that will be used.", ""})]
		public AssetSelection<EquipmentSlotAsset>[]
			blockedEquipmentSlot;

		[EditorFoldout("Override Content", "Optionally override the name, description or icon of the equipment.", "", initialState = false)]
		[EditorEndFoldout]
		public OverrideLanguageContent
			overrideContent;

		[EditorHelp("Own Prefab Settings", "This equipment level overrides the equipment's prefab settings.", "")]
		[EditorFoldout("Override Prefabs", "An equipment's level can override the prefab and viewer prefab of the equipment.", "")]
		public bool
			ownPrefab;

		/// <summary>
		/// Not created by the constructor; it only matters when ownPrefab is set.
		/// </summary>
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorCondition("ownPrefab", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public EquipmentPrefabSettings
			prefabSettings;

		[EditorHelp("Own Price", "This equipment level overrides the equipment's price settings.", "")]
		[EditorFoldout("Override Price", "An equipment's level can override the price settings of the equipment.", "")]
		public bool
			ownPrice;

		/// <summary>
		/// Starts null; it only matters when ownPrice is set.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownPrice", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public PriceSettings
			price;

		[EditorHelp("Own Portraits", "This equipment level overrides the equipment's portrait settings.\nIf a portrait type isn't found in the override portraits, the equipment's original portraits will be used.", "")]
		[EditorFoldout("Override Portraits", "An equipment's level can override the portraits of the equipment.\nIf a portrait type isn't found in the override portraits, the equipment's original portraits will be used.", "")]
		public bool
			ownPortraits;

		/// <summary>
		/// Starts null, not as an empty array, unlike the other arrays in this class.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownPortraits", true)]
		[EditorArray("Add Portrait", "Adds a portrait.", "",
			"Remove", "Removes this portrait.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[]{"Portrait", "Define the portrait that will be used.", ""})]
		[EditorEndCondition]
		[EditorAutoInit]
		public TypePrefabViewPortrait[]
			portrait;

		[EditorHelp("Own Conditions", "This equipment level overrides the equipment's conditions.", "")]
		[EditorFoldout("Override Equip Conditions", "An equipment's level can override the equip conditions of the equipment.\nEquipping this equipment on an equipment slot can depend on valid conditions, e.g. combatant status or variable conditions.\nThe combatant equipping the equipment is used for the checks.", "")]
		public bool
			ownEquipConditions;

		/// <summary>
		/// Starts null; it only matters when ownEquipConditions is set.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownEquipConditions", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public EquipConditions
			equipConditions;

		[EditorFoldout("Battle Sounds", "An equipped equipment can override a combatant's audio clips.\nThe added sound types will be overridden.", "")]
		[EditorHelp("Sound Template", "Select the sound template that will be used.", "")]
		public AssetSelection<SoundTemplateAsset>
			soundTemplate;

		[EditorEndFoldout(2)]
		[EditorArray("Add Sound", "Adds a sound to the list.", "",
			"Remove", "Removes this sound.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[]{"Sound", "The sound is played if the selected sound type is played on the combatant.", ""})]
		public Sound[]
			battleSound;

		[EditorHelp("Keep Bonus", "Keep this level's status bonuses in higher levels.\nE.g. enable this to also use level 1 bonuses in level 2, 3, etc.")]
		[EditorFoldout("Bonus Settings", "Add random and fixed bonuses to this equipment.", "", new string[] {"Status Bonuses", "Add bonus settings.\nBonuses can be given to chances, status values, attack/defence modifiers and change status effects.\nEach bonus setting can depend on the game's difficulty.", ""})]
		public bool
			keepBonus;

		[EditorSeparator]
		[EditorEndFoldout]
		public BonusSettings
			bonus;

		/// <summary>
		/// The constructor sets this to true, so new data adds the random bonuses of earlier levels
		/// unless it is turned off.
		/// </summary>
		[EditorHelp("Add Previous Levels", "Add the random bonuses of previous equipment levels when creating a new equipment in-game at this level.\nIf disabled, only the random bonuses of this level will be added to new equipment that's created at this level.", "")]
		[EditorFoldout("Random Status Bonuses", "Add random status bonuses to this equipment.\nThe bonuses are added to the equipment when it's first created (e.g. added to the inventory) and  when it's level changes.", "")]
		public bool
			randomBonusAddPrevious;

		[EditorEndFoldout(2)]
		public RandomStatusBonusSettings
			randomBonus;

		[EditorFoldout("Effect Modifier Settings", "Change the combatant's attack/defence modifiers used by status value changes (abilities/items that allow effect modifiers).", "")]
		[EditorTitleLabel("Set Attack Modifiers")]
		[EditorArray("Add Attack Modifier", "Adds an attack modifier change.\nStatus value changes of abilities and items can use the attack modifiers of status effects and equipment if they're set up to allow effect modifiers.", "",
			"Remove", "Removes this attack modifier.", "",
			isCopy = true, isMove = true, removeCheckField = "modifier",
			foldout = true, foldoutText = new string[]{"Attack Modifier", "Select the attack modifier and attribute that will be used.\nStatus value changes of abilities and items can use the attack modifiers of status effects and equipment if they're set up to allow effect modifiers.", ""})]
		public AttackModifierAttributeSelection[]
			setAttackModifier;

		[EditorSeparator]
		[EditorTitleLabel("Set Defence Modifiers")]
		[EditorEndFoldout]
		[EditorArray("Add Defence Modifier", "Adds a defence modifier change.", "",
			"Remove", "Removes this defence modifier.", "",
			isCopy = true, isMove = true, removeCheckField = "modifier",
			foldout = true, foldoutText = new string[]{"Defence Modifier", "Select the defence modifier and attribute that will be used.", ""})]
		public DefenceModifierAttributeSelection[]
			setDefenceModifier;

		/// <summary>
		/// The editor's remove button checks the nested 'ability.ability' field, which is the
		/// AbilitySelection held by each EquipmentAbility.
		/// </summary>
		[EditorEndFoldout]
		[EditorFoldout("Equipment Abilities", "An equipment can allow its wearer to use abilities while equipped.\nYou can add multiple abilities to every equipment. Those abilities can be bound to certain requirements.\nThe equipment is available as selected data with the key 'equipment' in schematics and formulas used by the ability.", "")]
		[EditorArray("Add Ability", "Add an ability to the list.", "",
			"Remove", "Remove this ability from the list.", "",
			isCopy = true, isMove = true, removeCheckField = "ability.ability",
			foldout = true, foldoutText = new string[]{"Equipment Ability", "Define the used ability and requirements.", ""})]
		public EquipmentAbility[]
			equipmentAbility;

		/// <summary>
		/// Like randomBonusAddPrevious, the constructor sets this to true.
		/// </summary>
		[EditorHelp("Use Previous Levels", "Use the variable changes of previous equipment levels when creating a new equipment in-game at this level.\nIf disabled, only the variable changes of this level will be used for an equipment that's created at this level.", "")]
		[EditorFoldout("Equipment Variables", "Equipment variables are attached to the individual equipments.\nThey can be used in schematics and formulas by using the 'Selected' variable origin if they are set as selected data.", "")]
		public bool
			variableUsePrevious;

		[EditorEndFoldout]
		public ShortcutVariableChanges
			variableSettings;

		[EditorFoldout("Custom Settings", "Add custom settings and functionality by extending from the 'BaseCustomSettingsType' class.\nSee the 'DebugCustomSettingsType' class for an example implementation.\nFor equipment, the 'Use' function will receive the 'EquipShortcut' instance of the equipment as instance.")]
		[EditorEndFoldout]
		public CustomSettings
			customSettings;

		/// <summary>
		/// Sets the defaults new data starts from. It creates the arrays as empty and the
		/// always-used settings objects, and leaves the flag-guarded objects (schematics,
		/// durability sources, prefabs, price, portraits, equip conditions) null.
		/// </summary>
		public EquipmentLevel()
		{
			this.lvlPoints = 0;
			this.upgradeSettings = new LevelUpgradeSettings();
			this.ownEquipSchematics = false;
			this.useDurability = false;
			this.autoInitDurability = false;
			this.durabilityType = EquipmentDurabilityType.NoBonuses;
			this.addEquipmentSlot = new AssetSelection<EquipmentSlotAsset>[0];
			this.blockedEquipmentSlot = new AssetSelection<EquipmentSlotAsset>[0];
			this.overrideContent = new OverrideLanguageContent();
			this.ownPrefab = false;
			this.ownPrice = false;
			this.ownPortraits = false;
			this.ownEquipConditions = false;
			this.soundTemplate = new AssetSelection<SoundTemplateAsset>();
			this.battleSound = new Sound[0];
			this.keepBonus = false;
			this.bonus = new BonusSettings();
			this.randomBonusAddPrevious = true;
			this.randomBonus = new RandomStatusBonusSettings();
			this.setAttackModifier = new AttackModifierAttributeSelection[0];
			this.setDefenceModifier = new DefenceModifierAttributeSelection[0];
			this.equipmentAbility = new EquipmentAbility[0];
			this.variableUsePrevious = true;
			this.variableSettings = new ShortcutVariableChanges();
			this.customSettings = new CustomSettings();
		}
		
		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// The base loads all fields first, so the steps below can overwrite what it read.
			base.SetData(data);
			// A bool stored under 'ownDescription' marks data saved before overrideContent
			// existed. In that case overrideContent reads its settings from this same flat data
			// object.
			if(data.Contains<bool>("ownDescription"))
			{
				this.overrideContent.SetData(data);
			}
			// The missing key marks data saved before the 'ownEquipSchematics' flag existed. The
			// schematics object is then built from the flat data to see whether any schematic was
			// set.
			if(!data.Contains<bool>("ownEquipSchematics"))
			{
				this.schematics = new EquipmentSchematics();
				this.schematics.SetData(data);
				// The && checks bind tighter than the ||, so each asset is tested on its own: one
				// non-null AssetSource with a stored asset is enough. For example, if only the
				// unequip schematic is stored, the flag turns on and the object is kept.
				if(this.schematics.initSchematicAsset != null && this.schematics.initSchematicAsset.StoredAsset != null ||
					this.schematics.equipSchematicAsset != null && this.schematics.equipSchematicAsset.StoredAsset != null ||
					this.schematics.unequipSchematicAsset != null && this.schematics.unequipSchematicAsset.StoredAsset != null)
				{
					// Turns on the override so the schematics found in the old data are actually
					// used.
					this.ownEquipSchematics = true;
				}
				else
				{
					// No schematic was stored, so the empty object is dropped and the field stays
					// null, the same as after construction.
					this.schematics = null;
				}
			}
			// Either key means the random bonus settings were saved in an older flat layout.
			// RandomStatusBonusSettings.Upgrade then builds a new object from the data and
			// replaces whatever randomBonus held.
			if(data.Contains<bool>("svBonusAddPrevious") || 
				data.Contains<int>("svBonusCount"))
			{
				this.randomBonus = RandomStatusBonusSettings.Upgrade(data);
			}
		}

		/// <summary>
		/// Uses the data to create a copy of this instance.
		/// </summary>
		/// <returns>The copy.</returns>
		public EquipmentLevel GetCopy()
		{
			// Starts from constructor defaults; SetData then overwrites them with this level's
			// data.
			EquipmentLevel copy = new EquipmentLevel();
			// Copies by serializing to a DataObject and reading it back, so the copy carries only
			// what GetData writes, and SetData's key-based conversion runs on that data as well.
			copy.SetData(this.GetData());
			return copy;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A class: its status development, bonuses, abilities, available equipment, battle menu and
	/// notifications. Combatants have a class (and classes on class slots).
	/// </summary>
	[EditorLanguageExport("Class")]
	public class Class : BaseLanguageDataWithSubType<ItemTypeAsset, ItemType>
	{
		#region Base settings
		/// <summary>
		/// The item type the class is listed under (e.g. in shops).
		/// </summary>
		[EditorHelp("Item Type", "Select the item type the class is listed under (e.g. in shops and class slot menus).", "")]
		[EditorFoldout("Class Settings", "The base settings of the class.", "")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		/// <summary>
		/// The class is shared by the group.
		/// </summary>
		[EditorHelp("Group Class", "The class is added to all members of the group.", "")]
		public bool isGroupClass = false;

		/// <summary>
		/// The buy price of the class.
		/// </summary>
		public BuyPriceSettings buyPrice = new BuyPriceSettings();

		/// <summary>
		/// The class slots the class can be equipped on.
		/// </summary>
		[EditorEndFoldout]
		public ClassSlotEquipSettings classSlotSettings = new ClassSlotEquipSettings();
		#endregion

		#region Status
		/// <summary>
		/// The status development of the class level.
		/// </summary>
		[EditorHelp("Status Development", "Select the status development of the class level.", "")]
		[EditorFoldout("Status Settings", "The status development, bonuses and modifiers of the class.", "")]
		public AssetSelection<StatusDevelopmentAsset> statusDevelopment = new AssetSelection<StatusDevelopmentAsset>();

		/// <summary>
		/// The bonuses of the class.
		/// </summary>
		public BonusSettings bonus = new BonusSettings();

		/// <summary>
		/// The random bonuses of the class.
		/// </summary>
		public RandomStatusBonusSettings randomBonus = new RandomStatusBonusSettings();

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
		/// Uses an own level up bonus.
		/// </summary>
		[EditorHelp("Own Level Up", "Use an own level up bonus for class level ups.", "")]
		public bool ownLevelUp = false;

		/// <summary>
		/// The level up bonus.
		/// </summary>
		[EditorCondition("ownLevelUp", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public LevelUpBonus levelUp;
		#endregion

		#region Abilities, equipment and battle
		/// <summary>
		/// The ability development of the class.
		/// </summary>
		[EditorFoldout("Abilities", "The abilities of the class.", "")]
		public LearnAbilitySetting abilityDevelopment = new LearnAbilitySetting();

		/// <summary>
		/// Uses a class ability.
		/// </summary>
		[EditorHelp("Use Class Ability", "The class has a class ability.", "")]
		public bool useClassAbility = false;

		/// <summary>
		/// The class ability.
		/// </summary>
		[EditorCondition("useClassAbility", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public AbilitySelection classAbility;

		/// <summary>
		/// The available equipment.
		/// </summary>
		public AvailableEquipmentSelection availableEquipment = new AvailableEquipmentSelection();

		/// <summary>
		/// The control maps used by the class.
		/// </summary>
		[EditorArray("Add Control Map", "Adds a control map.", "",
			"Remove", "Removes the control map.", "", isCopy = true, isMove = true)]
		public AssetSelection<ControlMapAsset>[] controlMap = new AssetSelection<ControlMapAsset>[0];

		/// <summary>
		/// Uses an own battle menu.
		/// </summary>
		[EditorHelp("Own Battle Menu", "Use an own battle menu.", "")]
		public bool ownBattleMenu = false;

		/// <summary>
		/// The battle menu.
		/// </summary>
		[EditorCondition("ownBattleMenu", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public BattleMenuSelection battleMenu;

		/// <summary>
		/// Uses own shortcut UI settings.
		/// </summary>
		[EditorHelp("Own Shortcut UI", "Use own shortcut UI settings.", "")]
		public bool ownShortcutUI = false;

		/// <summary>
		/// The shortcut UI settings.
		/// </summary>
		[EditorCondition("ownShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings shortcutUI;

		/// <summary>
		/// The portraits of the class.
		/// </summary>
		[EditorArray("Add Portrait", "Adds a portrait.", "",
			"Remove", "Removes the portrait.", "", isCopy = true, isMove = true)]
		public TypePrefabViewPortrait[] portrait = new TypePrefabViewPortrait[0];

		/// <summary>
		/// The custom settings.
		/// </summary>
		public CustomSettings customSettings = new CustomSettings();
		#endregion

		#region Schematics
		/// <summary>
		/// The schematic used when the class is initialized.
		/// </summary>
		[EditorHelp("Init Schematic", "The schematic used when the class is initialized on a combatant.", "")]
		[EditorFoldout("Schematics", "The schematics of the class.", "")]
		public AssetSource<MakinomSchematicAsset> initSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The schematic used when the class is added.
		/// </summary>
		public AssetSource<MakinomSchematicAsset> addSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The schematic used when the class is removed.
		/// </summary>
		public AssetSource<MakinomSchematicAsset> removeSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The schematic used when the class is equipped.
		/// </summary>
		public AssetSource<MakinomSchematicAsset> equipSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The schematic used when the class is unequipped.
		/// </summary>
		[EditorEndFoldout]
		public AssetSource<MakinomSchematicAsset> unequipSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		#endregion

		#region Notifications
		/// <summary>
		/// Uses own notifications.
		/// </summary>
		[EditorHelp("Own Notifications", "Use own notifications when the class is added or removed.", "")]
		[EditorFoldout("Notifications", "The notifications and console texts of the class.", "")]
		public bool ownNotifications = false;

		/// <summary>
		/// The notification when the class is added.
		/// </summary>
		[EditorCondition("ownNotifications", true)]
		[EditorAutoInit]
		public ClassNotification notificationClassAdded;

		/// <summary>
		/// The notification when the class is removed.
		/// </summary>
		[EditorEndCondition]
		[EditorAutoInit]
		public ClassNotification notificationClassRemoved;

		/// <summary>
		/// Uses own console texts.
		/// </summary>
		[EditorHelp("Own Console Texts", "Use own console texts when the class is added or removed.", "")]
		public bool ownConsoleTexts = false;

		/// <summary>
		/// The console text when the class is added.
		/// </summary>
		[EditorCondition("ownConsoleTexts", true)]
		[EditorAutoInit]
		public ConsoleTextClass consoleClassAdded;

		/// <summary>
		/// The console text when the class is removed.
		/// </summary>
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorAutoInit]
		public ConsoleTextClass consoleClassRemoved;
		#endregion

		/// <summary>
		/// Creates a new class.
		/// </summary>
		public Class()
		{
		}

		/// <summary>
		/// Creates a new class.
		/// </summary>
		/// <param name="name">The name.</param>
		public Class(string name) : base(name)
		{
		}

		/// <summary>
		/// Gets the item type asset.
		/// </summary>
		public override ItemTypeAsset TypeAsset
		{
			get { return this.itemType.StoredAsset; }
		}

		/// <summary>
		/// Gets the item type of the class.
		/// </summary>
		public ItemType ItemType
		{
			get { return this.TypeData; }
		}

		/// <summary>
		/// Checks the item type of the class.
		/// </summary>
		/// <param name="type">The item type.</param>
		/// <param name="checkParent">Checks the parent types.</param>
		public virtual bool IsItemType(ItemType type, bool checkParent)
		{
			return this.TypeData != null && this.TypeData.IsType(type, checkParent);
		}

		/// <summary>
		/// Adds the item type of the class to the list.
		/// </summary>
		/// <param name="addToList">The list.</param>
		public virtual void GetItemType(List<ItemType> addToList)
		{
			if (this.TypeData != null && !addToList.Contains(this.TypeData))
			{
				addToList.Add(this.TypeData);
			}
		}

		/// <summary>
		/// Gets the class's custom content without replacing its placeholders (e.g. '<bonus>'),
		/// for callers that replace them with an equipped class's values.
		/// </summary>
		/// <param name="contentKey">The content key.</param>
		/// <returns>The custom content.</returns>
		public virtual string GetCustomContentNoReplace(string contentKey)
		{
			return base.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets the portrait of the portrait type, null if none.
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return TypePrefabViewPortrait.GetPortrait(portraitType, this.portrait);
		}

		/// <summary>
		/// True if the class has a status development (i.e. a class level).
		/// </summary>
		public virtual bool HasStatusDevelopment
		{
			get { return this.statusDevelopment.StoredAsset != null; }
		}

		/// <summary>
		/// Gets the status development of the class level, or null.
		/// </summary>
		public virtual StatusDevelopment Development
		{
			get { return this.statusDevelopment.StoredAsset != null ? this.statusDevelopment.StoredAsset.Settings : null; }
		}
	}

	/// <summary>
	/// The available equipment of a class.
	/// </summary>
	public class AvailableEquipmentSelection : BaseData
	{
		/// <summary>
		/// The selection type.
		/// </summary>
		[EditorHelp("Available Equipment", "Select which equipment is available:\n- Default/All: All equipment.\n- Custom: The defined equipment.\n- None: No equipment.", "")]
		public AvailableEquipmentSelectionType type = AvailableEquipmentSelectionType.Default;

		/// <summary>
		/// The custom available equipment.
		/// </summary>
		[EditorCondition("type", AvailableEquipmentSelectionType.Custom)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AvailableEquipment custom;

		/// <summary>
		/// Creates a new available equipment selection.
		/// </summary>
		public AvailableEquipmentSelection()
		{
		}

		/// <summary>
		/// Gets the available equipment.
		/// </summary>
		public virtual AvailableEquipment Get()
		{
			if (AvailableEquipmentSelectionType.None == this.type)
			{
				return AvailableEquipment.AllowNone;
			}
			else if (AvailableEquipmentSelectionType.Custom == this.type && this.custom != null)
			{
				return this.custom;
			}
			return AvailableEquipment.AllowAll;
		}
	}
}

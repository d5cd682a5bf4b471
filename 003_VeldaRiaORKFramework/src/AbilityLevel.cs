/*
 * Describes one level of an ability: the points that reach it, active and passive parts, upgrade
 * and buy costs, schematics for adding, removing and leveling up, content and portrait overrides,
 * variable changes and custom settings. The constructor assigns every settings object except
 * active, passive and portrait. SetData loads the fields through the base class and then adjusts
 * them when certain keys are present in the data. GetCopy uses that same load path to clone a
 * level, so every copy goes through those adjustments.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	public class AbilityLevel : BaseData
	{
		[EditorHelp("Level Points", "Points needed to reach this level", "")]
		[EditorFoldout("Level Settings", "Settings for this ability level.", "")]
		public int lvlPoints;

		public ActiveAbility active;
		public PassiveAbility passive;

		[EditorFoldout("Upgrade Settings", "Optionally allow upgrading to this level using status value and item costs. Upgrades can be used using menu screens and schematics.\nThis system is used independent of the 'Level Up Type', i.e. upgrades can be used without reaching the level points needed for this level.\nPlease note that level 1 upgrades will not be used.", "")]
		[EditorEndFoldout]
		public LevelUpgradeSettings upgradeSettings;

		[EditorFoldout("Buy Price Settings", "Set the price for buying this ability and level.", "")]
		[EditorEndFoldout]
		public BuyPriceSettings buyPrice;

		[EditorFoldout("Schematic Settings", "Optionally use schematics when adding, removing or leveling up this ability.", "")]
		[EditorHelp("Add Schematic", "Select a schematic asset that will be started when adding this ability to a combatant/group (e.g. learning it, getting it from equipment, etc.).\nThe combatant will be used as 'Starting Object', when it's a group ability, it'll use the group leader.\nThe ability is available as (local) selected data with the key 'action'.", "")]
		public AssetSource<MakinomSchematicAsset> addSchematicAsset;

		[EditorHelp("Remove Schematic", "Select a schematic asset that will be started when removing this ability from a combatant/group (e.g. when forgetting it, removing the equipment it came from, etc.).\nThe combatant will be used as 'Starting Object', when it's a group ability, it'll use the group leader.\nThe ability is available as (local) selected data with the key 'action'.", "")]
		public AssetSource<MakinomSchematicAsset> removeSchematicAsset;

		[EditorHelp("Level Up Schematic", "Select a schematic asset that will be started when this ability is leveld up (using the new level's schematic).\nThe combatant used for leveling up (usually the combatant knowing it) will be used as 'Machine Object' and 'Starting Object'.\nThe ability is available as (local) selected data with the key 'action'.", "")]
		[EditorEndFoldout]
		public AssetSource<MakinomSchematicAsset> levelUpSchematicAsset;

		[EditorFoldout("Override Content", "Optionally override the name, description or icon of the equipment.", "", initialState = false)]
		[EditorEndFoldout]
		public OverrideLanguageContent overrideContent;

		[EditorFoldout("Override Portraits", "An ability's level can override the portraits of the ability.\nIf a portrait type isn't found in the override portraits, the ability's original portraits will be used.", "")]
		[EditorHelp("Own Portraits", "This ability level overrides the ability's portrait settings.\nIf a portrait type isn't found in the override portraits, the ability's original portraits will be used.", "")]
		public bool ownPortraits;

		[EditorEndFoldout(2)]
		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[]{"Portrait", "Define the portrait that will be used.", ""})]
		[EditorCondition("ownPortraits", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public PortraitWithType[] portrait;

		[EditorFoldout("Ability Variables", "Ability variables are attached to the individual abilities of combatants or groups.\nThey can be used in schematics and formulas by using the 'Selected' variable origin if they are set as selected data.\nSchematics of this ability automatically set the ability as (local) selected data with the key 'action'.", "")]
		[EditorHelp("Use Previous Levels", "Use the variable changes of previous ability levels when creating a new ability in-game at this level.\nIf disabled, only the variable changes of this level will be used for an ability that's created at this level.", "")]
		public bool variableUsePrevious;
		[EditorEndFoldout]
		public ShortcutVariableChanges variableSettings;

		[EditorFoldout("Custom Settings", "Add custom settings and functionality by extending from the 'BaseCustomSettingsType' class.\nSee the 'DebugCustomSettingsType' class for an example implementation.\nFor abilities, the 'Use' function will receive the 'AbilityShortcut' instance of the ability as instance.")]
		[EditorEndFoldout]
		public CustomSettings customSettings;

		public AbilityLevel()
		{
			lvlPoints = 0;
			upgradeSettings = new LevelUpgradeSettings();
			buyPrice = new BuyPriceSettings();
			addSchematicAsset = new AssetSource<MakinomSchematicAsset>();
			removeSchematicAsset = new AssetSource<MakinomSchematicAsset>();
			levelUpSchematicAsset = new AssetSource<MakinomSchematicAsset>();
			overrideContent = new OverrideLanguageContent();
			ownPortraits = false;
			// Because this starts as true, a level created in-game also applies the variable
			// changes of the levels below it unless the flag is turned off.
			variableUsePrevious = true;
			variableSettings = new ShortcutVariableChanges();
			customSettings = new CustomSettings();
		}
		
		public override void SetData(DataObject data)
		{
			// This runs before the key checks below, so their adjustments come last and are what
			// stays in the fields.
			base.SetData(data);
			// When the data holds a bool named 'ownDescription', overrideContent is filled from
			// the full level data object rather than from a sub-object.
			if (data.Contains<bool>("ownDescription"))
			{
				overrideContent.SetData(data);
			}
			// Without a 'levelUpSchematicAsset' entry, the level-up schematic is loaded from the
			// 'addSchematicAsset' entry, so such a level starts the same schematic on level up as
			// on adding.
			if (!data.Contains<DataObject>("levelUpSchematicAsset"))
			{
				levelUpSchematicAsset.SetData(data.GetFile("addSchematicAsset"));
			}

			// A 'buyPriceValue' sub-object makes buyPrice convert the full data itself through
			// UpgradeOldData.
			if (data.Contains<DataObject>("buyPriceValue"))
			{
				buyPrice.UpgradeOldData(data);
			}
		}

		/// <summary>
		/// Clones the level by writing it out with GetData and reading that into a new level with
		/// SetData. The copy therefore passes through the same key checks as loaded data and holds
		/// only what that data carries.
		/// </summary>
		public AbilityLevel GetCopy()
		{
			AbilityLevel level = new AbilityLevel();
			level.SetData(this.GetData());
			return level;
		}
	}
}

/*
 * Gathers the project-wide combatant defaults (bonuses, start inventory, classes and class slots,
 * class level up bonuses, steal content, animation, movement, ground finding, grid size and
 * faction schematics) as editor-annotated fields on top of the combatant asset list its base class
 * holds. The editor attributes group these fields into foldouts and editable arrays, and hide the
 * grid cell area unless its toggle is on. The constructor loads the project and then builds the
 * GUID lookup, and GetByCombatantType filters the held assets by combatant type.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for combatants, with the general combatant settings every combatant uses
	/// unless it replaces or overrides them.
	/// </summary>
	public class CombatantsSettings : GenericAssetListSettings<CombatantAsset, CombatantSetting>
	{
		[EditorFoldout("Default Bonuses", "The bonuses of all combatants.", "")]
		[EditorEndFoldout]
		public BonusSettings bonus = new BonusSettings();

		[EditorFoldout("Default Start Inventory", "The start inventory of all combatants.", "")]
		[EditorEndFoldout]
		public CombatantStartInventory startInventory = new CombatantStartInventory();

		/// <summary>
		/// The Default Classes foldout opens here and is closed by the attribute on
		/// initialClassSlot, so both class arrays share one group. Like the other arrays, it starts
		/// empty, not null.
		/// </summary>
		[EditorArray("Add Class", "Adds a class all combatants get.", "", "Remove", "Removes this class.", "")]
		[EditorFoldout("Default Classes", "The classes and class slots all combatants get.", "")]
		public AddClass[] addClass = new AddClass[0];

		[EditorArray("Add Class Slot", "Adds a class slot all combatants get.", "", "Remove", "Removes this class slot.", "")]
		[EditorEndFoldout]
		public InitialClassSlot[] initialClassSlot = new InitialClassSlot[0];

		[EditorFoldout("Class Level Up", "The default bonuses of class level ups.", "")]
		[EditorEndFoldout]
		public LevelUpBonus classLevelUp = new LevelUpBonus();

		/// <summary>
		/// This field both opens and closes its foldout, so the steal content array is the only
		/// thing in that group.
		/// </summary>
		[EditorArray("Add Steal Content", "Adds steal content for a level range.", "", "Remove", "Removes this steal content.", "")]
		[EditorFoldout("Default Steal Content", "What can be stolen from combatants.", "")]
		[EditorEndFoldout]
		public StealContent[] stealContent = new StealContent[0];

		[EditorFoldout("Animation System", "The default animation system of combatants.", "")]
		[EditorEndFoldout]
		public CombatantAnimationSystem animationSystem = new CombatantAnimationSystem();

		[EditorFoldout("Animations", "The default animations of combatants.", "")]
		[EditorEndFoldout]
		public AnimationsFieldBattle animations = new AnimationsFieldBattle();

		[EditorFoldout("Movement Component", "The default movement component of combatants.", "")]
		[EditorEndFoldout]
		public MovementComponentSetting movementComponent = new MovementComponentSetting();

		[EditorFoldout("Move Speed", "The default move speed of combatants.", "")]
		[EditorEndFoldout]
		public CombatantMoveSpeedSettings moveSpeed = new CombatantMoveSpeedSettings();

		[EditorFoldout("Move AI", "The default move AI of combatants.", "")]
		[EditorEndFoldout]
		public CombatantMoveAISettings moveAI = new CombatantMoveAISettings();

		[EditorFoldout("Find Ground", "How combatants are placed on the ground.", "")]
		[EditorEndFoldout]
		public FindGroundSettings findGround = new FindGroundSettings();

		/// <summary>
		/// When false, the editor hides gridCellSize below, because its EditorCondition asks for
		/// this flag to be true.
		/// </summary>
		[EditorHelp("Use Grid Cell Size", "Combatants occupy more than one grid cell.", "")]
		public bool useGridCellSize = false;

		[EditorCondition("useGridCellSize", true)]
		[EditorEndCondition]
		public GridCellAreaSettings gridCellSize = new GridCellAreaSettings();

		[EditorHelp("Auto Clear Dead Links", "Combatant links to a combatant are cleared when it dies.", "")]
		public bool combatantLinksAutoClearDead = false;

		// schematics
		[EditorFoldout("Init Schematics", "Schematics used when a combatant is created.", "")]
		[EditorEndFoldout]
		public FactionSchematicSetting initSchematics = new FactionSchematicSetting();

		[EditorFoldout("Spawn Schematics", "Schematics used when a combatant is spawned.", "")]
		[EditorEndFoldout]
		public FactionSchematicSetting spawnSchematics = new FactionSchematicSetting();

		[EditorFoldout("Battle Start Schematics", "Schematics used when a battle starts.", "")]
		[EditorEndFoldout]
		public FactionSchematicSetting battleStartSchematics = new FactionSchematicSetting();

		[EditorFoldout("Battle End Schematics", "Schematics used when a battle ends.", "")]
		[EditorEndFoldout]
		public FactionSchematicSetting battleEndSchematics = new FactionSchematicSetting();

		[EditorFoldout("Turn Start Schematics", "Schematics used when a combatant's turn starts.", "")]
		[EditorEndFoldout]
		public FactionSchematicSetting turnStartSchematics = new FactionSchematicSetting();

		[EditorFoldout("Turn End Schematics", "Schematics used when a combatant's turn ends.", "")]
		[EditorEndFoldout]
		public FactionSchematicSetting turnEndSchematics = new FactionSchematicSetting();

		[EditorFoldout("Status Reset Schematics", "Schematics used when a combatant's status is reset.", "")]
		[EditorEndFoldout]
		public FactionSchematicSetting statusResetSchematics = new FactionSchematicSetting();

		/// <summary>
		/// These are called by key rather than tied to a fixed event like the settings above.
		/// </summary>
		[EditorArray("Add Custom Schematic", "Adds a custom schematic called by its key.", "",
			"Remove", "Removes this custom schematic.", "")]
		public KeyFactionSchematicSetting[] customSchematics = new KeyFactionSchematicSetting[0];

		/// <summary>
		/// A fixed name, not taken from the project passed to the constructor.
		/// </summary>
		public override string Filename
		{
			get { return "Combatants"; }
		}

		public CombatantsSettings(MakinomProjectAsset project)
		{
			// LoadProject runs first, so CreateGUIDLookup is called on the assets as they stand
			// after loading.
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}

		/// <summary>
		/// Gets the combatants of a combatant type.
		/// </summary>
		/// <returns>The combatants.</returns>
		/// <param name="type">The combatant type.</param>
		/// <param name="useSubTypes">If set to <c>true</c> combatants of sub-types are included.</param>
		public List<CombatantSetting> GetByCombatantType(CombatantType type, bool useSubTypes)
		{
			// A new list is built on every call; when no asset matches, the caller gets an empty
			// list rather than null.
			List<CombatantSetting> list = new List<CombatantSetting>();
			for (int i = 0; i < this.assets.Count; i++)
			{
				// useSubTypes goes straight to IsType. For example, with three assets where only
				// the second and third match, the result holds those two settings in asset order.
				if (this.assets[i].Settings.IsType(type, useSubTypes))
				{
					list.Add(this.assets[i].Settings);
				}
			}
			return list;
		}
	}
}

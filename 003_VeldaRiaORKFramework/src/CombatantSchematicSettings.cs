/*
 * Stores per-combatant overrides for seven kinds of schematics (init, spawn, battle start, battle
 * end, turn start, turn end and status reset), plus keyed custom schematics and status value
 * change schematics. Each override is a bool flag paired with a FactionSchematicSetting. The
 * matching read-only property returns the combatant's own setting when the flag is set, and
 * otherwise the global default held in ORK.Combatants. GetCustomSchematic looks up a keyed
 * schematic in the combatant's own list first, then in the global list unless that fallback is
 * switched off. The status value change fields are only stored here; nothing in this class reads
 * them.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant schematic settings.
	/// </summary>
	public class CombatantSchematicSettings : BaseData
	{
		/// <summary>
		/// When true, InitSchematics returns the initSchematics field below instead of
		/// ORK.Combatants.initSchematics.
		/// </summary>
		[EditorHelp("Own Init Schematics", "This combatant overrides the default init schematics defined in the general settings." +
			"\nDefine the schematics that will be performed when first initializing a combatant." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'." +
			"\nThe schematics are separated into player group, ally group and enemy group combatants.", "")]
		[EditorFoldout("Init Schematics", "This combatant can optionally override the default init schematics defined in the general settings." +
			"\nInit schematics will be performed when first initializing a combatant." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public bool ownInitSchematics = false;
		/// <summary>
		/// Read only through InitSchematics while ownInitSchematics is true; otherwise its content
		/// has no effect.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("ownInitSchematics", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FactionSchematicSetting initSchematics;

		/// <summary>
		/// When true, SpawnSchematics returns the spawnSchematics field instead of the global spawn
		/// schematics.
		/// </summary>
		[EditorHelp("Own Spawn Schematics", "This combatant overrides the default spawn schematics defined in the general settings." +
			"\nDefine the schematics that will be performed when spawning a combatant." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'." +
			"\nThe schematics are separated into player group, ally group and enemy group combatants.", "")]
		[EditorFoldout("Spawn Schematics", "This combatant can optionally override the default spawn schematics defined in the general settings." +
			"\nSpawn schematics will be performed when spawning a combatant.." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public bool ownSpawnSchematics = false;
		/// <summary>
		/// Used only while ownSpawnSchematics is true.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("ownSpawnSchematics", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FactionSchematicSetting spawnSchematics;

		/// <summary>
		/// When true, BattleStartSchematics returns the battleStartSchematics field instead of the
		/// global battle start schematics.
		/// </summary>
		[EditorHelp("Own Battle Start Schematics", "This combatant overrides the default battle start schematics defined in the general settings." +
			"\nDefine the schematics that will be performed at the start of a combatant's battle (either at the start of a battle or when joining a running battle)." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'." +
			"\nThe schematics are separated into player group, ally group and enemy group combatants.", "")]
		[EditorFoldout("Battle Start Schematics", "This combatant can optionally override the default battle start schematics defined in the general settings." +
			"\nBattle start schematics will be performed at the start of a combatant's battle (either at the start of a battle or when joining a running battle)." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public bool ownBattleStartSchematics = false;
		/// <summary>
		/// Used only while ownBattleStartSchematics is true.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("ownBattleStartSchematics", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FactionSchematicSetting battleStartSchematics;

		/// <summary>
		/// When true, BattleEndSchematics returns the battleEndSchematics field instead of the
		/// global battle end schematics.
		/// </summary>
		[EditorHelp("Own Battle End Schematics", "This combatant overrides the default battle end schematics defined in the general settings." +
			"\nDefine the schematics that will be performed at the end of a combatant's battle (either at the end of a battle of when leaving a running battle)." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'." +
			"\nThe schematics are separated into player group, ally group and enemy group combatants.", "")]
		[EditorFoldout("Battle End Schematics", "This combatant can optionally override the default battle end schematics defined in the general settings." +
			"\nBattle end schematics will be performed at the end of a combatant's battle (either at the end of a battle of when leaving a running battle)." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public bool ownBattleEndSchematics = false;
		/// <summary>
		/// Used only while ownBattleEndSchematics is true.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("ownBattleEndSchematics", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FactionSchematicSetting battleEndSchematics;

		/// <summary>
		/// When true, TurnStartSchematics returns the turnStartSchematics field instead of the
		/// global turn start schematics.
		/// </summary>
		[EditorHelp("Own Turn Start Schematics", "This combatant overrides the default turn start schematics defined in the general settings." +
			"\nDefine the schematics that will be performed at the start of a combatant's turn (after the grid cell schematics)." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'." +
			"\nThe schematics are separated into player group, ally group and enemy group combatants.", "")]
		[EditorFoldout("Turn Start Schematics", "This combatant can optionally override the default turn start schematics defined in the general settings." +
			"\nTurn start schematics will be performed at the start of a combatant's turn (after the grid cell schematics)." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public bool ownTurnStartSchematics = false;
		/// <summary>
		/// Used only while ownTurnStartSchematics is true.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("ownTurnStartSchematics", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FactionSchematicSetting turnStartSchematics;

		/// <summary>
		/// When true, TurnEndSchematics returns the turnEndSchematics field instead of the global
		/// turn end schematics.
		/// </summary>
		[EditorHelp("Own Turn End Schematics", "This combatant overrides the default turn end schematics defined in the general settings." +
			"\nDefine the schematics that will be performed at the end of a combatant's turn (before the grid cell schematics)." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'." +
			"\nThe schematics are separated into player group, ally group and enemy group combatants.", "")]
		[EditorFoldout("Turn End Schematics", "This combatant can optionally override the default turn end schematics defined in the general settings." +
			"\nTurn end schematics will be performed at the end of a combatant's turn (before the grid cell schematics)." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public bool ownTurnEndSchematics = false;
		/// <summary>
		/// Used only while ownTurnEndSchematics is true.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("ownTurnEndSchematics", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FactionSchematicSetting turnEndSchematics;

		/// <summary>
		/// When true, StatusResetSchematics returns the statusResetSchematics field instead of the
		/// global status reset schematics.
		/// </summary>
		[EditorHelp("Own Status Reset Schematics", "This combatant overrides the default status reset schematics defined in the general settings." +
			"\nDefine the schematics that will be performed after a combatant's status was recalculated." +
			"\nStatus recalculation happens e.g. when equipment or status effects of a combatant change, 'Normal' type status values are changed, etc." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'.\nThe schematics are separated into player group, ally group and enemy group combatants.", "")]
		[EditorFoldout("Status Reset Schematics", "This combatant can optionally override the default status reset schematics defined in the general settings." +
			"\nStatus reset schematics will be performed after a combatant's status was recalculated." +
			"\nStatus recalculation happens e.g. when equipment or status effects of a combatant change, 'Normal' type status values are changed, etc." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public bool ownStatusResetSchematics = false;
		/// <summary>
		/// Used only while ownStatusResetSchematics is true.
		/// </summary>
		[EditorEndFoldout()]
		[EditorCondition("ownStatusResetSchematics", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public FactionSchematicSetting statusResetSchematics;

		/// <summary>
		/// When true, GetCustomSchematic never falls back to ORK.Combatants.customSchematics, so a
		/// key missing from this combatant's list yields null.
		/// </summary>
		[EditorHelp("Replace Custom Schematics", "This combatant doesn't use the 'Custom Schematics' defined in the general settings and only uses the schematics defined here." +
			"\nOtherwise, this combatant will only replace the schematics that are defined here (based on the 'Call Key' setting).", "")]
		[EditorFoldout("Custom Schematics", "This combatant can optionally override or completely replace the 'Custom Schematics' defined in the general settings." +
			"\nCustom schematics can be used in other schematics using a 'Custom Combatant Schematic' node." +
			"\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public bool replaceCustomSchematics = false;
		/// <summary>
		/// Searched in array order by callKey, and the first match wins, so a later entry with a
		/// duplicate key is never returned. A key defined here shadows the same key in the global
		/// list, whatever the replace flag says.
		/// </summary>
		[EditorEndFoldout()]
		[EditorArray("Add Custom Schematics", "Adds custom schematics.", "",
			"Remove", "Removes the custom schematics.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Custom Schematics", "Define the schematics that will be performed when using a 'Custom Combatant Schematic' node with a matching key." +
				"\nThe combatant will be used as 'Machine Object' and 'Starting Object'." +
				"\nThe schematics are separated into player group, ally group and enemy group combatants." +
				"\nEach combatant can individually override these default schematics.", "" })]
		public KeyFactionSchematicSetting[] customSchematics = new KeyFactionSchematicSetting[0];

		/// <summary>
		/// Stored with the combatant's settings; nothing in this class reads it.
		/// </summary>
		[EditorHelp("Replace SV Schematics", "This combatant doesn't use the 'Change Schematics' defined by the status values and only uses the schematics defined here.", "")]
		[EditorFoldout("Status Value Change Schematics", "Status values can use schematics when receiving value changes." +
			"\nThis can be either used in addition to the status value's schematics or replace them." +
			"\nThe combatant who caused the change (if available) will be used as 'Machine Object', the combatant who's status value was changed will be used as 'Starting Object'." +
			"\nThe change value is available as a local int/float variable via the variable key 'change', the old value as 'oldValue' and the new value as 'newValue'.", "")]
		public bool replaceSVChangeSchematics = false;
		/// <summary>
		/// Starts as an empty array; nothing in this class reads it.
		/// </summary>
		[EditorEndFoldout()]
		[EditorArray("Add Schematic", "Adds a status value change schematic.", "",
			"Remove", "Removes the schematic.", "", isCopy = true, isMove = true, removeCheckField = "status", foldout = true,
			foldoutText = new string[] { "Schematic", "Define the schematic and when it will be used.", "" })]
		public CombatantStatusValueChangeSchematic[] svChangeSchematic = new CombatantStatusValueChangeSchematic[0];

		/// <summary>
		/// The flag alone picks the source, so while ownInitSchematics is set the own field is
		/// returned as it is, and the global default is never consulted.
		/// </summary>
		public FactionSchematicSetting InitSchematics
		{
			get
			{
				return (this.ownInitSchematics ? this.initSchematics : ORK.Combatants.initSchematics);
			}
		}

		/// <summary>
		/// Same choice as InitSchematics, driven by ownSpawnSchematics.
		/// </summary>
		public FactionSchematicSetting SpawnSchematics
		{
			get
			{
				return (this.ownSpawnSchematics ? this.spawnSchematics : ORK.Combatants.spawnSchematics);
			}
		}

		/// <summary>
		/// Same choice, driven by ownBattleStartSchematics.
		/// </summary>
		public FactionSchematicSetting BattleStartSchematics
		{
			get
			{
				return (this.ownBattleStartSchematics ? this.battleStartSchematics : ORK.Combatants.battleStartSchematics);
			}
		}

		/// <summary>
		/// Same choice, driven by ownBattleEndSchematics.
		/// </summary>
		public FactionSchematicSetting BattleEndSchematics
		{
			get
			{
				return (this.ownBattleEndSchematics ? this.battleEndSchematics : ORK.Combatants.battleEndSchematics);
			}
		}

		/// <summary>
		/// Same choice, driven by ownTurnStartSchematics.
		/// </summary>
		public FactionSchematicSetting TurnStartSchematics
		{
			get
			{
				return (this.ownTurnStartSchematics ? this.turnStartSchematics : ORK.Combatants.turnStartSchematics);
			}
		}

		/// <summary>
		/// Same choice, driven by ownTurnEndSchematics.
		/// </summary>
		public FactionSchematicSetting TurnEndSchematics
		{
			get
			{
				return (this.ownTurnEndSchematics ? this.turnEndSchematics : ORK.Combatants.turnEndSchematics);
			}
		}

		/// <summary>
		/// Same choice, driven by ownStatusResetSchematics.
		/// </summary>
		public FactionSchematicSetting StatusResetSchematics
		{
			get
			{
				return (this.ownStatusResetSchematics ? this.statusResetSchematics : ORK.Combatants.statusResetSchematics);
			}
		}

		/// <summary>
		/// Keys are compared with string ==, which is an ordinal, case-sensitive match. For
		/// example, with own keys "a" and "b" and global keys "b" and "c": "b" returns the own
		/// entry, "c" returns the global entry only while replaceCustomSchematics is false, and "d"
		/// returns null.
		/// </summary>
		public KeyFactionSchematicSetting GetCustomSchematic(string callKey)
		{
			for (int i = 0; i < this.customSchematics.Length; i++)
			{
				if (this.customSchematics[i].callKey == callKey)
				{
					return this.customSchematics[i];
				}
			}
			// The global list is reached only after the own list had no match, and only in the
			// non-replacing mode.
			if (!this.replaceCustomSchematics)
			{
				for (int i = 0; i < ORK.Combatants.customSchematics.Length; i++)
				{
					if (ORK.Combatants.customSchematics[i].callKey == callKey)
					{
						return ORK.Combatants.customSchematics[i];
					}
				}
			}
			// Callers must handle null when neither list holds the key.
			return null;
		}
	}
}

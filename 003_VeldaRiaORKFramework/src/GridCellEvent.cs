/*
 * Picks out the combatants whose group flags allow the event, then uses an ability on each,
 * changes a status effect on each, or plays one schematic with all of them. The caller's finished
 * callback is handed to the schematic when one is played. Otherwise it is called directly once the
 * work is done, even when no combatant passes the filter.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A grid cell event: uses an ability, changes a status effect or plays a schematic on the
	/// combatants moving onto or over a cell.
	/// </summary>
	public class GridCellEvent : BaseData
	{
		[EditorHelp("Event Type", "Select what the event does:\n" +
			"- Ability: Uses an ability on the combatants.\n" +
			"- Status Effect: Changes a status effect of the combatants.\n" +
			"- Schematic: Plays a schematic.", "")]
		public GridCellEventType type = GridCellEventType.Ability;

		[EditorHelp("Start Type", "Select when the event starts automatically:\n" +
			"- None: Only started by schematics.\n" +
			"- Any: On any entering.\n" +
			"- Move To: Entering the cell by movement.\n" +
			"- Move Over: Moving over the cell.\n" +
			"- Start Turn: Starting the turn in the cell.\n" +
			"- End Turn: Ending the turn in the cell.\n" +
			"- Move From: Leaving the cell.", "")]
		public GridCellEventStartType startType = GridCellEventStartType.Any;

		[EditorHelp("Player", "The player's combatants start the event.", "")]
		[EditorSeparator]
		public bool player = true;

		[EditorHelp("Ally", "Allies of the player start the event.", "")]
		public bool ally = true;

		[EditorHelp("Enemy", "Enemies of the player start the event.", "")]
		public bool enemy = true;

		[EditorCondition("type", GridCellEventType.Ability)]
		public AbilitySelection ability = new AbilitySelection();

		[EditorHelp("Animate Ability", "The ability is used as an action with its battle animations.", "")]
		public bool animateAbility = false;

		[EditorHelp("Faction", "The faction of the combatant created to use the ability.", "")]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();

		/// <summary>
		/// The combatant created to use the ability.
		/// </summary>
		[EditorEndCondition]
		public CombatantInit combatantSetting = new CombatantInit();

		[EditorCondition("type", GridCellEventType.StatusEffect)]
		[EditorEndCondition]
		public StatusEffectChange statusEffect = new StatusEffectChange();

		[EditorHelp("Schematic", "The schematic played.", "")]
		[EditorCondition("type", GridCellEventType.Schematic)]
		[EditorEndCondition]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Creates a new cell event.
		/// </summary>
		public GridCellEvent()
		{
		}

		/// <summary>
		/// Checks if a combatant starts the event.
		/// </summary>
		/// <param name="target">The combatant.</param>
		/// <returns><c>true</c> if it starts the event.</returns>
		public virtual bool CheckCombatant(Combatant target)
		{
			// The player-controlled check comes first, so a player-controlled combatant is decided
			// by the player flag alone, whatever its relation to the leader of the active group.
			if (target.IsPlayerControlled())
			{
				return this.player;
			}
			else if (target.IsEnemy(ORK.Game.ActiveGroup.Leader))
			{
				return this.enemy;
			}
			// Any combatant that is neither player-controlled nor an enemy of the active group's
			// leader falls through to the ally flag.
			return this.ally;
		}

		/// <summary>
		/// Starts the event on the combatants that start it.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="targets">The combatants.</param>
		/// <param name="finishedCallback">Called when the event finished.</param>
		public virtual void StartEvent(BattleGridCellComponent cell, List<Combatant> targets, Notify finishedCallback)
		{
			// The filter builds a new list and leaves the caller's list as it is; null entries are
			// skipped.
			List<Combatant> list = new List<Combatant>();
			for (int i = 0; i < targets.Count; i++)
			{
				if (targets[i] != null && this.CheckCombatant(targets[i]))
				{
					list.Add(targets[i]);
				}
			}
			if (list.Count > 0)
			{
				if (GridCellEventType.Ability == this.type)
				{
					for (int i = 0; i < list.Count; i++)
					{
						// A new shortcut is created for each combatant inside the loop. If the
						// selection yields no shortcut or no active level, that combatant is
						// skipped without any error.
						AbilityShortcut shortcut = this.ability.CreateShortcut(AbilityState.None);
						ActiveAbility active = shortcut != null ? shortcut.GetActiveLevel() : null;
						if (active != null)
						{
							// The same combatant is passed both alone and as the only entry of the
							// target list, so the ability acts on the combatant in the cell.
							active.UseAccess(shortcut, list[i], new List<Combatant>() { list[i] }, null,
								false, false, false, 1, 1, null, null, null, null, null);
						}
					}
				}
				else if (GridCellEventType.StatusEffect == this.type)
				{
					for (int i = 0; i < list.Count; i++)
					{
						// The combatant is passed in both of the first two positions, so each
						// filtered combatant changes its own status effect.
						this.statusEffect.ChangeEffect(list[i], list[i], false, null, null, null);
					}
				}
				else if (GridCellEventType.Schematic == this.type && this.schematicAsset.StoredAsset != null)
				{
					Schematic schematic = new Schematic(this.schematicAsset.StoredAsset);
					// The callback is registered before the schematic plays, so the schematic can
					// call it when it ends.
					schematic.Notify(finishedCallback);
					schematic.PlaySchematic(this, null, cell.gameObject, list,
						false, MachineUpdateType.Update, Maki.Control.InputID);
					// Returning here keeps the callback from also being called directly below, so
					// it runs once.
					return;
				}
			}
			// Reached by the ability and status effect types, by an empty filtered list, and by
			// the schematic type when no asset is stored.
			if (finishedCallback != null)
			{
				finishedCallback();
			}
		}
	}
}

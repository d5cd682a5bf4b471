/*
 * A grid cell event that takes its settings from another event and removes itself from its cell
 * after a number of turns or an amount of battle time. AddedTo binds it to a cell and subscribes
 * to the battle tick or turn change, depending on the removal type. TimeCheck and TurnCheck count
 * removeAfter down and ask the cell to remove the event by its key once the count reaches zero.
 * Clear unsubscribes again, and RemovedFrom can play a schematic. StartEvent filters targets by
 * side and applies an ability, a status effect or a schematic.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Components;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Temporary grid cell event.
	/// </summary>
	public class TemporaryGridCellEvent : GridCellEvent
	{
		#region member

		/// <summary>
		/// With None, AddedTo makes no subscription, so the event is never counted down.
		/// </summary>
		public enum EndAfter
		{
			None,
			Turn,
			Time
		}

		// Member

		private BattleGridCellComponent cell;
		private string eventKey = "";
		private EndAfter removeType = EndAfter.None;
		/// <summary>
		/// Holds the remaining seconds for Time or the remaining turns for Turn, and is decreased
		/// in place.
		/// </summary>
		private float removeAfter = -1;
		private Combatant user;
		private MakinomSchematicAsset removeSchematicAsset;

		#endregion

		public TemporaryGridCellEvent (string eventKey,
			GridCellEvent cellEvent,
			EndAfter removeType,
			float removeAfter,
			MakinomSchematicAsset removeSchematicAsset
		)
		{
			// Copies the given event's data, so type, player, enemy and ally flags and the ability
			// or effect all come from cellEvent.
			this.SetData (cellEvent.GetData ());
			this.eventKey = eventKey;
			this.removeType = removeType;
			this.removeAfter = removeAfter;
			this.removeSchematicAsset = removeSchematicAsset;
		}

		public string EventKey
		{
			get
			{
				return this.eventKey;
			}
		}

		public Combatant User
		{
			get
			{
				return this.user;
			}
			set
			{
				this.user = value;
			}
		}

		/// <summary>
		/// Must run before any tick or turn change, since TimeCheck and TurnCheck use the stored
		/// cell.
		/// </summary>
		public void AddedTo (BattleGridCellComponent cell)
		{
			this.cell = cell;

			if (EndAfter.Time == this.removeType)
			{
				// Clear removes these same handlers, and only for the same removeType.
				ORK.Battle.BattleTick += this.TimeCheck;
			}
			else if (EndAfter.Turn == this.removeType)
			{
				ORK.Battle.TurnChanged += this.TurnCheck;
			}
		}

		public void RemovedFrom (BattleGridCellComponent cell)
		{
			if (this.removeSchematicAsset != null)
			{
				Schematic schematic = new Schematic (this.removeSchematicAsset);
				schematic.PlaySchematic (this, null, cell.gameObject, cell.gameObject,
					false, MachineUpdateType.Update, Maki.Control.InputID);
			}
		}

		public void Clear ()
		{
			if (EndAfter.Time == this.removeType)
			{
				ORK.Battle.BattleTick -= this.TimeCheck;
			}
			else if (EndAfter.Turn == this.removeType)
			{
				ORK.Battle.TurnChanged -= this.TurnCheck;
			}
		}

		/// <summary>
		/// t is the elapsed time, so with removeAfter 3 and ticks of 1.5, the second tick brings it
		/// to 0 and removes the event.
		/// </summary>
		public void TimeCheck (float t)
		{
			if (EndAfter.Time == this.removeType)
			{
				this.removeAfter -= t;
				if (this.removeAfter <= 0)
				{
					cell.RemoveTemporaryCellEvent (this.eventKey);
				}
			}
		}

		public void TurnCheck ()
		{
			if (EndAfter.Turn == this.removeType)
			{
				// With removeAfter 2, the first turn change leaves 1 and the second leaves 0,
				// which removes the event.
				this.removeAfter--;
				if (this.removeAfter <= 0)
				{
					cell.RemoveTemporaryCellEvent (this.eventKey);
				}
			}
		}

		public override bool CheckCombatant (Combatant target)
		{
			if (target.IsPlayerControlled ())
			{
				return this.player;
			}
			else if (target.IsEnemy (this.user != null ? this.user : ORK.Game.ActiveGroup.Leader))
			{
				return this.enemy;
			}
			else
			{
				return this.ally;
			}
		}

		public override void StartEvent (
			BattleGridCellComponent cell,
			List<Combatant> targets,
			Notify finishedCallback
		)
		{
			bool started = false;

			List<Combatant> validTargets = new List<Combatant> ();
			for (int i = 0; i < targets.Count; i++)
			{
				if (CheckCombatant (targets[i]))
				{
					validTargets.Add (targets[i]);
				}
			}
			if (validTargets.Count > 0)
			{
				if (this.type == GridCellEventType.Ability)
				{
					// Without a user, a combatant is created at the cell's position in a new group
					// of the configured faction.
					Combatant combatant = this.user != null
						? this.user : this.combatantSetting.Create (
							new Group (
								FactionSetting.Get (this.faction)
							),
							true,
							cell.transform.position
							);
					if (combatant != null)
					{
						this.ability.Learn (combatant, false, false, false);

						// The combatant is tied to the cell's game object and put into battle
						// before the ability is looked up.
						combatant.Object.SetGameObjectSimple (cell.gameObject);
						combatant.Battle.StartBattle ();

						AbilityShortcut shortcut = this.ability.GetAbilityAtUseLevel (combatant);
						if (shortcut != null)
						{
							ActiveAbility active = shortcut.GetActiveLevel ();
							if (active != null && active.TargetSelection.CanTargetAny (combatant, validTargets))
							{
								if (this.animateAbility)
								{
									// Use ability
									started = true;

									// On the animated path, finishedCallback runs when the action
									// finishes, and started keeps it from running a second time at
									// the end.
									AbilityAction action = new AbilityAction (combatant, shortcut);
									// A no-target ability that selects grid cells aims at the
									// cell's position and object, with all valid targets.
									if (shortcut.IsNoneTarget () &&
										active.TargetSelection.noneSelectGridCell)
									{
										action.rayTargetSet = true;
										action.rayPoint = cell.transform.position;
										action.rayObject = cell.gameObject;
										action.target = validTargets;
									}
									else
									{
										active.TargetSelection.SetTargets (action, combatant, validTargets);
									}
									action.finishedCallback = delegate (BaseAction finishedAction)
									{
										if (finishedCallback != null)
										{
											// Callback
											finishedCallback ();
										}
									};
									action.PerformAction ();
								}
								else if (active != null)
								{
									// Use ability
									active.TargetSelection.CheckTargets (
										combatant,
										ref validTargets,
										shortcut
									);

									// The ability is used at once, started stays false, and the
									// callback runs at the end.
									active.UseAccess (
										shortcut,
										combatant,
										validTargets,
										null,
										false,
										false,
										true,
										1,
										1,
										null,
										null,
										SelectedDataHelper.CreateSelectedData (
											SelectedDataHelper.Action,
											shortcut
										),
										null,
										null
									);
								}
							}
						}
					}
				}
				else if (GridCellEventType.StatusEffect == this.type)
				{
					// Change status effect

					for (int i = 0; i < validTargets.Count; i++)
					{
						if (validTargets[i] != null)
						{
							// Without a user, each target applies the effect to itself.
							this.statusEffect.ChangeEffect (
								this.user != null ? this.user : validTargets[i],
								validTargets[i],
								false,
								null,
								null,
								null
							);
						}
					}
				}
				else if (GridCellEventType.Schematic == this.type)
				{
					// Schematic

					var asset = this.schematicAsset.StoredAsset;
					if (asset != null)
					{
						started = true;

						var schematic = new Schematic (asset);
						// The schematic reports its end to finishedCallback.
						schematic.Notify (finishedCallback);
						schematic.PlaySchematic (this, null, cell.gameObject, validTargets,
							false, MachineUpdateType.Update, Maki.Control.InputID);
					}
				}
			}
			// Also covers the case where no target passes CheckCombatant.
			if (!started && finishedCallback != null)
			{
				// Callback
				finishedCallback ();
			}
		}
	}
}

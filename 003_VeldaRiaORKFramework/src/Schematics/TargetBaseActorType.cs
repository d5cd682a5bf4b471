/*
 * Resolves battle-spot game objects either for the targets of the schematic's battle action or,
 * when there is no action or target list, for the combatants found from the machine object. With
 * isCenter, ORK.Battle.GetGroupBaseCenter supplies one object for the whole set. Otherwise each
 * combatant's BattleSpot is passed through childObject.GetChild. GetFirst returns a single object
 * and Get returns a pooled list. GetAllAsObjects returns the same contents as Get, followed by the
 * runtime actor's game objects and objects.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics
{
	/// <summary>
	/// An actor that returns the battle spot of a target of the battle action prefix.
	/// </summary>
	[EditorSettingInfo("Target Base", "The actor is the battle spot(s) of the battle action's target(s).\n" +
		"Only available in schematics used to animate battle actions.\nWhen used in other schematics, " +
		"only available when the 'Starting Object' is a combatant.")]
	public class TargetBaseActorType : BaseActorType
	{
		/// <summary>
		/// Is Center.
		/// </summary>
		[EditorHelp("Is Center", "Use the center of all target battle spots instead the individual target battle spots.")]
		public bool isCenter = false;

		/// <summary>
		/// Gets the editor name.
		/// </summary>
		/// <value>The editor name.</value>
		public override string EditorName
		{
			// No space is inserted, so the center variant reads "Target Base(center)".
			get
			{
				return "Target Base" + (this.isCenter ? "(center)" : "");
			}
		}

		/// <summary>
		/// Get the Gameobject for the actor.
		/// </summary>
		/// <returns>The call.</returns>
		/// <param name="runtimeActor">Runtime actor.</param>
		/// <param name="schematic">Schematic.</param>
		public override GameObject GetFirst(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			// The battle-action path is taken only when both the action and its target list exist;
			// otherwise the combatants come from the machine object.
			var battleAction = schematic.GetBattleAction();
			if (battleAction != null && battleAction.target != null)
			{
				if (this.isCenter)
				{
					// One object stands for all targets together.
					return ORK.Battle.GetGroupBaseCenter(battleAction.target);
				}
				else
				{
					// Takes the battle spot of the first target that has one; when none has one,
					// go stays null and is still passed to GetChild.
					GameObject go = null;
					for (int i = 0; i < battleAction.target.Count; i++)
					{
						if (battleAction.target[i] != null && battleAction.target[i].Object.BattleSpot != null)
						{
							go = battleAction.target[i].Object.BattleSpot;
							break;
						}
					}
					go = childObject.GetChild(go);
					return go;
				}
			}
			else
			{
				// The fallback needs at least one combatant for a center; with none, null is
				// returned.
				if (this.isCenter)
				{
					var combatants = new List<Combatant>();
					ObjectSelectionExtensions.CombatantsFromActor(ref combatants, schematic.MachineObject, schematic);
					if (combatants.Count > 0)
					{
						return ORK.Battle.GetGroupBaseCenter(combatants);
					}
				}
				else
				{
					// The non-center fallback uses the single combatant from CombatantFromActor,
					// not the full combatant list.
					var combatant = schematic.MachineObject.CombatantFromActor(schematic);
					if (combatant != null && combatant.Object.BattleSpot != null)
					{
						return childObject.GetChild(combatant.Object.BattleSpot);
					}
				}
				// Reached when no combatant or battle spot was found.
				return null;
			}
		}

		/// <summary>
		/// Get the Gameobject for the actor.
		/// </summary>
		/// <returns>The call.</returns>
		/// <param name="runtimeActor">Runtime actor.</param>
		/// <param name="schematic">Schematic.</param>
		public override List<GameObject> Get(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			// The list comes from the pool and goes to the caller, empty when nothing resolves.
			var objects = Maki.Pooling.GameObjectLists.Get();
			var battleAction = schematic.GetBattleAction();
			if (battleAction != null && battleAction.target != null)
			{
				if (this.isCenter)
				{
					objects.Add(ORK.Battle.GetGroupBaseCenter(battleAction.target));
				}
				else
				{
					// Each target with a battle spot adds one child object; targets without one
					// are skipped, so the list can be shorter than the target list.
					foreach (var target in battleAction.target)
					{
						if (target != null && target.Object.BattleSpot != null)
						{
							objects.Add(childObject.GetChild(target.Object.BattleSpot));
						}
					}
				}
			}
			else
			{
				// Unlike GetFirst, the non-center fallback adds a battle spot for every combatant
				// found from the machine object.
				var combatants = new List<Combatant>();
				ObjectSelectionExtensions.CombatantsFromActor(ref combatants, schematic.MachineObject, schematic);
				if (combatants.Count > 0)
				{
					if (this.isCenter)
					{
						objects.Add(ORK.Battle.GetGroupBaseCenter(combatants));
					}
					else
					{
						for (int i = 0; i < combatants.Count; i++)
						{
							if (combatants[i] != null && combatants[i].Object.BattleSpot != null)
							{
								objects.Add(childObject.GetChild(combatants[i].Object.BattleSpot));
							}
						}
					}
				}
			}
			return objects;
		}

		/// <summary>
		/// Get all calldata for the actor.
		/// </summary>
		/// <returns>The call.</returns>
		/// <param name="runtimeActor">Runtime actor.</param>
		/// <param name="schematic">Schematic.</param>
		public override List<object> GetAllAsObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			// Fills the list exactly as Get does before appending the runtime actor's entries.
			var objects = Maki.Pooling.ObjectLists.Get();
			var battleAction = schematic.GetBattleAction();
			if (battleAction != null && battleAction.target != null)
			{
				if (this.isCenter)
				{
					objects.Add(ORK.Battle.GetGroupBaseCenter(battleAction.target));
				}
				else
				{
					foreach (var target in battleAction.target)
					{
						if (target != null && target.Object.BattleSpot != null)
						{
							objects.Add(childObject.GetChild(target.Object.BattleSpot));
						}
					}
				}
			}
			else
			{
				var combatants = new List<Combatant>();
				ObjectSelectionExtensions.CombatantsFromActor(ref combatants, schematic.MachineObject, schematic);
				if (combatants.Count > 0)
				{
					if (this.isCenter)
					{
						objects.Add(ORK.Battle.GetGroupBaseCenter(combatants));
					}
					else
					{
						for (int i = 0; i < combatants.Count; i++)
						{
							if (combatants[i] != null && combatants[i].Object.BattleSpot != null)
							{
								objects.Add(childObject.GetChild(combatants[i].Object.BattleSpot));
							}
						}
					}
				}
			}
			// The runtime actor's game objects, then its other objects, are appended after the
			// battle spots.
			objects.AddRange(runtimeActor.GameObjects);
			objects.AddRange(runtimeActor.Objects);
			return objects;
		}
	}
}

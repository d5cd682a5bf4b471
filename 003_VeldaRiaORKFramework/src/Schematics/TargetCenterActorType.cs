using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics
{
	/// <summary>
	/// An actor that returns the center of the battle action's targets.
	/// </summary>
	[EditorSettingInfo("Target Center", "The actor is center of the battle action's target(s).\n" +
		"Only available in schematics used to animate battle actions.\nWhen used in other schematics, " +
		"only available when the 'Starting Object' is a combatant.")]
	public class TargetCenterActorType : BaseActorType
	{
		/// <summary>
		/// Gets the editor name.
		/// </summary>
		/// <value>The editor name.</value>
		public override string EditorName
		{
			get
			{
				return "Target Center";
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
			var battleAction = schematic.GetBattleAction();
			// An existing battle action with a target list is always used, even if that list is
			// empty; the machine object is only the fallback when there is no action or no target
			// list.
			if (battleAction != null && battleAction.target != null)
			{
				return ORK.Battle.GetGroupCenter(battleAction.target);
			}
			else
			{
				var combatants = new List<Combatant>();
				ObjectSelectionExtensions.CombatantsFromActor(ref combatants, schematic.MachineObject, schematic);
				// An empty combatant list gives null rather than a center of nothing.
				if (combatants.Count > 0)
				{
					return ORK.Battle.GetGroupCenter(combatants);
				}
				else
				{
					return null;
				}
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
			var list = Maki.Pooling.GameObjectLists.Get();
			var battleAction = schematic.GetBattleAction();
			if (battleAction != null && battleAction.target != null)
			{
				// The center result is added without a null check, so the list may hold a null
				// entry.
				list.Add(ORK.Battle.GetGroupCenter(battleAction.target));
			}
			else
			{
				var combatants = new List<Combatant>();
				ObjectSelectionExtensions.CombatantsFromActor(ref combatants, schematic.MachineObject, schematic);
				// Without combatants the pooled list is returned empty.
				if (combatants.Count > 0)
				{
					list.Add(ORK.Battle.GetGroupCenter(combatants));
				}
			}
			return list;
		}

		/// <summary>
		/// Get all calldata for the actor.
		/// </summary>
		/// <returns>The call.</returns>
		/// <param name="runtimeActor">Runtime actor.</param>
		/// <param name="schematic">Schematic.</param>
		public override List<object> GetAllAsObjects(SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			var objects = Maki.Pooling.ObjectLists.Get();
			var battleAction = schematic.GetBattleAction();
			if (battleAction != null && battleAction.target != null)
			{
				objects.Add(ORK.Battle.GetGroupCenter(battleAction.target));
			}
			else
			{
				var combatants = new List<Combatant>();
				ObjectSelectionExtensions.CombatantsFromActor(ref combatants, schematic.MachineObject, schematic);
				if (combatants.Count > 0)
				{
					objects.Add(ORK.Battle.GetGroupCenter(combatants));
				}
			}
			// The runtime actor's game objects and objects follow the center object in the result.
			objects.AddRange(runtimeActor.GameObjects);
			objects.AddRange(runtimeActor.Objects);
			return objects;
		}
	}
}

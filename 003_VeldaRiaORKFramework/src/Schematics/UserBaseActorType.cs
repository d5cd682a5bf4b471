using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics
{
	/// <summary>
	/// An actor that returns a base (battle spot) user of the battleprefix.
	/// </summary>
	[EditorSettingInfo("User Base", "The actor is the battle spot of the battle action's user.\n" +
		"Only available in schematics used to animate battle actions.\nWhen used in other schematics, " +
		"only available when the 'Machine Object' is a combatant.")]
	public class UserBaseActorType : BaseActorType
	{
		/// <summary>
		/// Gets the editor name.
		/// </summary>
		/// <value>The editor name.</value>
		public override string EditorName
		{
			get
			{
				return "User Base";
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

			// The user's battle spot is only used when it exists; otherwise this falls back to the
			// machine object's combatant, also when a battle action is present.
			if (battleAction != null && battleAction.User != null && battleAction.User.Object.BattleSpot != null)
			{
				var objUser = battleAction.User.Object.BattleSpot;
				if (objUser != null)
				{
					objUser = childObject.GetChild(objUser);
				}
				return objUser;
			}
			else
			{
				// This fallback makes the actor usable in schematics that do not animate a battle
				// action.
				var combatant = schematic.MachineObject.CombatantFromActor(schematic);
				if (combatant != null && combatant.Object.BattleSpot != null)
				{
					var objUser = combatant.Object.BattleSpot;
					if (objUser != null)
					{
						objUser = childObject.GetChild(objUser);
					}
					return objUser;
				}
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
			var objects = Maki.Pooling.GameObjectLists.Get();
			// There is at most one user base, so the list holds zero or one entries and never a
			// null.
			var first = GetFirst(runtimeActor, schematic);
			if (first != null)
			{
				objects.Add(first);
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
			var objects = Maki.Pooling.ObjectLists.Get();
			var first = GetFirst(runtimeActor, schematic);
			if (first != null)
			{
				objects.Add(first);
			}
			// The runtime actor's game objects and objects are appended after the user base.
			objects.AddRange(runtimeActor.GameObjects);
			objects.AddRange(runtimeActor.Objects);
			return objects;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics
{
	/// <summary>
	/// Combatant group actor type.
	/// </summary>
	[VeldaRia.Makinom.EditorSettingInfo ("Combatant Group", "The group of the player, machine object or starting object.")]
	public class CombatantGroupActorType : BaseActorType
	{
		#region Public
		
		[EditorHelp ("Group Of", "Select who's group will be used:"
			+ "\n- Player: The player."
			+ "\n- Machine Object: The combatant of the machine object (none available if the machine object isn't a combatant)."
			+ "\n- Starting Object: The combatant of the starting object (none available if the starting object isn't a combatant).")]
		public ActorAlliedCheckType alliedType = ActorAlliedCheckType.Player;

		[EditorHelp ("Combatant Scope", "Select the scope that will be used:"
			+ "\n- Current: The combatant itself."
			+ "\n- Battle: The members of the combatant's battle group."
			+ "\n- Group: All members of the combatant's group (in the order they joined)."
			+ "\n- Non Battle: The members not in the combatant's battle group."
			+ "\n- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups)."
			+ "\n- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups)."
			+ "\n- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		
		#endregion
		
		/// <summary>
		/// Gets the editor name for the actor type in "Set Target".
		/// </summary>
		/// <value>
		/// The name of the editor.
		/// </value>
		public override string EditorName
		{
			get
			{
				return "Combatant Group";
			}
		}
		
		#region Protected
		
		/// <summary>
		/// Gets the user.
		/// </summary>
		/// <returns>
		/// The user.
		/// </returns>
		/// <param name='schematic'>
		/// Schematic.
		/// </param>
		protected virtual Combatant GetUser (Schematic schematic)
		{
			// Player always uses the active group's leader, whatever the schematic's objects are.
			if (this.alliedType == ActorAlliedCheckType.Player)
			{
				return ORK.Game.ActiveGroup.Leader;
			}
			else if (ActorAlliedCheckType.MachineObject == this.alliedType)
			{
				return schematic.MachineObject.CombatantFromActor (schematic);
			}
			else if (ActorAlliedCheckType.StartingObject == this.alliedType)
			{
				return schematic.StartingObject.CombatantFromActor (schematic);
			}
			// Any other type gives null, which leaves all results empty.
			return null;
		}
		
		/// <summary>
		/// Gets the first in scope.
		/// </summary>
		/// <returns>
		/// The first.
		/// </returns>
		/// <param name='runtimeActor'>
		/// Runtime actor.
		/// </param>
		/// <param name='schematic'>
		/// Schematic.
		/// </param>
		public override GameObject GetFirst (SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			// Returns the first member in scope order that has a GameObject. Members without one
			// are skipped.
			Combatant c = this.GetUser (schematic);
			if (c != null)
			{
				List<Combatant> tmp = new List<Combatant> ();
				c.Group.GetMembers (this.combatantScope, ref tmp);
				for (int i=0; i<tmp.Count; i++)
				{
					if (tmp[i] != null && tmp[i].GameObject != null)
					{
						return tmp[i].GameObject;
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Gets the game objects.
		/// </summary>
		/// <returns>
		/// The game objects.
		/// </returns>
		/// <param name='runtimeActor'>
		/// Runtime actor.
		/// </param>
		/// <param name='schematic'>
		/// Schematic.
		/// </param>
		public override List<GameObject> Get (SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			// The result list comes from the pool and is returned even when empty.
			List<GameObject> list = Maki.Pooling.GameObjectLists.Get ();
			Combatant c = this.GetUser (schematic);
			if (c != null)
			{
				List<Combatant> tmp = new List<Combatant> ();
				c.Group.GetMembers (this.combatantScope, ref tmp);
				for (int i=0; i<tmp.Count; i++)
				{
					// Members without a GameObject are left out here but kept by GetObjects.
					if (tmp[i] != null && tmp[i].GameObject != null)
					{
						list.Add (tmp[i].GameObject);
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// Gets the objects.
		/// </summary>
		/// <returns>
		/// The objects.
		/// </returns>
		/// <param name='runtimeActor'>
		/// Runtime actor.
		/// </param>
		/// <param name='schematic'>
		/// Schematic.
		/// </param>
		public override List<object> GetObjects (SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			List<object> list = Maki.Pooling.ObjectLists.Get ();
			Combatant c = this.GetUser (schematic);
			if (c != null)
			{
				List<Combatant> tmp = new List<Combatant> ();
				c.Group.GetMembers (this.combatantScope, ref tmp);
				for (int i=0; i<tmp.Count; i++)
				{
					// Combatants are added themselves, not their game objects, so members without
					// a GameObject are included.
					if (tmp[i] != null)
					{
						list.Add (tmp[i]);
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// Gets all as objects.
		/// </summary>
		/// <returns>
		/// The all as objects.
		/// </returns>
		/// <param name='runtimeActor'>
		/// Runtime actor.
		/// </param>
		/// <param name='schematic'>
		/// Schematic.
		/// </param>
		public override List<object> GetAllAsObjects (SchematicRuntimeActor runtimeActor, Schematic schematic)
		{
			List<object> list = Maki.Pooling.ObjectLists.Get ();
			Combatant c = this.GetUser (schematic);
			if (c != null)
			{
				List<Combatant> tmp = new List<Combatant> ();
				c.Group.GetMembers (this.combatantScope, ref tmp);
				for (int i=0; i<tmp.Count; i++)
				{
					if (tmp[i] != null)
					{
						list.Add (tmp[i]);
					}
				}
			}
			// After the members, the runtime actor's own game objects and objects are appended.
			list.AddRange (runtimeActor.GameObjects);
			list.AddRange (runtimeActor.Objects);
			return list;
		}
		
		#endregion
	}
}

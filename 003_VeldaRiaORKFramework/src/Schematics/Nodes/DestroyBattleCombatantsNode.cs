/*
 * Destroys the game objects of battle combatants, taken either from the game's combatant list for
 * battle or from a schematic selection, after optionally locking the battle combatants. The
 * private Destroy filter decides per combatant whether the player side is spared. It bases this on
 * the player flag, the active group's leader and the group spawn setting.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Destroy Battle Combatants", "Destroy combatants participating in battle.", "")]
	[NodeInfo("Battle/Spawn")]
	public class DestroyBattleCombatantsNode : BaseSchematicNode
	{
		[EditorHelp("Lock Combatants", "Lock the battle combatants before destroying them.\nThis prevents them from being removed from the battle/game.\nPlayer group members are never removed, but enemies would be removed when their game objects are destroyed.\nThe combatants are automatically unlocked after a battle start schematic finishes.")]
		public bool lockCombatants = false;
		[EditorHelp("Destroy Player", "The player combatant (or group) will also be destroyed.\nIf disabled, the player combatant or group won't be destroyed - depending on the 'group spawn' settings defined in the game settings.", "")]
		[EditorSeparator]
		public bool player = false;
		[EditorHelp("Destroy All", "All combatants participating in this battle will be destroyed.", "")]
		public bool all = true;
		[EditorSeparator]
		[EditorTitleLabel("Group")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		public override void Execute(Schematic schematic)
		{
			// The lock is taken before any destroy call, so it is already in effect when the first
			// game object goes.
			if (this.lockCombatants)
			{
				ORK.Game.Combatants.LockBattle();
			}
			if (this.all)
			{
				this.Destroy(ORK.Game.Combatants.Get(true, Consider.Ignore, Consider.Yes));
			}
			else
			{
				this.Destroy(this.usedObject.GetCombatants(schematic));
			}
			schematic.NodeFinished(this.next);
		}
		private void Destroy(List<Combatant> combatants)
		{
			for (int i = 0; i < combatants.Count; i++)
			{
				// A player-controlled combatant passes only when the player flag is on, or when it
				// isn't the active group's leader and group spawning is off. A combatant that
				// isn't player-controlled always passes. For example, with player off and
				// spawnGroup off, a non-leader member is destroyed but the leader stays.
				if (combatants[i] != null && combatants[i].GameObject != null && !combatants[i].IsBodyPart && (!(!this.player && combatants[i].IsPlayerControlled()) || (combatants[i] != ORK.Game.ActiveGroup.Leader && !ORK.GameSettings.playerGroup.spawnGroup)))
				{
					combatants[i].Object.DestroyPrefabAccess();
				}
			}
		}
		public override string GetNodeDetails()
		{
			return this.all ? "All" : (this.usedObject.ToString() + (this.player ? ", Player" : ""));
		}
	}
}

/*
 * Takes or releases the battle lock on the game's combatant list according to a single flag, then
 * continues to the next node. No combatant selection is involved, so the call affects all battle
 * combatants at once.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Lock Battle Combatants", "Locks or unlocks combatants participating in battle from being removed from the battle/game.\nBattle combatants are automatically unlocked after a battle start schematic finishes.", "")]
	[NodeInfo("Battle/Spawn")]
	public class LockBattleCombatantsNode : BaseSchematicNode
	{
		[EditorHelp("Lock/Unlock", "If enabled, the combatants will be locked.\nIf disabled, the combatants will be unlocked.\n\nLocking combatants prevents them from being removed from the battle/game.\nPlayer group members are never removed, but enemies would be removed when their game objects are destroyed.\nThe combatants are automatically unlocked after a battle start schematic finishes.")]
		public bool lockCombatants = false;
		public override void Execute(Schematic schematic)
		{
			if (this.lockCombatants)
			{
				ORK.Game.Combatants.LockBattle();
			}
			else
			{
				ORK.Game.Combatants.UnlockBattle();
			}
			schematic.NodeFinished(this.next);
		}
		public override string GetNodeDetails()
		{
			// The summary shows only the direction, since the node has no other settings.
			return this.lockCombatants ? "Lock" : "Unlock";
		}
	}
}

/*
 * Repositions the battle spots of combatants in battle inside the current arena, sorting each
 * combatant into player, enemy or ally by its group. A combatant with a custom battle spot sets
 * its own spot. The rest go through the global battle spot settings with a running index per side.
 * Each updated spot is then grounded, and the combatant can optionally be moved onto it; without
 * an arena nothing changes and the schematic simply continues.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Update Battle Spots", "Update the positions of the battle spots of combatants participating in battle.\nEach combatant's battle spot will be placed according to the battle spot setup in 'Battles > Battle Spots'.\nE.g. use this node after conditions changed for conditional battle spots.", "")]
	[NodeInfo("Battle/Spawn")]
	public class UpdateBattleSpotsNode : BaseSchematicNode
	{
		[EditorHelp("Player Spots", "Update the battle spots of the player.", "")]
		public bool player = true;
		[EditorHelp("Ally Spots", "Update the battle spots of the player's allies.", "")]
		public bool ally = true;
		[EditorHelp("Enemy Spots", "Update the battle spots of the player's enemies.", "")]
		public bool enemy = true;
		[EditorHelp("Place Combatants", "Place the combatants at the new position of the battle spot.\nIf disabled, only the battle spot's position will be updated.")]
		[EditorSeparator]
		public bool placeCombatant = false;
		public override void Execute(Schematic schematic)
		{
			if (ORK.Battle.BattleArena != null)
			{
				List<Combatant> inBattle = ORK.Game.Combatants.GetInBattle();
				// Each counter rises only when a spot of its side is actually updated, so the
				// indices passed to the spot settings are consecutive within each side. For
				// example, the enemies get 0, 1, 2 in list order.
				int playerIndex = 0;
				int allyIndex = 0;
				int enemyIndex = 0;
				for (int i = 0; i < inBattle.Count; i++)
				{
					if (inBattle[i] != null && inBattle[i].GameObject != null && !inBattle[i].IsBodyPart && inBattle[i].Object.BattleSpot != null)
					{
						bool updated = false;
						// Membership in the active group marks a player-side combatant. If player
						// spots are off, such a combatant is left alone rather than handled as an
						// ally.
						if (inBattle[i].Group == ORK.Game.ActiveGroup)
						{
							if (this.player)
							{
								if (inBattle[i].Object.CustomBattleSpot != null)
								{
									inBattle[i].Object.CustomBattleSpot.SetSpot(ORK.Battle.Advantage, ORK.Battle.BattleArena.transform, inBattle[i].Object.BattleSpot.transform);
								}
								else
								{
									ORK.BattleSpots.SetPlayerSpot(inBattle[i], playerIndex, ORK.Battle.Advantage, ORK.Battle.BattleArena.transform, inBattle[i].Object.BattleSpot.transform);
								}
								ORK.Battle.BattleArena.SpotOnGround(inBattle[i].Object.BattleSpot);
								playerIndex++;
								updated = true;
							}
						}
						else if (inBattle[i].Group.IsEnemy(ORK.Game.ActiveGroup.Leader))
						{
							// Enemies are judged against the active group's leader, and anyone who
							// is neither in the active group nor an enemy of that leader counts as
							// an ally.
							if (this.enemy)
							{
								if (inBattle[i].Object.CustomBattleSpot != null)
								{
									inBattle[i].Object.CustomBattleSpot.SetSpot(ORK.Battle.Advantage, ORK.Battle.BattleArena.transform, inBattle[i].Object.BattleSpot.transform);
								}
								else
								{
									ORK.BattleSpots.SetEnemySpot(inBattle[i], enemyIndex, ORK.Battle.Advantage, ORK.Battle.BattleArena.transform, inBattle[i].Object.BattleSpot.transform);
								}
								ORK.Battle.BattleArena.SpotOnGround(inBattle[i].Object.BattleSpot);
								enemyIndex++;
								updated = true;
							}
						}
						else if (this.ally)
						{
							if (inBattle[i].Object.CustomBattleSpot != null)
							{
								inBattle[i].Object.CustomBattleSpot.SetSpot(ORK.Battle.Advantage, ORK.Battle.BattleArena.transform, inBattle[i].Object.BattleSpot.transform);
							}
							else
							{
								ORK.BattleSpots.SetAllySpot(inBattle[i], allyIndex, ORK.Battle.Advantage, ORK.Battle.BattleArena.transform, inBattle[i].Object.BattleSpot.transform);
							}
							ORK.Battle.BattleArena.SpotOnGround(inBattle[i].Object.BattleSpot);
							allyIndex++;
							updated = true;
						}
						// Only combatants whose spot changed in this pass are moved, using the
						// same global rotation and scale flags as the place node.
						if (updated && this.placeCombatant)
						{
							inBattle[i].Object.PlaceAtAccess(inBattle[i].Object.BattleSpot.transform.position, ORK.BattleSpots.useRotation, inBattle[i].Object.BattleSpot.transform.eulerAngles, ORK.BattleSpots.useScale, inBattle[i].Object.BattleSpot.transform.localScale);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		public override string GetNodeDetails()
		{
			// The enabled sides are listed comma-separated, so with all three off the summary is
			// an empty string.
			string text = this.player ? "Player" : "";
			if (this.ally)
			{
				text = ((text.Length == 0) ? "Ally" : (text + ", Ally"));
			}
			if (this.enemy)
			{
				text = ((text.Length == 0) ? "Enemy" : (text + ", Enemy"));
			}
			return text;
		}
	}
}

/*
 * Makes a combatant the new player through the player handler. The combatant comes either from the
 * selected game objects or from the active group's member that matches the chosen combatant asset.
 * When neither source yields a combatant, nothing changes. The node always continues on its next
 * output, so the flow does not show whether the player was switched.
 */
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Sets a new ORK player.
	/// </summary>
	[EditorHelp("Set ORK Player", "Sets a combatant as the new player, the combatant must be a member (active or inactive) of the active player group, or an actor with a combatant.\n" +
	                              "If the new player's prefab isn't spawned in the scene, the old player will be destroyed and the new spawned at the position of the old player.\n" +
	                              "If it is already in the scene, the player/camera controls will be removed from the old player and added to the new player.", "")]
	[NodeInfo("Game/Player")]
	public class SetORKPlayerNode : BaseSchematicNode
	{
		[EditorHelp("Use Game Object", "The combatant of a game object is used and joins the active player group.\n" +
		                               "If the game object doesn't have a combatant, no one is set as the new player.", "")]
		public bool actor = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("actor", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Combatant", "Select the combatant that will be checked.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

		public override void Execute(Schematic schematic)
		{
			Combatant _combatant = null;
			if (actor)
			{
				List<Combatant> _list = usedObject.GetCombatants(schematic);
				// The loop does not stop at the first hit: with several objects, the last non-null
				// combatant in the list becomes the player.
				for (int i = 0; i < _list.Count; i++)
				{
					if (_list[i] != null)
					{
						_combatant = _list[i];
					}
				}
			}
			else
			{
				if (combatant.StoredAsset != null)
				{
					// Only the active group is searched here, through its GetMember lookup with
					// the asset's settings; when no asset is stored, the lookup is skipped.
					_combatant = ORK.Game.ActiveGroup.GetMember(combatant.StoredAsset.Settings);
				}
			}
			
			if (_combatant != null)
			{
				ORK.Game.PlayerHandler.SetPlayer(_combatant, false);
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return actor ? usedObject.ToString() : combatant.ToString();
		}
	}
}

/*
 * Branches a schematic on whether a combatant is the active group's leader. Object mode collects
 * the combatants of the selected objects and tests each one against the leader instance. Combatant
 * mode compares the leader's settings with the selected combatant asset. A match goes to Success;
 * anything else, including a missing leader, goes to Failed.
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
	/// Checks if a combatant is the ORK player.
	/// </summary>
	[EditorHelp("Is ORK Player", "Checks if a selected combatant or game object is the player (leader of the active group).\n" +
	                             "If the combatant or game object is the player, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game/Player", "Check/Game")]
	public class IsORKPlayerNode : BaseSchematicCheckNode
	{
		[EditorSeparator]
		[EditorTitleLabel("Check Object")]
		[EditorCondition("checkObject", true)]
		[EditorAutoInit]
		public SchematicObjectSelection useObject = null;

		[EditorHelp("Check Object", "Check an object (e.g. actor) if it is the player.\n" +
		                              "If disabled, the player will be checked for a selected combatant.", "")]
		public bool checkObject = false;
		[EditorHelp("Combatant", "Select the combatant that will be checked.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

		public override void Execute(Schematic schematic)
		{
			bool _correct = false;
			if (checkObject)
			{
				// An empty list, or one holding only null entries, leaves _correct false, so the
				// node fails.
				List<Combatant> _list = useObject.GetCombatants(schematic);
				for (int i = 0; i < _list.Count; i++)
				{
					// A reference comparison: the object's combatant must be the leader instance
					// itself.
					if (_list[i] != null && ORK.Game.ActiveGroup.Leader == _list[i])
					{
						_correct = true;
						break;
					}
				}
			}
			else
			{
				// Matches by settings, so any leader built from the chosen combatant asset passes,
				// whichever instance it is.
				if (ORK.Game.ActiveGroup.Leader != null && combatant.Is(ORK.Game.ActiveGroup.Leader.Setting))
				{
					_correct = true;
				}
			}
			
			if (_correct)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return checkObject ? useObject.ToString() : combatant.ToString();
		}
	}
}

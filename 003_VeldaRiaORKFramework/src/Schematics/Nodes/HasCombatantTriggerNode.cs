/*
 * Checks the selected game objects, including their children, for combatant trigger components,
 * and optionally for tags on those triggers, then branches to Success or Failed. DoCheck decides
 * for each object and combines the results according to needed. CheckTags decides whether one
 * object's triggers match the tags.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Has Combatant Trigger", "Checks if a game object has combatant triggers.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Combatant/Trigger", "Check/Combatant")]
	public class HasCombatantTriggerNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Trigger Object")]
		public SchematicObjectSelection triggerObject = new SchematicObjectSelection();

		/// <summary>
		/// All fails on the first non-null object without a match; One succeeds on the first object
		/// with a match.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the game objects must have combatant triggers.", "")]
		public Needed needed = Needed.All;

		[EditorSeparator, EditorTitleLabel("Tags"), EditorHelp("Needed", "Either all or only one tag must be added to the combatant trigger component.", "")]
		public Needed neededTags = Needed.All;

		[EditorSeparator, EditorWidth(hideName = true)]
		[EditorArray("Add Tag", "Adds a tag that will be checked.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		public string[] tags = new string[0];

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that executes the node.</param>
		public override void Execute(Schematic schematic)
		{
			if (this.DoCheck(this.triggerObject.GetObjects(schematic)) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Does the check.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <returns></returns>
		private bool DoCheck(List<GameObject> list)
		{
			bool hasTrigger = false;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					var triggers = list[i].GetComponentsInChildren<CombatantTriggerComponent>();
					// With no tags, any trigger component counts, even one whose IsActive is
					// false. With tags, at least one active trigger must pass its own tag check
					// using neededTags.
					if (triggers.Length != 0 && (this.tags.Length == 0 || this.CheckTags(triggers)))
					{
						if (Needed.One == this.needed)
						{
							return true;
						}
						// For All the loop continues, so every remaining object is tested before
						// true is returned.
						hasTrigger = true;
					}
					else if (this.needed == Needed.All)
					{
						return false;
					}
				}
			}
			// Null objects are skipped rather than failing All, and an empty or all-null list
			// returns false. For example, with All and objects [A, null, B], both A and B must
			// match.
			return hasTrigger;
		}

		/// <summary>
		/// Checks the combatant triggers tags.
		/// </summary>
		/// <param name="triggers">The combatant triggers.</param>
		/// <returns></returns>
		private bool CheckTags(CombatantTriggerComponent[] triggers)
		{
			if (triggers.Length != 0)
			{
				for (int i = 0; i < triggers.Length; i++)
				{
					if (triggers[i] != null && triggers[i].IsActive == true &&
						triggers[i].CheckTags(this.tags, this.neededTags) == true)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the node's description.
		/// </summary>
		/// <returns></returns>
		public override string GetNodeDetails()
		{
			return this.triggerObject.ToString();
		}
	}
}

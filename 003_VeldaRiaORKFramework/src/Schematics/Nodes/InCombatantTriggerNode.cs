/*
 * Checks whether combatants are inside combatant triggers and continues on the success or failed
 * branch. Execute gathers the combatants and the CombatantTriggerComponents on the trigger objects
 * or their parents. DoCheck applies the needed rule over the combatants, calling CheckTriggers for
 * each non-null one. CheckTriggers passes when any active trigger that matches the tags contains
 * that combatant.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: In combatant trigger.
	/// </summary>
	[EditorHelp("In Combatant Trigger", 
	            "Checks if a combatant is within a combatant trigger.\n" +
	            "If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] { "Combatant/Trigger", "Check/Combatant" })]
	public class InCombatantTriggerNode : BaseSchematicCheckNode
	{
		#region Variables
		/// <summary>
		/// The combatant used for the check.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		// Counts only non-null combatants; nulls are skipped without affecting the result.
		[EditorHelp("Needed", "Either all or only one of the combatants must be within the combatant trigger.", "")]
		public Needed needed = Needed.All;

		[EditorSeparator]
		/// <summary>
		/// The object with a combatant trigger component.
		/// </summary>
		[EditorTitleLabel("Trigger Object")]
		public SchematicObjectSelection triggerObject = new SchematicObjectSelection();
		
		// Only consulted when tags is non-empty.
		[EditorHelp("Needed", "Either all or only one tag must be added to the combatant trigger component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Tags")]
		public Needed neededTags = Needed.All;
		
		// Leaving this empty makes every active trigger eligible regardless of its tags.
		[EditorWidth(hideName=true)]
		[EditorSeparator]
		[EditorArray("Add Tag", "Adds a tag that will be checked.", "", "Remove", "Removes this tag.", "",
			isHorizontal = true)]
		/// <summary>
		/// Names of the tags.
		/// </summary>
		public string[] tags = new string[0];
		#endregion
		#region Methods
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic calling the node.</param>
		public override void Execute(Schematic schematic)
		{
			if(DoCheck(usedObject.GetCombatants(schematic), ComponentHelper.Get<CombatantTriggerComponent>(triggerObject.GetObjects(schematic), ComponentScope.ObjectAndParents)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		// Example with One: combatants [null, A outside, B inside] returns true at B. With All, A
		// ends the loop with false.
		private bool DoCheck(System.Collections.Generic.List<Combatant> list, System.Collections.Generic.List<CombatantTriggerComponent> triggers)
		{
			// An empty or all-null combatant list leaves this false, so the failed branch runs.
			bool check = false;
			
			for(int i = 0; i < list.Count; ++i)
			{
				if(list[i] != null)
				{
					if(CheckTriggers(list[i], triggers))
					{
						if(Needed.One == needed)
						{
							return true;
						}
						
						check = true;
					}
					else if(needed == Needed.All)
					{
						return false;
					}
				}
			}
			
			return check;
		}
		
		// The conditions short-circuit, so Contains is only asked of non-null, active triggers
		// whose tags match.
		private bool CheckTriggers(Combatant combatant, System.Collections.Generic.List<CombatantTriggerComponent> triggers)
		{
			// With no trigger components found, every combatant fails.
			if(triggers.Count > 0)
			{
				for(int i = 0; i < triggers.Count; ++i)
				{
					if(triggers[i] != null &&
						triggers[i].IsActive &&
						(tags.Length == 0 || triggers[i].CheckTags(tags, neededTags)) &&
						triggers[i].Contains(combatant))
					{
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Help for the editor.
		/// </summary>
		/// <returns>Details about the node.</returns>
		public override string GetNodeDetails()
		{
			// Editor label showing which combatant and trigger object are checked.
			return usedObject.ToString() + ": " + triggerObject.ToString();
		}
		#endregion
	}
}

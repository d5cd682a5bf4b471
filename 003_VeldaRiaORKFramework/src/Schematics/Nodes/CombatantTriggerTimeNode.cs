/*
 * Checks whether combatants have stayed inside combatant triggers for a time that passes a value
 * check, then continues on the success or failed branch. Execute collects the combatants and the
 * CombatantTriggerComponents found on the trigger objects or their parents. DoCheck applies the
 * needed rule across the combatants, and CheckTriggers tests one combatant against the triggers. A
 * combatant passes when any one active, tag-matching trigger reports a time that passes the check.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: Combatant trigger time.
	/// </summary>
	[EditorHelp("Combatant Trigger Time", 
	            "Checks if a combatant is within a combatant trigger for a defined amount of time.\n" +
	            "If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] { "Combatant/Trigger", "Check/Combatant" })]
	public class CombatantTriggerTimeNode : BaseSchematicCheckNode
	{
		#region Variables
		/// <summary>
		/// The combatant used for the check.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		// Applied across combatants in DoCheck; null combatants count neither for nor against it.
		[EditorHelp("Needed", "Either all or only one of the combatants must be within the combatant trigger.", "")]
		public Needed needed = Needed.All;
		
		[EditorSeparator]
		/// <summary>
		/// The object with a combatant trigger component.
		/// </summary>
		[EditorTitleLabel("Trigger Object")]
		public SchematicObjectSelection triggerObject = new SchematicObjectSelection();
		
		// Compared against each trigger's time for a combatant; it is evaluated separately for
		// every trigger tested.
		[EditorSeparator]
		/// <summary>
		/// The check of the time.
		/// </summary>
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		// Only used when tags has entries, since an empty tag list skips the tag check.
		[EditorHelp("Needed", "Either all or only one tag must be added to the combatant trigger component.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Tags")]
		public Needed neededTags = Needed.All;
		
		// An empty array disables tag filtering, so every active trigger is tested.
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
			if(DoCheck(schematic, usedObject.GetCombatants(schematic), ComponentHelper.Get<CombatantTriggerComponent>(triggerObject.GetObjects(schematic), ComponentScope.ObjectAndParents)))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		// Example with All: combatants [A passes, null, B fails] returns false at B. With One, the
		// first passing combatant returns true at once.
		private bool DoCheck(Schematic schematic, System.Collections.Generic.List<Combatant> list, System.Collections.Generic.List<CombatantTriggerComponent> triggers)
		{
			// Stays false when the list is empty or holds only nulls, so the node fails even with
			// All.
			bool check = false;
			
			for(int i = 0; i < list.Count; ++i)
			{
				if(list[i] != null)
				{
					if(CheckTriggers(schematic, list[i], triggers))
					{
						if(Needed.One == needed)
						{
							return true;
						}
						
						check = true;
					}
					else if(needed == Needed.All)
					{
						// One failing combatant is enough to fail All, so the remaining combatants
						// are skipped.
						return false;
					}
				}
			}
			
			return check;
		}
		
		// Returns true on the first matching trigger, so later triggers are never read for this
		// combatant.
		private bool CheckTriggers(Schematic schematic, Combatant combatant, System.Collections.Generic.List<CombatantTriggerComponent> triggers)
		{
			// No trigger components found means no combatant can pass.
			if(triggers.Count > 0)
			{
				for(int i = 0; i < triggers.Count; ++i)
				{
					if(triggers[i] != null &&
						triggers[i].IsActive &&
						(tags.Length == 0 || triggers[i].CheckTags(tags, neededTags)))
					{
						float time = triggers[i].GetTime(combatant);

						// A negative time is never handed to the check, so such a trigger cannot
						// pass, even if the check would accept the value.
						if(time >= 0.0f && check.Check(time, schematic))
						{
							return true;
						}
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
			// Node label for the editor: the combatant, the trigger object and the time check.
			return usedObject.ToString() + ": " + triggerObject.ToString() + ", " + check.ToString();
		}
		#endregion
	}
}

/*
 * Tests whether the user combatants' move AI detection sees the target combatants, and continues
 * to the success or the fail output. The needed setting switches the check between an any-pair
 * rule and an every-pair rule. Both sides are resolved fresh each time the node runs, and then
 * handed to the private check.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Move AI Detection",
			    "Checks if combatants are detected by another combatant's move AI detection.\n" +
				"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Movement/Move AI", "Check/Movement")]
	public class CheckMoveAIDetectionNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the objects must be detected.", "")]
		public Needed needed = Needed.One;

		[EditorSeparator]
		[EditorTitleLabel("User Object")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		
		[EditorSeparator]
		[EditorTitleLabel("Target Object")]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();
		
	 	public override void Execute(Schematic schematic) 
		{
			// The user list and the target list come from separate selections, so the check runs
			// over every user-target pair.
			if(Check(this.userObject.GetCombatants(schematic), this.targetObject.GetCombatants(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
			
		/// <summary>
		/// With Needed.One, the first user that detects any target returns true, and users that are
		/// null, have no move AI or have detection off are simply skipped. With Needed.All, such a
		/// user or any undetected target returns false at once, and null targets are ignored.
		/// Example: with two users and one target under One, user 0 missing detection and user 1
		/// detecting the target gives true.
		/// </summary>
		private bool Check(List<Combatant> user, List<Combatant> target)
		{
			for(int i=0;i<user.Count;i++)
			{
				if(user[i] == null || user[i].Object.MoveAI == null || user[i].Object.MoveAI.settings.useDetection == false)
				{
					if(needed == Needed.All)
					{ return false; }
					continue;
				}
				for(int j=0;j<target.Count;j++)
				{
					if(target[j] == null)
					{ continue; }
					
					if(user[i].Object.MoveAI.settings.Detect(user[i], target[j]))
					{
						if(Needed.One == needed)
						{ return true; }
					}
					else
					{
						if(needed == Needed.All)
						{ return false; }
					}
				}
			}
			// The loops end here only if no early return fired. That means success under All and
			// failure under One, so an empty user list passes All and fails One.
			return (needed == Needed.All);
		}
	
	 	public override string GetNodeDetails()
		{
			return this.userObject.ToString() + ": " + this.targetObject.ToString();
		}
	}
}

/*
 * Gives a target and a movement mode to the move AI component of each selected object. The target
 * is resolved once before the loop. A combatant is tried first, then a plain game object, and if
 * neither resolves, no move AI is changed but the flow still continues.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;
using UnityEngine;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Set Move AI Target",
			    "Sets the target of a combatant's move AI.\n" +
				"The move AI's settings will kick in afterwards, e.g. when using 'Hunt' mode, the hunting settings " +
				"will be used.", "")]
	[NodeInfo("Movement/Move AI")]
	public class SetMoveAITargetNode : BaseSchematicNode
	{
		[EditorTitleLabel("Moving Combatant")]
		public SchematicObjectSelection movingObject = new SchematicObjectSelection();
		
		[EditorHelp("Movement Mode", "Select the mode of movement:\n" +
				"- Idle: The moving combatant will be idle.\n" +
				"- Waypoint: The moving combatant will move to the target as a waypoint.\n" +
				"- Follow: The moving combatant will follow the target.\n" +
				"- GiveWay: The moving combatant will move out of the way of the target.\n" +
				"- Hunt: The moving combatant will hunt the target.\n" +
				"- Flee: The moving combatant will flee from the target.\n" +
				"- Caution Hunt: The moving combatant is cautious and hunts of the target.\n" +
				"- Caution Flee: The moving combatant is cautious and flees from the target.\n" +
				"- Protect: The moving combatant protects group members from the target.",
				"")]
		public MoveAIMode moveAIMode = MoveAIMode.Hunt;
		
		/// <summary>
		/// The target field is hidden in the editor for Idle mode, but Execute still reads it. In
		/// Idle mode, no move AI is changed unless the selection resolves to something.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Target Object")]
		[EditorCondition("moveAIMode", MoveAIMode.Idle)]
        [EditorElseCondition]
		[EditorEndCondition]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			var movingObjects = movingObject.GetObjects(schematic);
            // GetCombatant gives one combatant, so every moving object receives the same target.
            var target = targetObject.GetCombatant(schematic);

            // The two loops are the same except for the SetTarget overload: one gets a Combatant
            // and the other a GameObject.
            if (target != null)
            {
                for (int i = 0; i < movingObjects.Count; i++)
                {
                    var moveAI = ComponentHelper.Get<MoveAIComponent>(movingObjects[i]);
                    if (moveAI != null)
                    {
                        moveAI.SetTarget(target, this.moveAIMode);
                    }
                }
            }
            else
            {
                // This fallback lets a non-combatant object, such as a point in the scene, serve
                // as the target.
                var obj = targetObject.GetObject(schematic);
                if (obj != null)
                {
                    for (int i = 0; i < movingObjects.Count; i++)
                    {
                        var moveAI = ComponentHelper.Get<MoveAIComponent>(movingObjects[i]);
                        if (moveAI != null)
                        {
                            moveAI.SetTarget(obj, this.moveAIMode);
                        }
                    }
                }
            }
            
			schematic.NodeFinished(this.next);
		}
	
	 	public override string GetNodeDetails()
		{
			// Gives, for example, "Guard Hunt Player".
			return this.movingObject.ToString() + " " + 
				this.moveAIMode.ToString() + " " + 
				this.targetObject.ToString();
		}
	}
}

/*
 * Stops the current action of the move AI on each selected game object. Unlike clearing the
 * target, it calls Stop, and objects without a MoveAIComponent are skipped before the flow
 * continues.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;
using UnityEngine;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Stop Move AI",
			    "Stops the current action of a combatant's move AI (e.g. stops hunting).\n" +
				"The move AI's settings will kick in afterwards, e.g. start following waypoints.", "")]
	[NodeInfo("Movement/Move AI")]
	public class StopMoveAINode : BaseSchematicNode
	{
		[EditorTitleLabel("Moving Object")]
		public SchematicObjectSelection movingObject = new SchematicObjectSelection();
			
		public override void Execute(Schematic schematic)
		{
			// The objects are resolved as plain game objects, so the component is looked up on
			// each one, whether it is a combatant or not.
			var gameObjects = movingObject.GetObjects(schematic);
            for (int i = 0; i < gameObjects.Count; i++)
            {
                var moveAI = ComponentHelper.Get<MoveAIComponent>(gameObjects[i]);
                if (moveAI != null)
                {
                    moveAI.Stop();
                }
            }
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.movingObject.ToString();
		}
	}
}

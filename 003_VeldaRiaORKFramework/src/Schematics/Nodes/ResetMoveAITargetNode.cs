/*
 * Clears the current target of the move AI component on each selected game object. It works on any
 * object that carries a MoveAIComponent, not only on combatants.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;
using UnityEngine;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Clear Move AI Target",
			    "Removes a combatant's move AI current target and returns to idle mode.\n" +
				"The move AI's settings will kick in afterwards, e.g. start following waypoints.", "")]
	[NodeInfo("Movement/Move AI")]
	public class ResetMoveAITargetNode : BaseSchematicNode
	{
		[EditorTitleLabel("Moving Object")]
		public SchematicObjectSelection movingObject = new SchematicObjectSelection();
			
		public override void Execute(Schematic schematic)
		{
			// Objects are looked up as plain game objects, and each one is checked for the
			// component on its own.
			var gameObjects = movingObject.GetObjects(schematic);
			for(int i=0;i<gameObjects.Count;i++)
			{
				var moveAI = ComponentHelper.Get<MoveAIComponent>(gameObjects[i]);
				// Objects without a MoveAIComponent are skipped, not treated as an error.
				// ClearTarget is always called with false.
				if(moveAI != null) 
				{ moveAI.ClearTarget(false); }
			}
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.movingObject.ToString();
		}
	}
}

/*
 * Gives the move AI component of each selected object a new waypoint list, or clears its
 * waypoints. Waypoints come either from Vector3 values or from game object selections, and
 * randomOrder is passed along with them. For every moving object, the waypoint sources are
 * evaluated again before SetWaypoints is called, and objects without a MoveAIComponent are
 * skipped.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;
using UnityEngine;
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki.Pooling;
using System.Text;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Set Move AI Waypoints",
			    "Sets or clears the waypoints of a combatant's move AI.",
			    "")]	
	[NodeInfo("Movement/Move AI")]
	public class SetMoveAIWaypointsNode : BaseSchematicNode
	{	
		[EditorTitleLabel("Moving Object")]
		public SchematicObjectSelection movingObject = new SchematicObjectSelection();
						
		[EditorHelp("Clear Waypoints", "Removes all waypoints from the move AI.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Waypoints")]
		public bool clear = false;
		
		[EditorHelp("Random Order", "The waypoints will be used in random order.", "")]
		[EditorCondition("clear", false)]
		public bool randomOrder = false;
		
		[EditorHelp("Use Positions", "Define waypoints using Vector3 position values.\n" +
				"If disabled, waypoints are defined by game objects.")]
		public bool usePositions = false;
		
		/// <summary>
		/// Both arrays start with one entry, and Execute reads every entry of the array that
		/// usePositions picks.
		/// </summary>
		[EditorArray("Add Waypoint", "Adds a waypoint position.", "",
        		"Remove", "Removes this waypoint.", "",
                noRemoveCount=1,
		    	isMove=true, isCopy=true,
			    foldout=true, foldoutText=new string[]{"Waypoint", "Define the waypoint that will be added.", ""})]
		[EditorCondition("usePositions", true)]
		public Vector3Value<SchematicObjectSelection>[] waypointPosition = new Vector3Value<SchematicObjectSelection>[]{
            new Vector3Value<SchematicObjectSelection>()
            };
		
		[EditorArray("Add Waypoint", "Adds a waypoint game object.", "",
        		"Remove", "Removes this waypoint.", "",
                noRemoveCount=1,
		    	isMove=true, isCopy=true,
			    foldout=true, foldoutText=new string[]{"Waypoint", "Define the waypoint that will be added.", ""})]
		[EditorElseCondition]
        [EditorEndCondition(2)]
		public SchematicObjectSelection[] waypoint = new SchematicObjectSelection[]{
            new SchematicObjectSelection()
            };
			
		public override void Execute(Schematic schematic)
		{
			var gameObjects = movingObject.GetObjects(schematic);
            for (int i = 0; i < gameObjects.Count; i++)
            {
                var moveAI = ComponentHelper.Get<MoveAIComponent>(gameObjects[i]);
                if (moveAI != null)
                {
                    // Clearing takes priority: when clear is on, randomOrder and both waypoint
                    // arrays are ignored.
                    if (clear)
                    {
                        moveAI.ClearWaypoints();
                    }
                    else
                    {
                        if (usePositions)
                        {
                            // A new list is built for each moving object, so two movers each get
                            // their own list, made from values read at that moment.
                            var p = new List<Vector3>();
                            for (int n = 0; n < waypointPosition.Length; n++)
                                p.Add(waypointPosition[n].GetValue(schematic));
                            moveAI.SetWaypoints(p, this.randomOrder);
                        }
                        else
                        {
                            List<GameObject> waypoints = null;
                            // With a single entry, that selection's result list is used directly.
                            // Otherwise a list obtained from GameObjectLists gathers all
                            // selections in array order. Two entries yielding [A] and [B, C] give
                            // [A, B, C].
                            if (waypoint.Length == 1)
                            {
                                waypoints = waypoint[0].GetObjects(schematic);
                            }
                            else
                            {
                                waypoints = GameObjectLists.Get();
                                for (int n = 0; n < waypoint.Length; n++)
                                    waypoints.AddRange(waypoint[n].GetObjects(schematic));
                            }
                            moveAI.SetWaypoints(waypoints, this.randomOrder);
                            // The list is handed to GameObjectLists.Add only after SetWaypoints
                            // has been called with it.
                            GameObjectLists.Add(waypoints);
                        }
                    }
                }
            }
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// Waypoint texts are joined with ", ". Two waypoints give, for example, "Guard: A, B",
			// and clearing gives "Guard: Clear".
			var b = new StringBuilder(this.movingObject.ToString());
			if(clear)
				b.Append(": Clear");
			else
			{
				b.Append(": ");
				if(this.usePositions)
				{
                    for (int i = 0; i < waypointPosition.Length; i++)
                    {
                        if (i > 0)
                            b.Append(", ");
                        b.Append(this.waypointPosition[i].ToString());
                    }
				}
				else
				{
                    for (int i = 0; i < waypoint.Length; i++)
                    {
                        if (i > 0)
                            b.Append(", ");
                        b.Append(this.waypoint[i].ToString());
                    }
				}
			}
			return b.ToString();
		}
	}
}

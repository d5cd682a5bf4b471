using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Sets or fades a game object using grid directions.<br />
	/// The directions depend on the used battle grid type, e.g. the 'Square' type
	/// has 4 directions.
	/// </summary>
	[EditorHelp("Grid Direction Rotation", "Sets or fades a game object using grid directions.\nThe directions depend on the used battle grid type, e.g. the 'Square' type has 4 directions.", ""),
	 NodeInfo("Battle/Grid", "Movement/Rotation")]
	public partial class GridDirectionRotationNode : BaseSchematicNode
	{
		/// <summary>
		/// The target object to rotate to.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Target Object"),
		 EditorCondition("type", GridDirectionRotationType.Target), EditorEndCondition, EditorAutoInit]
		public SchematicObjectSelection targetObject;
		
		/// <summary>
		/// Settings for rotating game objects using components.
		/// </summary>
		[EditorCondition("fade", true), EditorAutoInit]
		public RotateComponentSettings componentSettings;
		
		/// <summary>
		/// The time in seconds the rotation will take.
		/// </summary>
		[EditorSeparator,
		 EditorHelp("Time (s)", "The time in seconds used to rotate.")]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> time;
		
		/// <summary>
		/// The interpolation to use for fading.
		/// </summary>
		[EditorHelp("Interpolation", "The interpolation used for fading the rotation.", ""),
		 EditorCondition("interpolate", true), EditorEndCondition(2), EditorAutoInit]
		public Interpolation interpolation;
		
		/// <summary>
		/// The rotation type.
		/// </summary>
		[EditorHelp("Rotation", "Select how the game object will rotate:\n- Nearest: To the nearest grid direction.\n- Left: To the next grid direction at the left side.\n- Right: To the next grid direction at the right side.\n- Target: To the grid direction of a target.", "")]
		public GridDirectionRotationType type = GridDirectionRotationType.Nearest;
		
		/// <summary>
		/// Blocks diagonal rotation in case 'Diagonal Distance 1' is enabled for the square battle grid.
		/// </summary>
		[EditorHelp("Block Diagonal Rotation", "Diagonal cells in square grids will be ignored (when 'Diagonal Distance 1' is enabled in the grid settings).\nThe combatant won't rotate to a diagonal direction (square grids).", "")]
		public bool blockDiagonalRotation = false;
		
		/// <summary>
		/// The game objects to rotate.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Rotating Object")]
		public SchematicObjectSelection rotateObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The time in seconds between rotating the objects.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between rotating two objects.\nOnly used if greater than 0 and more than one object will be rotated.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		
		/// <summary>
		/// Wait for all objects to rotate before executing the next node.
		/// </summary>
		[EditorHelp("Wait Between", "Wait for all objects to start rotating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		
		/// <summary>
		/// Fade the object's rotation over time.
		/// </summary>
		[EditorHelp("Fade Rotation", "The rotation is changed over time to the new rotation.\nIf disabled, the object's rotation is set to the new rotation immediately.", ""),
		 EditorSeparator, EditorTitleLabel("Fade Settings")]
		public bool fade = false;
		
		/// <summary>
		/// Wait for the rotation to finish before executing the next node.
		/// </summary>
		[EditorHelp("Wait", "Wait until the rotation has finished before the next node is executed.", ""),
		 EditorCondition("waitBetween", true), EditorEndCondition]
		public bool wait = false;
		
		/// <summary>
		/// Use interpolation to rotate the object.
		/// </summary>
		[EditorHelp("Interpolate", "Use interpolation to rotate the game object.\nInterpolation enables you to set a fixed amount of degrees to rotate.\nIf disabled, the rotation is used as speed per second (e.g. rotating Y=90 for 2 seconds would rotate the object by 180 degrees).", "")]
		public bool interpolate = false;
		
		
		/// <summary>
		/// Creates the node.
		/// </summary>
		public GridDirectionRotationNode()
		{
		}
		
		/// <summary>
		/// Executes the node based on schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The selection yields a list drawn from a pool; it is either handed to the runtime
			// node or returned to the pool below, never both.
			var list = this.rotateObject.GetObjects(schematic);
			
			// With no objects to rotate, no runtime node is created, so the node must finish here
			// or the schematic would stall.
			if (list.Count > 0)
			{
				// The runtime node is not stored; it keeps itself going through its constructor's
				// Continue call and owns the list from here on.
				new Runtime(this, schematic, list);
				
				// Without 'Wait Between', the schematic moves on at once while the runtime node
				// keeps rotating in the background.
				if (!this.waitBetween)
				{
					schematic.NodeFinished(this.next);
				}
			}
			else
			{
				// The empty list goes back to the pool, since nothing else will hold on to it.
				Maki.Pooling.GameObjectLists.Add(list);
				
				schematic.NodeFinished(this.next);
			}
		}
		
		/// <summary>
		/// Gets the details of the node (for debugging).
		/// </summary>
		/// <returns>Name of the node, that shows the details.</returns>
		public override string GetNodeDetails()
		{
			// Debug text only; e.g. a fade to Left over 0.5 seconds with wait shows as "selection:
			// Fade to Left, 0.5s (wait)".
			return this.rotateObject.ToString() + ": " +
				(this.fade ? "Fade to " + this.type + ", " + this.time + "s " +
				 		(this.wait ? "(wait)" : "")
					: "Set to " + this.type);
		}
		
		/// <summary>
		/// Runtime node.
		/// </summary>
		public partial class Runtime : SchematicRuntimeNode<GridDirectionRotationNode>
		{
			/// <summary>
			/// The list of game objects to rotate.
			/// </summary>
			private List<GameObject>	list;
			/// <summary>
			/// The index of the current object to rotate.
			/// </summary>
			private int					index = 0;
			
			/// <summary>
			/// The target of the rotation.
			/// </summary>
			private GameObject			target;
			
			/// <summary>
			/// The rotation time.
			/// </summary>
			private float				tmpTime = 0.0f;
			
			/// <summary>
			/// The time to wait between rotations.
			/// </summary>
			private float				timeBetween = 0.0f;
			
			
			/// <summary>
			/// Creates the runtime node.
			/// </summary>
			/// <param name="settings">The node's settings.</param>
			/// <param name="schematic">The schematic.</param>
			/// <param name="list">The list of objects to rotate.</param>
			public Runtime(GridDirectionRotationNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
			{
				this.list = list;
				
				// The target is looked up only once, when the node starts, so a target that moves
				// later is not followed to a new object.
				if (GridDirectionRotationType.Target == this.settings.type)
				{
					this.target = this.settings.targetObject.GetObject(schematic);
				}

				// The time field is auto-initialized and may be null; a null time counts as 0
				// seconds.
				this.tmpTime = this.settings.time != null
					? this.settings.time.GetValue(schematic) : 0.0f;
				
				// Read once for the whole run, so every object waits the same spacing between
				// rotations.
				this.timeBetween = this.settings.timeBetweenValue.GetValue(this.schematic);
				
				// Starts rotating the first object right away, inside the constructor.
				this.Continue();
			}
		}
	}
}

/*
 * Schematic nodes that act on game objects and on the player and camera control system. Each
 * Execute reads the node's inspector fields and resolves its targets through a
 * SchematicObjectSelection. It then changes the control system or the components on those objects,
 * and hands the flow back with NodeFinished, or with SetNextNode when an item collector takes
 * over. The Custom Combatant Schematic node creates a Runtime that works through a combatant list
 * one entry at a time. It can wait a delay between entries or wait for each started schematic, and
 * it finishes the node itself only when waitBetween is set. GetNodeDetails returns a short text
 * summary of each node's settings.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using ORK = VeldaRia.ORKFramework;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.ORKFramework.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	// start item collector
	[EditorHelp("Start Item Collector", "Starts an item collector - the schematic continues after the item collection ends.\n" +
	                                    "The selected object must have a correctly set up 'Item Collector' component attached.", "")]
	[NodeInfo("Game Object/Component", "Inventory/Inventory")]
	public class StartItemCollectorNode : BaseSchematicNode
	{
		/// <summary>
		/// Picks the immediate branch in Execute: the collector is only marked as collected and the
		/// schematic continues at once instead of waiting for an interaction.
		/// </summary>
		[EditorHelp("Only Set Collected", "Set the item as collected instead of actually collecting it.\n" +
		                                  "This also destroys the item collector/prefab as if it was collected.\n" +
		                                  "Doesn't work for 'Box' type item collectors.")]
		public bool setCollected = false;
		
		[EditorSeparator]
		[EditorTitleLabel("Item Collector Object")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();

		[EditorSeparator]
		[EditorHelp("Scope", "Select the scope of the 'Item Collector' component that will be used:\n" +
		                     "- In Object: A component attached to the game object.\n" +
		                     "- In Children: A component attached to the game object or any child object.\n" +
		                     "- In Parent: A component attached to the game object or any parent object.\n" +
		                     "- From Root: A component attached to the game object's root or any child object (from the root).", "")]
		[EditorSeparator]
		public ComponentScopeSingle componentScope = ComponentScopeSingle.InChildren;
		
		public override void Execute(Schematic schematic)
		{
			// Only the first ItemCollector found within componentScope is used.
			var collector = this.onObject.GetFirstComponent<ItemCollector>(schematic, this.componentScope);

			if (collector != null)
			{
				// Both branches require a collector, so setCollected has no effect when none was
				// found.
				if (this.setCollected)
				{
					collector.SetCollected();
					
					schematic.NodeFinished(this.next);					
				}
				else
				{
					// The next node is registered before the schematic is handed to the collector.
					// This branch never calls NodeFinished, so moving on is left to the
					// collector's interaction.
					schematic.SetNextNode(this.next);
					collector.StartInteraction(schematic);
				}
			}
			else
			{
				// A missing collector is not treated as an error; the flow simply continues with
				// next.
				schematic.NodeFinished(this.next);
			}
		}
		
		public override string GetNodeDetails()
		{
			return this.onObject.ToString();
		}
	}
	
	// transfer player control
	[EditorHelp("Transfer Player Control", "Transfers player control from the currently controlled game object to a new game object.", "")]
	[NodeInfo("Game Object/Component", "Input")]
	public class TransferPlayerControlNode : BaseSchematicNode
	{
		[EditorHelp("Reset", "Reset the player control to the player group leader.", "")]
		public bool reset = false;
		
		[EditorSeparator]
		[EditorTitleLabel("Object")]
		[EditorCondition("reset", false)]
		[EditorEndCondition]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			// When resetting, onObject is ignored; the editor also hides it through
			// EditorCondition.
			if (this.reset == true)
			{
				ORK.Control.ResetControlledPlayer();
			}
			else
			{
				var obj = this.onObject.GetObject(schematic);
				
				// A null selection leaves the controlled player unchanged, but the node still
				// finishes and continues.
				if (obj != null)
				{
					ORK.Control.ControlledPlayer = obj;
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.reset ? "Reset" : this.onObject.ToString();
		}
	}
	
	// has player control
	[EditorHelp("Has Player Control", "Checks if a game object is currently player controlled.\n" +
	                                  "If the game object has the player controls, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Component", "Input", "Check/Game Object")]
	public class HasPlayerControlNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			// Fails at once when no object is player controlled, so a selection can only succeed
			// if one of its objects is the current controlled player.
			if ((ORK.Control.ControlledPlayer != null) && this.Check(this.onObject.GetObjects(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}		   

		/// <summary>
		/// Returns true on the first non-null entry equal to the controlled player. An empty list
		/// or an all-null list returns false, which leads to the Failed output.
		/// </summary>
		private bool Check(List<GameObject> list)
		{
			for (var n = 0; n < list.Count; n++)
			{
				if ((list[n] != null) && (ORK.Control.ControlledPlayer == list[n].gameObject))
				{
					return true;
				}
			}

			return false;
		}
		
		public override string GetNodeDetails()
		{
			return this.onObject.ToString();
		}
	}

	// change player control type
	[EditorHelp("Change Player Control", "Changes the player control type to a different built-in control or resets to the defined player control.\n" +
	                                     "The selected player control type will use the settings defined in the player control settings in 'Base/Control > Game Controls'.", "")]
	[NodeInfo("Game Object/Component", "Input")]
	public class ChangePlayerControlNode : BaseSchematicNode
	{
		[EditorHelp("Reset", "Reset the player control type to the control defined in the player control settings.", "")]
		public bool reset = false;		
		
		[EditorHelp("Player Control Type", "Select the player control type:\n" +
		                                   "- None: No control is added, you have to add your own components to the player prefab.\n" +
		                                   "- Button: Keyboard/joystick controls are used to move the player.\n" +
		                                   "- Mouse: Mouse/touch controls are used to move the player.\n" +
		                                   "Depending on your control type selection you'll have different settings available.\n\n" +
		                                   "The 'Mouse' control uses raycasting to set the move target.\n" +
		                                   "You can set up areas that block clicks/touches for player movement - add a NoClickMove component " +
		                                   "to a game object with a collider. The bounds are used to check if the clicked/touched position is a valid move position. " +
		                                   "The Y-position of the game object is ignored for the check.", "")]
		[EditorCondition("reset", false)]
		[EditorEndCondition]
		public PlayerControlType type = PlayerControlType.None;
		
		public override void Execute(Schematic schematic)
		{
			if (this.reset == true)
			{
				// On reset the type field is not used; the configured control type is restored.
				ORK.Control.ResetPlayerControlType();
			}
			else
			{
				ORK.Control.PlayerControlType = this.type;
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// The summary shows "Reset" or the selected enum name, matching the branch Execute
			// will take.
			return this.reset ? "Reset" : this.type.ToString();
		}
	}
	
	// change camera control type
	[EditorHelp("Change Camera Control", "Changes the camera control type to a different built-in control or resets to the defined camera control.\n" +
	                                     "The selected camera control type will use the settings defined in the camera control settings in 'Base/Control > Game Controls'.", "")]
	[NodeInfo("Game Object/Component", "Input")]
	public class ChangeCameraControlNode : BaseSchematicNode
	{
		[EditorHelp("Reset", "Reset the camera control type to the control defined in the camera control settings.", "")]
		public bool reset = false;		
		
		[EditorHelp("Camera Control Type", "Select the camera control type:\n" +
		                                   "- None: No control is added to the camera. You have to add a camera control component to the camera in each scene by hand.\n" +
		                                   "- Follow: The camera will follow behind the player.\n" +
		                                   "- Look: The camera will look at the player.\n" +
		                                   "- Mouse: The camera will follow the player. Height and rotation can be changed by mouse/touch control.\n" +
		                                   "- First Person: The camera is linked to the player (or a child object). It can be moved horizontally/vertically (e.g. by mouse).\n" +
		                                   "- Top Down Border: The camera follows the player until the he crosses a border. " +
		                                   "The border is defined using a 'Camera Border' component with a 'Box Collider' in the scene.", "")]
		[EditorCondition("reset", false)]
		[EditorEndCondition]
		public CameraControlType type = CameraControlType.None;
		
		public override void Execute(Schematic schematic)
		{
			if (this.reset == true)
			{
				// Mirrors the player control node: reset ignores type, otherwise the chosen camera
				// control type is assigned directly.
				ORK.Control.ResetCameraControlType();
			}
			else
			{
				ORK.Control.CameraControlType = this.type;
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.reset ? "Reset" : this.type.ToString();
		}
	}
	
	// add player components
	[EditorHelp("Add Player Control", "Adds the player controls that are set up in 'Base/Control > Game Controls' to a game object.\n" +
	                                  "The player controls will be registered with the system.\n" +
	                                  "If a 'No Player Control' component is added to the game object, no player control components will be added.", "")]
	[NodeInfo("Game Object/Component", "Input")]
	public class AddPlayerComponentsNode : BaseSchematicNode
	{
		[EditorTitleLabel("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			// Every non-null object gets the configured control components. The list is passed to
			// Maki.Pooling.GameObjectLists after the loop, and the node keeps no reference to it
			// afterward.
			var list = this.usedObject.GetObjects(schematic);

			for (var n = 0; n < list.Count; n++)
			{
				if (list[n] != null)
				{
					ORK.GameControls.playerControl.AddControlComponent(list[n]);
				}
			}
			
			Maki.Pooling.GameObjectLists.Add(list);

			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
		
		#region --- editor ---

		/// <summary>
		/// Editor-only color used to draw this node in the schematic editor.
		/// </summary>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
		
		#endregion
	}
	
	// remove player components
	[EditorHelp("Remove Player Control", "Removes the player controls that are set up in 'Base/Control > Game Controls' from a game object.\n" +
	                                     "The player controls will be unregistered from the system.\n" +
	                                     "If a 'No Player Control' component is added to the game object, no player control components will be removed.", "")]
	[NodeInfo("Game Object/Component", "Input")]
	public class RemovePlayerComponentsNode : BaseSchematicNode
	{
		[EditorTitleLabel("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			// Same flow as the add node, but each non-null object has the configured control
			// components removed.
			var list = this.usedObject.GetObjects(schematic);

			for (var n = 0; n < list.Count; n++)
			{
				if (list[n] != null)
				{
					ORK.GameControls.playerControl.RemoveControlComponent(list[n]);
				}
			}
			
			Maki.Pooling.GameObjectLists.Add(list);

			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}

		#region --- editor ---

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameNodeColor;
			}
		}
		
		#endregion
	}

	// custom combatant schematic
	[EditorHelp("Custom Combatant Schematic", "Calls matching custom combatant schematics on combatants.", "")]
	[NodeInfo("Machine", "Combatant/Combatant")]
	public class CustomCombatantSchematicNode : BaseSchematicNode
	{
		#region --- inspector properties ---

		/// <summary>
		/// Resolved again for every combatant in Runtime.Continue, not once per execution.
		/// </summary>
		[EditorHelp("Call Key", "Define the key that will be used.\n" +
		                        "Custom schematics on combatants matching this key will be used.", "")]
		public StringValue<SchematicObjectSelection> callKey = new StringValue<SchematicObjectSelection>();
		
		[EditorSeparator]
		[EditorTitleLabel("Combatants")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();

		/// <summary>
		/// Read once in the Runtime constructor. Values of 0 or less make the runtime move to the
		/// next combatant without any delay.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between starging two combatants' custom schematics.\n" +
		                                "Only used if greater than 0 and more than one combatant will be used.", "")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Decides who calls NodeFinished. If false, Execute continues the schematic immediately
		/// and the Runtime never finishes the node. If true, the Runtime finishes it after the last
		/// combatant.
		/// </summary>
		[EditorHelp("Wait Between", "Wait for the custom schematics to be started before executing the next node.\n" +
		                            "If disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		/// <summary>
		/// Only takes effect together with waitBetween. Each started schematic's completion then
		/// advances to the next combatant.
		/// </summary>
		[EditorHelp("Wait", "Wait until a custom schematic finished before the next schematic/node is executed.", "")]
		[EditorCondition("waitBetween", true)]
		[EditorEndCondition]
		public bool wait = false;
		
		#endregion --- inspector properties ---

		public override void Execute(Schematic schematic)
		{
			var list = this.onObject.GetCombatants(schematic);
			
			// A Runtime is only created for a non-empty list, because Continue reads list[0]
			// without a bounds check.
			if (list.Count > 0)
			{
				// The Runtime is not stored. Its constructor starts on the first combatant right
				// away, inside this Execute call.
				new Runtime(this, schematic, list);

				if (this.waitBetween == false)
				{
					schematic.NodeFinished(this.next);
				}
			}
			else
			{
				schematic.NodeFinished(this.next);
			}
		}
		
		public override string GetNodeDetails()
		{
			return this.onObject + ": " + this.callKey;
		}

		/// <summary>
		/// Holds the per-execution state (list, position, delay), so one node's settings can drive
		/// several runs at the same time.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<CustomCombatantSchematicNode>
		{
			private List<Combatant> list;
			/// <summary>
			/// Position of the combatant currently being handled; Finished advances it.
			/// </summary>
			private int index = 0;
			
			private float timeBetween = 0f;
			
			public Runtime(CustomCombatantSchematicNode settings, Schematic schematic, List<Combatant> list) : 
				base(settings, schematic)
			{
				this.list = list;
				
				// Evaluated against the schematic that started this run, once, so every gap in
				// this run uses the same delay.
				this.timeBetween = this.settings.timeBetweenValue.GetValue(this.schematic);
				
				this.Continue();
			}

			/// <summary>
			/// Handles the combatant at index. A null combatant, a missing custom schematic for the
			/// call key, or a schematic that HasSchematic rejects skips straight to Finished.
			/// </summary>
			public override void Continue()
			{
				if (this.list[this.index] != null)
				{
					var schematic = this.list[this.index].Setting.schematicSettings.GetCustomSchematic(
						this.settings.callKey.GetValue(this.schematic));
					
					if ((schematic != null) && schematic.HasSchematic(this.list[this.index]))
					{
						// With waiting on, Finished is given to the started schematic as its
						// callback and this method returns. The next step therefore happens only
						// when that schematic ends.
						if (this.settings.waitBetween && this.settings.wait)
						{
							schematic.StartSchematic(this.list[this.index], this.Finished);
							return;
						}
						else
						{
							// Without waiting, the schematic is started with no callback and
							// Finished runs straight after.
							schematic.StartSchematic(this.list[this.index], null);
						}
					}
				}
				
				this.Finished();
			}
			
			/// <summary>
			/// Moves to the next combatant or ends the run. Example: three combatants with
			/// timeBetween 0.5 start at 0 s, 0.5 s and 1 s when nothing is waited on. After the
			/// last one, index is 3, the list is released and NodeFinished runs only if waitBetween
			/// is set.
			/// </summary>
			public void Finished()
			{
				this.index++;
				
				if (this.index < this.list.Count)
				{
					if (this.timeBetween > 0f)
					{
						// The delay is handed to the schematic's StartContinue with this runtime
						// instead of calling Continue directly.
						this.schematic.StartContinue(this.timeBetween, this);
					}
					else
					{
						this.Continue();
					}
				}
				else
				{
					// Drops the list reference and resets the position once all combatants have
					// been handled.
					this.list = null;
					this.index = 0;

					if (this.settings.waitBetween)
					{
						this.schematic.NodeFinished(this.settings.next);
					}
				}
			}
		}
	}
}

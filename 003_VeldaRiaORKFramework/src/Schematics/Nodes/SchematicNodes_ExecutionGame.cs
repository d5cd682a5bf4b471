/*
 * Schematic nodes for game-level actions: starting key-matched custom schematics on selected-data
 * entries, changing or checking the current area and area type, checking difficulty, ending the
 * game or leaving to the start menu, calling a global custom setting's Use function, and blocking
 * control maps. Each node's Execute does its work and then hands control back through
 * schematic.NodeFinished with the chosen output index. The fork nodes map output slot 0 to the
 * 'Failed' next and slot i to entry i-1, and GetNextName, GetNextCount, GetNext and SetNext all
 * keep that mapping. Only the custom selected data node keeps state between calls, through its
 * nested Runtime, which walks the entries one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Custom Selected Data Schematic", "Calls matching custom schematics on an ability, item or equipment stored in selected data.", "")]
	[NodeInfo(new [] { "Machine", "Value/Selected Data" })]
	public class CustomSelectedDataSchematicNode : BaseSchematicNode
	{
		[EditorHelp("Call Key", "Define the key that will be used.\nCustom schematics on abilities, items or equipment matching this key will be used.", "")]
		public StringValue<SchematicObjectSelection> callKey = new StringValue<SchematicObjectSelection>();
		
		[EditorSeparator]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorSeparator, EditorTitleLabel("Machine Object")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();
		
		[EditorSeparator, EditorTitleLabel("Starting Object")]
		public SchematicObjectSelection onObject2 = new SchematicObjectSelection();
		
		[EditorHelp("Time Between (s)", "The time in seconds between starging two combatants' custom schematics.\nOnly used if greater than 0 and more than one combatant will be used.", ""), EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		
		[EditorHelp("Wait Between", "Wait for the custom schematics to be started before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		
		[EditorHelp("Wait", "Wait until a custom schematic finished before the next schematic/node is executed.", "")]
		[EditorCondition("waitBetween", true), EditorEndCondition]
		public bool wait = false;
		
		public CustomSelectedDataSchematicNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Gathers the selected data as IKeySchematicStarter entries through the
			// SelectedDataHelper.Get conversion.
			List<IKeySchematicStarter> list = this.selectedData.GetSelectedData(schematic, SelectedDataHelper.Get<IKeySchematicStarter>);
			if(list.Count > 0)
			{
				// The Runtime constructor starts the first entry at once, so nothing else needs to
				// be called here.
				new Runtime(this, schematic, list);
				// With waitBetween off, the schematic moves on now while Runtime keeps iterating.
				// Runtime's end only calls NodeFinished when waitBetween is set, so the next node
				// runs once either way.
				if(!this.waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				// An empty list has nothing to start, so the node passes straight on.
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails()
		{
			// For example, the selected data text followed by ": " and the call key text.
			return this.selectedData.ToString() + ": " + this.callKey.ToString();
		}
		
		// Starts the entries in list order, one per Continue call, and advances through Finished,
		// either directly or as the callback of a started schematic.
		public class Runtime : SchematicRuntimeNode<CustomSelectedDataSchematicNode>
		{
			private List<IKeySchematicStarter> list;
			private object machineObject = null;
			private object startingObject = null;
			/// <summary>
			/// Position of the entry that Continue starts next. It is reset to 0 when the run ends.
			/// </summary>
			private int index = 0;
			private float timeBetween = 0.0f;
			
			public Runtime(CustomSelectedDataSchematicNode settings, Schematic schematic, List<IKeySchematicStarter> list) : base(settings, schematic)
			{
				this.list = list;
				// The object is replaced by the selection's combatant only when the selection
				// yields an object. Otherwise null is passed on to the started schematics.
				this.machineObject = this.settings.onObject.GetObject(schematic);
				if(this.machineObject != null)
				{
					this.machineObject = this.settings.onObject.GetCombatant(schematic);
				}
				this.startingObject = this.settings.onObject2.GetObject(schematic);
				if(this.startingObject != null)
				{
					this.startingObject = this.settings.onObject2.GetCombatant(schematic);
				}
				// The delay is read once here, so every gap in this run uses the same value.
				this.timeBetween = this.settings.timeBetweenValue.GetValue(this.schematic);
				this.Continue();
			}
			
			public override void Continue()
			{
				// A null entry starts nothing and falls through to Finished, which only advances
				// the index.
				if(this.list[this.index] != null)
				{
					// Only when both flags are set is Finished passed as the callback and the
					// method returns early, so the next entry waits until this schematic ends.
					// Otherwise the callback is null and Finished runs right away.
					if(settings.waitBetween && settings.wait)
					{
						this.list[this.index].StartKeySchematic(this.settings.callKey.GetValue(this.schematic), machineObject, startingObject, schematic.Variables, this.Finished);
						return;
					}
					else
					{
						this.list[this.index].StartKeySchematic(this.settings.callKey.GetValue(this.schematic), machineObject, startingObject, schematic.Variables, null);
					}
				}
				this.Finished();
			}
			
			public void Finished()
			{
				// Example with 3 entries and timeBetween 0.5: entry 0 starts in the constructor,
				// index becomes 1 and the runtime is handed to StartContinue with 0.5, then the
				// same for entry 2. After the last entry no delay is used.
				index++;
				if(index < list.Count)
				{
					if(timeBetween > 0.0f)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						this.Continue();
					}
				}
				else
				{
					// Clears the references once all entries are done, so this runtime no longer
					// holds the list or the objects.
					machineObject = null;
					startingObject = null;
					list = null;
					index = 0;
					// Without waitBetween, NodeFinished was already called in Execute, so calling
					// it again here is skipped.
					if(this.settings.waitBetween)
					{
						this.schematic.NodeFinished(this.settings.next);
					}
				}
			}
		}
	}
	
	[EditorHelp("Change Area", "Change the area the player currently is in.", "")]
	[NodeInfo("Game/Game")]
	public class ChangeAreaNode : BaseSchematicNode
	{
		[EditorHelp("Area", "Select the area that will be used.", "")]
		public AssetSelection<AreaAsset> area = new AssetSelection<AreaAsset>();
		
		[EditorHelp("Show Notification", "Display the new area notification (as if the player entered an 'Area' component's trigger).\nIf disabled, no notification will be displayed.", "")]
		public bool show = true;
		
		public ChangeAreaNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// When no area asset is selected, null is passed as the area. The show flag decides
			// whether the area notification appears.
			ORK.Game.SetArea(this.area.StoredAsset != null ? this.area.StoredAsset.Settings : null, this.show);
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return this.area.ToString();
		}
	}
	
	[EditorHelp("Area Fork", "Checks the current area.\nIf an added area check is valid, it's next node will be executed.\nIf no area check is valid, 'Failed' will be executed.", "")]
	[NodeInfo(new [] { "Game/Game", "Check/Game" })]
	public class AreaForkNode : BaseSchematicNode
	{
		// Entries are checked in array order, and the first one whose area matches the current
		// area decides the output.
		[EditorArray("Add Area Check", "Add an area check.", "", "Remove", "Remove the area check.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] { "Area Check", "Define the area check that must be valid.", "" })]
		public AreaNextNode[] area = new AreaNextNode[1] { new AreaNextNode() };
		
		public AreaForkNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Starts from the 'Failed' output. The break makes an earlier match win over any later
			// matching entry.
			int nextTemp = next;
			for(int i = 0; i < area.Length; i++)
			{
				if(area[i].area.Is(ORK.Game.Area))
				{
					nextTemp = area[i].next;
					break;
				}
			}
			schematic.NodeFinished(nextTemp);
		}
		
		public override string GetNodeDetails()
		{
			return "";
		}
		
		// Slot 0 is 'Failed' and slot i names entry i-1. For example, index 2 gives "1: " followed
		// by area[1]'s text.
		public override string GetNextName(int index)
		{
			if(index == 0)
			{
				return "Failed";
			}
			else if(index > 0)
			{
				return (index - 1) + ": " + this.area[index - 1].area.ToString();
			}
			return "";
		}
		
		public override int GetNextCount()
		{
			// One output per area check, plus the 'Failed' slot.
			return this.area.Length + 1;
		}
		
		public override int GetNext(int index)
		{
			if(index == 0)
			{
				return next; 
			}
			else if(index > 0)
			{
				return this.area[index - 1].next;
			}
			// Negative indexes have no output.
			return -1;
		}
		
		public override void SetNext(int index, int next)
		{
			if(index == 0)
			{
				this.next = next; 
			}
			else if(index > 0)
			{
				// The index is shifted by one because slot 0 is the node's own next.
				this.area[index - 1].next = next;
			}
		}
	}
	
	[EditorHelp("Area Type Fork", "Checks the current area type.\nIf an added area type check is valid, it's next node will be executed.\nIf no area type check is valid, 'Failed' will be executed.", "")]
	[NodeInfo(new [] { "Game/Game", "Check/Game" })]
	public class AreaTypeForkNode : BaseSchematicNode
	{
		[EditorArray("Add Area Type Check", "Add an area type check.", "", "Remove", "Remove the area check.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] { "Area Type Check", "Define the area type check that must be valid.", "" })]
		public AreaTypeNextNode[] areaType = new AreaTypeNextNode[1] { new AreaTypeNextNode() };
		
		public AreaTypeForkNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			int nextTemp = next;
			// With no current area, no check can pass, so 'Failed' runs.
			if(ORK.Game.Area != null)
			{
				for(int i = 0; i < areaType.Length; i++)
				{
					// Entries without a selected asset are skipped. useSubTypes is passed so that
					// the type check can also accept the entry's sub types.
					if(this.areaType[i].areaType.StoredAsset != null && ORK.Game.Area.IsType(this.areaType[i].areaType.StoredAsset.Settings, areaType[i].useSubTypes))
					{
						nextTemp = areaType[i].next;
						break;
					}
				}
			}
			schematic.NodeFinished(nextTemp);
		}
		
		public override string GetNodeDetails()
		{
			return "";
		}
		
		public override string GetNextName(int index)
		{
			if(index == 0)
			{
				return "Failed";
			}
			else if(index > 0)
			{
				// Same slot mapping as the area fork: index i names areaType[i-1].
				return (index - 1) + ": " + this.areaType[index - 1].areaType.ToString();
			}
			return "";
		}
		
		public override int GetNextCount()
		{
			return this.areaType.Length + 1;
		}
		
		public override int GetNext(int index)
		{
			if(index == 0)
			{
				return next; 
			}
			else if(index > 0)
			{
				return this.areaType[index - 1].next;
			}
			return -1;
		}
		
		public override void SetNext(int index, int next)
		{
			if(index == 0)
			{
				this.next = next; 
			}
			else if(index > 0)
			{
				this.areaType[index - 1].next = next;
			}
		}
	}
	
	[EditorHelp("Check Difficulty", "Checks the game's difficulty.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new [] { "Game/Game", "Check/Game" })]
	public class CheckDifficultyNode : BaseSchematicCheckNode
	{
		public DifficultyCheck difficultyCheck = new DifficultyCheck();
		
		public CheckDifficultyNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// A passing check leads to next ('Success'), otherwise nextFail.
			if(this.difficultyCheck.Check())
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		public override string GetNodeDetails()
		{
			return this.difficultyCheck.ToString();
		}
	}
	
	[EditorHelp("Game Over", "Ends the game and calls the game over screen.", "")]
	[NodeInfo("Game/Game")]
	public class GameOverNode : BaseSchematicNode
	{
		public GameOverNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// The node still reports itself finished after starting the game over.
			ORK.Game.GameOver();
			schematic.NodeFinished(next);
		}
	}
	
	[EditorHelp("Exit To Start Menu", "Exits the game to the start menu scene.", "")]
	[NodeInfo("Game/Game")]
	public class ExitToStartMenuNode : BaseSchematicNode
	{
		public ExitToStartMenuNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// As with game over, the schematic continues to next after the scene load is
			// requested.
			ORK.Game.LoadStartMenuScene();
			schematic.NodeFinished(next);
		}
	}
	
	[EditorHelp("Use Global Custom Settings", "Calls a defined global custom setting's 'Use' function.\nForwards the schematic's local variables and selected data to the 'Use' function.", "")]
	[NodeInfo("Game/Game")]
	public class UseGlobalCustomSettingsNode : BaseSchematicNode
	{
		[EditorHelp("Global Custom Settings", "Select the global custom settings that will be used.")]
		public AssetSelection<GlobalCustomSettingsAsset> customSettings = new AssetSelection<GlobalCustomSettingsAsset>();
		
		[EditorSeparator, EditorTitleLabel("User")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("As Single Object", "Uses a single object.\nIf disabled, uses a list of objects.")]
		public bool asSingleObject = false;
		
		[EditorSeparator, EditorTitleLabel("Target")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
		[EditorHelp("As Single Object", "Uses a single object.\nIf disabled, uses a list of objects.")]
		public bool asSingleObject2 = false;
		
		[EditorHelp("Info", "Define the info text that will be passed to the custom setting's 'Use' function.\nThis can e.g. be used to perform different tasks in the function based on the passed on value.")]
		public StringValue<SchematicObjectSelection> info = new StringValue<SchematicObjectSelection>();
		
		public UseGlobalCustomSettingsNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// When no asset is selected, Use is not called, but the schematic still continues.
			if(this.customSettings.StoredAsset != null)
			{
				List<object> usedList = usedObject.GetAllAsObjects(schematic);
				List<object> usedList2 = usedObject2.GetAllAsObjects(schematic);
				// In single-object mode the first gathered object is passed, or null if there is
				// none. Otherwise the whole list is passed. The info text, the local variables and
				// the selected data are forwarded unchanged.
				this.customSettings.StoredAsset.Settings.Instance.Use(asSingleObject ? (usedList.Count > 0 ? usedList[0] : null) : usedList, asSingleObject2 ? (usedList2.Count > 0 ? usedList2[0] : null) : usedList2, info.GetValue(schematic), schematic.Variables, schematic.SelectedData);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// Multi-line summary of the settings, user, target and info.
			return customSettings.ToString() + ":\nUser: " + usedObject.ToString() + "\nTarget: " + usedObject2.ToString() + "\nInfo: " + info.ToString();
		}
	}
	
	[EditorHelp("Block Control Map", "Blocks or unblocks a control map.\nA blocked control map can't be used.", "")]
	[NodeInfo("Input")]
	public class BlockControlMapNode : BaseSchematicNode
	{
		[EditorHelp("Block/Unblock", "If enabled, the control map will be blocked.\nIf disabled, the control map will be unblocked.", "")]
		public bool block = false;
		
		[EditorHelp("Change", "Select which control maps to change:\n- General State: The general use of control maps.\n- All: All control maps.\n- Defined: A single, defined control ma.")]
		public MapType type = MapType.GeneralState;
		
		[EditorHelp("Control Map", "Select the control map that will be blocked or unblocked.", ""), EditorCondition("type", MapType.Defined), EditorEndCondition]
		public AssetSelection<ControlMapAsset> controlMap = new AssetSelection<ControlMapAsset>();

		public BlockControlMapNode()
		{
			this.executeOnStop = true;
		}
		
		public override void Execute(Schematic schematic)
		{
			if(this.type == MapType.GeneralState)
			{
				// The general state receives 1 to block or -1 to unblock, not a bool.
				ORK.Control.SetBlockControlMaps(block ? 1 : -1);
			}
			else if(MapType.All == this.type)
			{
				// Sets Blocked on each control map from index 0 to Count-1.
				for(int i = 0; i < ORK.ControlMaps.Count; i++)
				{
					ORK.ControlMaps.Get(i).Blocked = block;
				}
			}
			else if(MapType.Defined == this.type)
			{
				// The selection converts to its control map asset, and nothing changes when that
				// yields null.
				ControlMapAsset asset = this.controlMap;
				if(asset != null)
				{
					asset.Settings.Blocked = this.block;
				}
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// For example, "Unblock All" for the All type, or "Block " followed by the selected
			// map for Defined.
			return (block ? "Block " : "Unblock ") + (MapType.Defined == this.type ? controlMap.ToString() : type.ToString());
		}
		
		/// <summary>
		/// Chooses what Execute changes: the general state, every control map, or one selected map.
		/// </summary>
		public enum MapType : int
		{
			GeneralState = 0, All = 1, Defined = 2
		}
	}
}

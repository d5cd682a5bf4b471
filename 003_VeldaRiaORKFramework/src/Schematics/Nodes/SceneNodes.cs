/*
 * Schematic nodes that work on the scene data kept by ORK.Game.Scene: item drops, collected-item
 * and finished-battle flags, spawned combatants, scene IDs and automatic removal. The scene is
 * chosen by a scene name evaluated at run time, or by null to address the global scene data. The
 * check nodes read a flag by scene ID and branch into next or nextFail, with the slots renamed in
 * the editor. All of these nodes use the editor's game-node colour.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Clears the chosen kinds of scene data for the global data, for all scenes, or for one named
	/// scene, then continues.
	/// </summary>
	[EditorHelp("Remove Scene Data", "Item drops, collected item flags, finished battle flags and other scene related data can be removed in a defined scene, or in all scenes.", "")]
	[NodeInfo("Game/Scene")]
	public class RemoveSceneDataNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		public enum Type
		{
			/// <summary>
			/// Global leads Execute to pass null as the scene argument.
			/// </summary>
			Global = 0,
			All = 1,
			/// <summary>
			/// Scene is the only case that evaluates the name field.
			/// </summary>
			Scene = 2
		}
		
		//--------------------------------------------------
		
		[EditorHelp("Scene Type", "Select which scene data will be removed:\n- Global: The global scene data, i.e. data that is shared across all scenes.\n- All: The data of all scenes (excluding the global scene data).\n- Scene: The data of a defined scene.")]
		public Type	type = Type.Scene;
		
		/// <summary>
		/// name is shown and used only while type is Scene.
		/// </summary>
		[EditorSeparator()]
		
		[EditorHelp("Scene Name", "Define the name of the scene that will be used.")]
		[EditorCondition("type", Type.Scene)]
		[EditorEndCondition()]
		public StringValue<SchematicObjectSelection>	name = new StringValue<SchematicObjectSelection>();
		
		/// <summary>
		/// drops, collects, battles and spawner are passed in that order as the four flags of
		/// ClearScene; leaving all false clears nothing.
		/// </summary>
		[EditorHelp("Remove Item Drops", "All item drops in the scene(s) will be removed.", "")]
		[EditorSeparator()]
		public bool 	drops = false;
		[EditorHelp("Remove Collected Items", "All flags of collected items will be removed.\nAlready collected items (using scene ID in the item collector) will reappear when entering the scene(s).", "")]
		public bool 	collects = false;
		[EditorHelp("Remove Finished Battles", "All flags of finished battles will be removed.\nAlready finished battles (using scene ID in the battle component) will reappear when entering the scene(s).", "")]
		public bool 	battles = false;
		[EditorHelp("Remove Spawned Combatants", "Combatants spawned by 'Combatant Spawner' components will be removed.", "")]
		public bool		spawner = false;
		
		//--------------------------------------------------
		
		public override void SetData(DataObject data)
		{
			// After the base fields load, a stored bool named 'all' that is true forces type to
			// All. If it is missing or false, the loaded type is kept.
			base.SetData(data);
			if (data.Contains<bool>("all"))
			{
				bool all = false;
				data.Get("all", ref all);
				if (all)
				{
					this.type = Type.All;
				}
			}
		}
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// The three branches differ only in the scene argument: null for Global, a fixed
			// argument for All, and the evaluated name for Scene.
			if (type == Type.Global)
			{
				ORK.Game.Scene.ClearScene(null, this.drops, this.collects, this.battles, this.spawner);
			}
			else if (Type.All == type)
			{
				ORK.Game.Scene.ClearScene("", this.drops, this.collects, this.battles, this.spawner);
			}
			else
			{
				ORK.Game.Scene.ClearScene(this.name.GetValue(schematic), this.drops, this.collects, this.battles, this.spawner);
			}			
			// Continues after any of the three branches.
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			if (type == Type.Global)
			{
				return "Global scene data";
			}
			else if (Type.All == type)
			{
				return "All scenes";
			}
			else
			{
				// For a single scene the summary is the name value's text.
				return this.name + "";
			}
		}
		
		/// <summary>
		/// Draws the node in the game-node colour.
		/// </summary>
		public override Color EditorColor 
		{ 
			get
			{ 
				return Maki.EditorSettings.gameNodeColor; 
			}
		}
	}
	
	//##########
	
	[EditorHelp("Change Scene ID", "Change the scene ID of item collectors or battles in a defined scene.", "")]
	[NodeInfo("Game/Scene")]
	public class ChangeSceneIDNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		[EditorHelp("Global Scene", "Change the scene ID in the global scene data (shared by all scenes).")]
		public bool	globalScene = false;
		
		/// <summary>
		/// Ignored when globalScene is true.
		/// </summary>
		[EditorHelp("Scene Name", "Define the name of the scene that will be used.")]
		[EditorCondition("globalScene", false)]
		[EditorEndCondition()]
		public StringValue<SchematicObjectSelection>	name = new StringValue<SchematicObjectSelection>();
		
		/// <summary>
		/// Each entry describes one scene ID change. The entries are applied in array order, and an
		/// empty array changes nothing.
		/// </summary>
		[EditorArray("Add Scene ID", "Adds a scene ID that will be changed.", "", "Remove", "Removes this scene ID.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] { "Scene ID", "Define the scene ID, type and if the scene ID will be set or removed.", "" })]
		public SceneIDChange<SchematicObjectSelection>[]	sceneID = new SceneIDChange<SchematicObjectSelection>[0];
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// The scene name is resolved once before the loop, so every entry gets the same name,
			// or null for the global data.
			string name = this.globalScene ? null : this.name.GetValue(schematic);
			for (int i = 0; i < sceneID.Length; i++)
			{
				// Each entry applies itself and receives the schematic so it can evaluate its own
				// values.
				this.sceneID[i].Change(name, schematic);
			}
			// Continues after all entries have been applied.
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			// The summary shows either the global label or the scene name.
			return this.globalScene ? "Global scene data" : this.name + "";
		}
		
		public override Color EditorColor 
		{ 
			get
			{ 
				return Maki.EditorSettings.gameNodeColor; 
			}
		}
	}
	
	//##########
	
	[EditorHelp("Is Item Collected", "Checks if an item in a scene (identified via scene ID) has been collected.\nIf the item has been collected, 'Collected' will be executed, otherwise 'Not Collected'.", "")]
	[NodeInfo(new string[] { "Game/Scene", "Check/Game" })]
	public class IsItemCollectedNode : BaseSchematicCheckNode
	{
		//--------------------------------------------------
		
		[EditorHelp("Global Scene", "Change the scene ID in the global scene data (shared by all scenes).")]
		public bool		globalScene = false;
		
		// Ignored when globalScene is true; null is passed instead.
		[EditorHelp("Scene Name", "Define the name of the scene that will be used.")]
		[EditorCondition("globalScene", false)]
		[EditorEndCondition()]
		public StringValue<SchematicObjectSelection>	name = new StringValue<SchematicObjectSelection>();
		
		// The scene ID is entered as a float value and truncated when read.
		[EditorSeparator()]
		
		[EditorTitleLabel("Scene ID")]
		public FloatValue<SchematicObjectSelection>		sceneID = new FloatValue<SchematicObjectSelection>();
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// The float scene ID is cast to int, which truncates toward zero, so 3.9 checks ID 3.
			// The scene argument is null for the global data.
			bool collected = ORK.Game.Scene.IsItemCollected(this.globalScene ? null : this.name.GetValue(schematic), (int)this.sceneID.GetValue(schematic));
			
			// Collected goes to next and not collected to nextFail.
			if (collected)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return (this.globalScene ? "Global scene data" : this.name + "") + ": " + this.sceneID;
		}
		
		// Renames the check node's two slots: 0 is the success path, 1 the fail path.
		public override string GetNextName (int index)
		{
			if (index == 0)
			{
				return "Collected";
			}
			else if (index == 1)
			{
				return "Not Collected";
			}
			return "";
		}
		
		// Draws the node in the game-node colour.
		public override Color EditorColor 
		{ 
			get
			{ 
				return Maki.EditorSettings.gameNodeColor; 
			}
		}
	}
	
	//##########
	
	[EditorHelp("Is Battle Finished", "Checks if a battle in a scene (identified via scene ID) has been finished.\nIf the battle has been finished, 'Finished' will be executed, otherwise 'Not Finished'.", "")]
	[NodeInfo(new string[] { "Game/Scene", "Check/Game" })]
	public class IsBattleFinishedNode : BaseSchematicCheckNode
	{
		//--------------------------------------------------
		
		[EditorHelp("Global Scene", "Change the scene ID in the global scene data (shared by all scenes).")]
		public bool		globalScene = false;
		
		// Ignored when globalScene is true.
		[EditorHelp("Scene Name", "Define the name of the scene that will be used.")]
		[EditorCondition("globalScene", false)]
		[EditorEndCondition()]
		public StringValue<SchematicObjectSelection>	name = new StringValue<SchematicObjectSelection>();
		
		[EditorSeparator()]
		
		[EditorTitleLabel("Scene ID")]
		public FloatValue<SchematicObjectSelection>		sceneID = new FloatValue<SchematicObjectSelection>();
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// Works like the item check: the ID is truncated to int and null selects the global
			// data, but this reads the finished-battle flag instead.
			bool finished = ORK.Game.Scene.IsBattleFinished(this.globalScene ? null : this.name.GetValue(schematic), (int)this.sceneID.GetValue(schematic));
			
			// Finished goes to next and not finished to nextFail.
			if (finished)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return (this.globalScene ? "Global scene data" : this.name + "") + ": " + this.sceneID;
		}
		
		// Slot 0 is 'Finished' and slot 1 is 'Not Finished'; any other index has no name.
		public override string GetNextName (int index)
		{
			if (index == 0)
			{
				return "Finished";
			}
			else if (index == 1)
			{
				return "Not Finished";
			}
			return "";
		}
		
		public override Color EditorColor 
		{ 
			get
			{ 
				return Maki.EditorSettings.gameNodeColor; 
			}
		}
	}
	
	//##########
	
	[EditorHelp("Block Scene Auto Remove", "Blocks or unblocks the auto removal of scene data (according to the 'Save Game Menu' settings).\nBlocking auto removal will prevent the individual counters from decreasing and clearing the scene data.\nE.g. use this node when you perform scene changes during battle transitions or cut-scenes that shouldn't impact respawning of items or battles.", "")]
	[NodeInfo("Game/Scene")]
	public class BlockSceneAutoRemoveNode : BaseSchematicNode
	{
		//--------------------------------------------------
		
		[EditorHelp("Block/Unblock", "If enabled, blocks auto removal of scene data.\nIf disabled, unblocks auto removal of scene data.", "")]
		public bool block = false;
		
		//--------------------------------------------------
		
		public override void Execute (Schematic schematic)
		{
			// A direct assignment, so a later run with block false lifts the block again.
			ORK.Game.Scene.BlockSceneAutoRemove = this.block;
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			return this.block ? "Block" : "Unblock";
		}
		
		public override Color EditorColor 
		{ 
			get
			{ 
				return Maki.EditorSettings.gameNodeColor; 
			}
		}
	}
}

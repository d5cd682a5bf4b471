using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node implementation.
	/// </summary>
	[EditorHelp("Create Player Group", "Creates a new player group.\n"
	                            + "If a group with the defined ID already exists, no new group will be created.\n"
	                            + "A player group with ID 0 will be created at the start of the game - this is the default player group.", "")]
	[NodeInfo("Group/Player Group")]
	public class CreatePlayerGroupNode : BaseSchematicNode
	{
		[EditorHelp("Group ID", "The ID of the group that will be created.\n"
			+ "Requires an ID above 0.", "")]
		public FloatValue<SchematicObjectSelection> groupID = new FloatValue<SchematicObjectSelection>(1f);

		/// <summary>
		/// Sets the node data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Loads an old stored integer "id" into the float value field when that key is
			// present; otherwise the serialized field stays as it is.
			if (data.Contains<int>("id") == true)
			{
				int id = 1;
				data.Get<int>("id", ref id);
				this.groupID = new FloatValue<SchematicObjectSelection>(id);
			}
		}
	
		/// <summary>
		/// Execute node on a schematic.
		/// </summary>
		/// <param name="schematic">Schematic executing.</param>
		public override void Execute(Schematic schematic)
		{
			// The float value is cast to int, which truncates it, e.g. 2.9 becomes 2. Values below
			// 1 are raised to 1, so ID 0, the default group, is never created here.
			int id = (int)this.groupID.GetValue(schematic);
			if (id < 1)
			{
				id = 1;
			}

			ORK.Game.PlayerHandler.AddGroup(id);

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Returns the node details for the editor display.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return "Group ID: " + this.groupID;
		}
	}




	/// <summary>
	/// Node implementation.
	/// </summary>
	[EditorHelp("Remove Player Group", "Removes the player group with the defined ID.\n"
		+ "The default player group (ID 0) can't be removed.\n"
		+ "If the removed group is the active player group, the default group will be set to active group.", "")]
	[NodeInfo("Group/Player Group")]
	public class RemovePlayerGroupNode : BaseSchematicNode
	{
		[EditorHelp("Group ID", "The ID of the group that will be removed.\nRequires an ID above 0.", "")]
		public FloatValue<SchematicObjectSelection> groupID = new FloatValue<SchematicObjectSelection>(1f);

		/// <summary>
		/// Sets the node data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<int>("id") == true)
			{
				int id = 1;
				data.Get<int>("id", ref id);
				this.groupID = new FloatValue<SchematicObjectSelection>(id);
			}
		}
	
		/// <summary>
		/// Execute node on a schematic.
		/// </summary>
		/// <param name="schematic">Schematic executing.</param>
		public override void Execute(Schematic schematic)
		{
			// As with creation, values below 1 become 1, so this node never asks to remove group
			// 0; a value of 0 or -3 removes group 1 instead.
			int id = (int)this.groupID.GetValue(schematic);
			if (id < 1)
			{
				id = 1;
			}

			ORK.Game.PlayerHandler.RemoveGroup(id);

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Returns the node details for the editor display.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return "Group ID: " + this.groupID;
		}
	}
	



	/// <summary>
	/// Node implementation.
	/// </summary>
	[EditorHelp("Change Active Group", "Changes the active player group.\n"
		+ "The default player group has ID 0.\n"
		+ "When changing the active group, the old group will be removed from the scene and "
			+ "the new group will be spawned at the position of the old player.", "")]
	[NodeInfo("Group/Player Group")]
	public class ChangeActiveGroupNode : BaseSchematicNode
	{
		[EditorHelp("Group ID", "The ID of the group that will be the new active group.\nRequires an ID of 0 or above.", "")]
		public FloatValue<SchematicObjectSelection> groupID = new FloatValue<SchematicObjectSelection>(0f);

		[EditorHelp("Spawn New Group", "Spawn the new active player group.\nWill spawn at the position of the old player group's leader.")]
		public bool spawnNewGroup = true;
	
		[EditorHelp("Destroy Old Group", "Destroy the spawned game objects of the old player group.")]
		public bool destroyOldGroup = true;

		/// <summary>
		/// Sets the node data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<int>("id") == true)
			{
				int id = 0;
				data.Get<int>("id", ref id);
				this.groupID = new FloatValue<SchematicObjectSelection>(id);
			}
		}
	
		/// <summary>
		/// Execute node on a schematic.
		/// </summary>
		/// <param name="schematic">Schematic executing.</param>
		public override void Execute(Schematic schematic)
		{
			// Here 0 is a valid ID for the default group, so only negative values are clamped,
			// e.g. -2 becomes 0.
			int id = (int)this.groupID.GetValue(schematic);
			if (id < 0)
			{
				id = 0;
			}

			// The spawn and destroy flags are passed straight through, so the handler decides how
			// the old and new groups are placed in the scene.
			ORK.Game.PlayerHandler.SetActiveGroup(id, this.spawnNewGroup, this.destroyOldGroup);

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Returns the node details for the editor display.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return "Group ID: " + this.groupID;
		}
	}



	/// <summary>
	/// Node implementation.
	/// </summary>
	[EditorHelp("Check Player Group", "Checks if a group with a defined ID exists.\n"
		+ "If the group exists, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Group/Player Group", "Check/Group")]
	public class CheckPlayerGroupNode : BaseSchematicCheckNode
	{
		[EditorHelp("Group ID", "The ID of the group that will be checked.\nRequires an ID of 0 or above", "")]
		public FloatValue<SchematicObjectSelection> groupID = new FloatValue<SchematicObjectSelection>(0f);

		[EditorHelp("Is Active Group", "Checks if the group with the defined ID is the active player group.\n"
			+ "If disabled, only the existence of the group is checked.", "")]
		[EditorSeparator]
		public bool isActive = false;

		/// <summary>
		/// Sets the node data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<int>("id") == true)
			{
				int id = 0;
				data.Get<int>("id", ref id);
				this.groupID = new FloatValue<SchematicObjectSelection>(id);
			}
		}
	
		/// <summary>
		/// Execute node on a schematic.
		/// </summary>
		/// <param name="schematic">Schematic executing.</param>
		public override void Execute(Schematic schematic)
		{
			// Negative IDs are clamped to 0, so they check the default group, which is expected to
			// exist.
			int id = (int)this.groupID.GetValue(schematic);
			if (id < 0)
			{
				id = 0;
			}

			// The flag picks exactly one test: with 'Is Active Group' only the active state is
			// checked, otherwise only whether the group exists.
			if ((this.isActive == true && ORK.Game.PlayerHandler.IsActiveGroup(id))
				|| (this.isActive == false && ORK.Game.PlayerHandler.GroupExists(id)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Returns the node details for the editor display.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return "Group ID: " + this.groupID;
		}
	}







	/// <summary>
	/// Node implementation.
	/// </summary>
	[EditorHelp("Set Player Group", "Uses a combatant's group as a player group of a defined group ID.\n"
		+ "The previous group of the group ID will be removed and replaced with the new group.\n"
		+ "When changing the active group, the old group will be removed from the scene and the new "
		+ "group will be spawned at the position of the old player.", "")]
	[NodeInfo("Group/Player Group")]
	public class SetPlayerGroupNode : BaseSchematicNode
	{
		[EditorHelp("Group ID", "The ID of the group that will be replaced with the combatant's group.\n"
					+ "Requires an ID of 0 or above.", "")]
		public FloatValue<SchematicObjectSelection> groupID = new FloatValue<SchematicObjectSelection>(0f);

		[EditorHelp("Destroy Old Group", "Destroy the spawned game objects of the old player group.")]
		public bool destroyOldGroup = true;

		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// Execute node on a schematic.
		/// </summary>
		/// <param name="schematic">Schematic executing.</param>
		public override void Execute(Schematic schematic)
		{
			var combatant = this.usedObject.GetCombatant(schematic);
			// Without a combatant or a group, nothing is replaced, but the node still continues on
			// its single output.
			if (combatant != null && combatant.Group != null)
			{
				int id = (int)this.groupID.GetValue(schematic);
				if (id < 0)
				{
					id = 0;
				}
				// Group 0 is allowed here, so the default group can be replaced by the combatant's
				// group.
				ORK.Game.PlayerHandler.SetGroup(id, combatant.Group, destroyOldGroup);
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Returns the node details for the editor display.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return "Group ID: " + this.groupID + ", " + this.usedObject;
		}
	}
}

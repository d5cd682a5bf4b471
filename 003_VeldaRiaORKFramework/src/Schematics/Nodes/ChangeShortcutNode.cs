using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Changes shortcut slots of every combatant from the object selection. With selected data, one
	/// shortcut goes into the configured slot. Otherwise each assignment in the array is applied.
	/// </summary>
	[EditorHelp("Change Shortcut", "A combatant's or group's shortcuts will be changed.", "")]
	[NodeInfo("Combatant/Shortcut")]
	public class ChangeShortcutNode : BaseSchematicNode
	{
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		/// <summary>
		/// The selected data.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData;

		[EditorSeparator]
		[EditorAutoInit]
		/// <summary>
		/// The shortcut.
		/// </summary>
		public ShortcutSlotValue<SchematicObjectSelection> slot;

		[EditorTitleLabel("Combatant")]
		/// <summary>
		/// The person object.
		/// </summary>
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use Selected Data", "Use a shortcut stored in selected data.", 
			"")]
		[EditorSeparator]
		/// <summary>
		/// Flag for using selected data.
		/// </summary>
		public bool useSelectedData = false;

		[EditorElseCondition]
		[EditorEndCondition]
		[EditorArray("Add Shortcut", "Adds a shortcut.", "",
			"Remove", "Removes this shortcut.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] {"Shortcut", 
				"The selected shortcut slot will be assigned with the defined shortcut.", ""})]
		/// <summary>
		/// The shortcut assignment.
		/// </summary>
		public ShortcutSlotValueAssignment<SchematicObjectSelection>[] shortcut 
			= new ShortcutSlotValueAssignment<SchematicObjectSelection>[0];

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Combatants are resolved once for both modes, and null entries are skipped.
			List<Combatant> list = this.usedObject.GetCombatants(schematic);
			
			if(this.useSelectedData)
			{
				// Only a single shortcut is taken from selected data, and it may be null.
				IShortcut shortcut = this.selectedData.GetSelectedDataSingle(schematic, ORKSelectedDataHelper.GetShortcut);
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] != null)
					{
						// Each combatant gets its own copy with the same quantity, so no instance
						// is shared between combatants. A null shortcut is passed on as null.
						this.slot.SetShortcut(list[i], shortcut != null ? shortcut.GetCopy(shortcut.Quantity) : shortcut, schematic);
					}
				}
			}
			else
			{
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] != null)
					{
						// All assignments are applied to each combatant in array order. An empty
						// array changes nothing.
						for(int j = 0; j < shortcut.Length; j++)
						{
							this.shortcut[j].Assign(list[i], schematic);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}

	/// <summary>
	/// CheckShortcutNode schematic node.
	/// </summary>
	[EditorHelp("Check Shortcut", "Checks a combatant's or group's shortcut.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Combatant/Shortcut", "Check/Combatant")]
	public class CheckShortcutNode : BaseSchematicCheckNode
	{
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		/// <summary>
		/// The selected data.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData;

		[EditorSeparator]
		[EditorAutoInit]
		/// <summary>
		/// The shortcut.
		/// </summary>
		public ShortcutSlotValue<SchematicObjectSelection> slot;

		[EditorTitleLabel("Combatant")]
		/// <summary>
		/// The person object.
		/// </summary>
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use Selected Data", "Use a shortcut stored in selected data.",
			"")]
		[EditorSeparator]
		/// <summary>
		/// Flag for using selected data.
		/// </summary>
		public bool useSelectedData = false;

		[EditorSeparator]
		[EditorTitleLabel("Check Shortcut")]
		[EditorElseCondition]
		[EditorEndCondition]
		/// <summary>
		/// The shortcut slot.
		/// </summary>
		public ShortcutSlotValueAssignment<SchematicObjectSelection> shortcut 
			= new ShortcutSlotValueAssignment<SchematicObjectSelection>();

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The combatants are resolved when the node runs, and the result picks Success or
			// Failed.
			if(this.Check(schematic, this.usedObject.GetCombatants(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// True as soon as one non-null combatant matches. An empty list or an all-null list
		/// returns false.
		/// </summary>
		private bool Check(Schematic schematic, List<Combatant> list)
		{
			if(this.useSelectedData)
			{
				// This may be null, and a null shortcut is still compared against each combatant's
				// slot.
				IShortcut shortcut = this.selectedData.GetSelectedDataSingle(schematic, ORKSelectedDataHelper.GetShortcut);
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] != null && this.slot.IsShortcut(list[i], shortcut, schematic))
					{
						return true;
					}
				}
			}
			else
			{
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] != null && this.shortcut.Check(list[i], schematic))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject + ": " + (this.useSelectedData ? this.selectedData.ToString() : this.shortcut.ToString());
		}
	}

	/// <summary>
	/// Check Selected Data Shortcut schematic node.
	/// </summary>
	[EditorHelp("Check Selected Data Shortcut", "Checks a shortcut stored in selected data.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Combatant/Shortcut", "Check/Combatant")]
	public class CheckSelectedDataShortcutNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The selected data.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Check")]
		/// <summary>
		/// The shortcut.
		/// </summary>
		public ShortcutCheck check = new ShortcutCheck();

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// A null shortcut is handed to the check unchanged.
			IShortcut shortcut = this.selectedData.GetSelectedDataSingle(schematic, ORKSelectedDataHelper.GetShortcut);
			if(this.check.Check(shortcut))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.selectedData + ": " + this.check;
		}
	}
}

/*
 * Fills selected data with the items of 'Item Collector' components found on the used object
 * within the chosen scope, or clears it. Each collector contributes either its single Item or,
 * when it has none, every entry of its item box inventory. All contributions are merged into one
 * list, which dataChange applies once. The node then always hands control to the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Select Item Collector", "Uses items from 'Item Collector' components as selected data.", "")]
	[NodeInfo("Value/Selected Data", "Inventory/Inventory")]
	public class SelectItemCollectorNode : BaseSchematicNode
	{
		/// <summary>
		/// Its change type decides between clearing selected data and gathering items from
		/// collectors.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>();
		[EditorSeparator]
		[EditorTitleLabel("Item Collector")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		[EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of 'Item Collector' components that will be used:\n" +
							 "- Single: A single collector attached to the game object.\n" +
							 "- In Children: A single collector attached to the game object or any child object.\n" +
							 "- In Parent: A single collector attached to the game object or any parent object.\n" +
							 "- From Root: A single collector attached to the game object's root or any child " +
							 "object (from the root).\n" +
							 "- All: All collectors attached to the game object.\n" +
							 "- All In Children: All collectors attached to the game object and child objects.\n" +
							 "- All In Parent: All collectors attached to the game object and parent objects.\n" +
							 "- All From Root: All collectors attached to the game object's root and child objects " +
							 "(from the root).", "")]
		[EditorSeparator]
		public ComponentScope scope = ComponentScope.Single;
		
		//--------------------------------------------------

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic that calls this node.</param>
		public override void Execute(Schematic schematic)
		{
			if(ListChangeType.Clear == this.dataChange.changeType)
			{
				// Clearing needs no collectors, so the change is applied with a null list.
				this.dataChange.Change(null, schematic);
			}
			else
			{
				var list = new List<IShortcut>();
				// May return several collectors when the scope is one of the All variants, and
				// their items are appended in the returned order.
				var itemCollectors = this.usedObject.GetAllComponents<ItemCollector>(schematic, this.scope);

				for(var i = 0; i < itemCollectors.Count; i++)
				{
					if(itemCollectors[i] != null)
					{
						// A collector's single Item takes precedence: its item box is not read
						// when Item is set.
						if(itemCollectors[i].Item != null)
						{
							list.Add(itemCollectors[i].Item);
						}
						else if(itemCollectors[i].ItemBox != null)
						{
							// Appends the whole inventory into the shared list through the ref
							// parameter, using the fixed flag values passed here.
							itemCollectors[i].ItemBox.Inventory.GetAll(true, false, true, true, null,
								true, true, true, null, true, ref list);
						}
					}
				}

				// Applied even when no collector yielded anything, so an empty list still reaches
				// dataChange.
				this.dataChange.Change(list, schematic);
			}
			
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Returns the node details.
		/// </summary>
		/// <returns>The details.</returns>
		public override string GetNodeDetails()
		{
			// Only the change text is shown for Clear; otherwise the used object's text is added
			// after a space.
			return this.dataChange.ToString() + (this.dataChange.IsClear == true ? "" : " " +
				this.usedObject.ToString());
		}

		/// <summary>
		/// The color of the node in the editor.
		/// </summary>
		/// <value>The editor color.</value>
		public override UnityEngine.Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}
}

/*
 * Check node that reads item shortcuts from the configured selected data and tests each one's use
 * count against a value check. It passes when one or all of them match, depending on the Needed
 * setting. Execute gathers the list, DoCheck decides, and the result picks the Success or Failed
 * path.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Item Use Count", "Checks the use count of items stored in selected data.\n" +
				"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Inventory/Inventory", "Check/Inventory")]
	public class CheckItemUseCountNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		
		[EditorHelp("Needed", "Either all or only one of the items use count check must be valid.", "")]
		public Needed needed = Needed.One;
		
		[EditorSeparator]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			var list = this.selectedData.GetSelectedData<ItemShortcut>(schematic, ORKSelectedDataHelper.GetItems);
			if (this.DoCheck(list, schematic))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Returns as soon as the outcome is fixed: with One on the first match, with All on the
		/// first mismatch. For example, with use counts 3 and 0 and a check of greater than 0, One
		/// returns true at index 0 and All returns false at index 1.
		/// </summary>
		private bool DoCheck(List<ItemShortcut> list, Schematic schematic)
		{
			// An empty list yields false for both One and All.
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (this.check.Check(list[i].UseCount, schematic))
					{
						if (Needed.One == this.needed)
						{
							return true;
						}
					}
					else if (this.needed == Needed.All)
					{
						return false;
					}
				}
				
				if (this.needed == Needed.All)
				{
					return true;
				}
			}
			return false;
		}
		
		public override string GetNodeDetails()
		{
			return this.selectedData.ToString() + ": " + this.check.ToString();
		}
	}
}

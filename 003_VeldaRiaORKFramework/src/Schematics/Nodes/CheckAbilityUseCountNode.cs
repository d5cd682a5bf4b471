using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Checks a value on the use counts of abilities stored in selected data.
	/// </summary>
	[EditorHelp("Check Ability Use Count", "Checks the use count of abilities stored in selected data.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Combatant/Ability", "Check/Combatant")]
	public class CheckAbilityUseCountNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Needed", "Either all or only one of the abilities use count check must be valid.")]
		public Needed needed = Needed.One;
		[EditorSeparator]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();


		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that called this node.</param>
		public override void Execute(Schematic schematic)
		{
			List<AbilityShortcut> list = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
			if (this.DoCheck(list, schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Values the check.
		/// </summary>
		/// <returns><c>true</c>, if check was valided, <c>false</c> otherwise.</returns>
		/// <param name="list">List.</param>
		/// <param name="schematic">Schematic.</param>
		private bool DoCheck(List<AbilityShortcut> list, Schematic schematic)
		{
			// An empty selection always fails, for both One and All.
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// One stops at the first ability that passes. All stops at the first one that
					// fails, so later abilities are not checked.
					if (this.check.Check(list[i].UseCount, schematic) == true)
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
				// Reaching this point with All means every ability passed. With One it means none
				// did, so the result is false.
				if (this.needed == Needed.All)
				{
					return true;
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
			return this.selectedData.ToString() + ": " + this.check.ToString();
		}
	}
}

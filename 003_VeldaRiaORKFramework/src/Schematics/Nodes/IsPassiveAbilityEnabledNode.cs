/*
 * Branches a schematic on whether the passive abilities held in selected data are enabled,
 * requiring either one or all of them to pass. DoCheck walks the list and returns as soon as the
 * outcome is known. Execute follows the success or failed link based on its result.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Checks if passive abilities stored in selected data are enabled.
	/// </summary>
	[EditorHelp("Is Passive Ability Enabled", "Checks if passive abilities stored in selected data are enabled.\nOnly passive abilities that are not 'Always Enabled' will result in valid checks.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", ""), NodeInfo("Value/Selected Data", "Combatant/Ability")]
	public class IsPassiveAbilityEnabledNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Needed", "Either all or only one of the passive abilities must be enabled."), EditorSeparator]
		public Needed needed = Needed.One;


		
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
		/// An ability passes only if it is both toggleable and enabled. With One, the first pass
		/// returns true; with All, the first failure returns false. An empty list fails in both
		/// modes. Example: All over an enabled toggleable ability and a non-toggleable one fails on
		/// the second ability.
		/// </summary>
		private bool DoCheck(List<AbilityShortcut> list, Schematic schematic)
		{
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].IsPassiveToggleable == true && list[i].IsPassiveEnabled == true)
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
				// Reaching here in All mode means no ability failed; in One mode it means none
				// passed, so it falls through to false.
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
			return this.selectedData.ToString();
		}
	}
}

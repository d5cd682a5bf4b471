/*
 * Orders candidate combatants by one status value, chosen as an asset and read as the configured
 * usedValue kind, lowest first unless inverseOrder is set. Sorting happens in place on the list
 * the caller passes, and the single-target path returns the first entry, or null for an empty
 * list. Unlike the distance types, the sort key does not depend on the action's user.
 */
namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using Makinom;
	[EditorSettingInfo("Status Value Sorted", "The targets are sorted by a defined status value.\nSingle targeting uses the target with the lowest/highest value.")]
	public class StatusValueSortedCustomTargetType : BaseCustomTargetType
	{
		/// <summary>
		/// Both target methods pass StoredAsset.Settings straight to the sorter, so a status must
		/// be selected before either of them is called.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be used to sort.\nThe combatants will be sorted from lowest to highest value.", "")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		[EditorHelp("Used Value", "Select which value will be used:\n- Current Value: The current value of the status value.\n- Base Value: The base value of the status value (without bonuses).\n- Min Value: The minimum value of the status value.\n- Max Value: The maximum value of the status value.\n- Display Value: The currently displayed value of the status value (e.g. when using 'Count To Value').\n- Preview Value: The preview value, displaying changes when an equipment would be equipped.\n- Preview Max Value: The preview maximum value, displaying changes when an equipment would be equipped.\n- Preview Min Value: The preview minimum value, displaying changes when an equipment would be equipped.\n- Last Change Value: The last value used to change the status value.\n- Last Combined Change Value: The combined value of the last changes to the status value.\n- Last Combined Change Value Positive: The combined value of the last positive changes to the status value.\n- Last Combined Change Value Negative: The combined value of the last negative changes to the status value.", "")]
		public StatusValueGetValue usedValue = StatusValueGetValue.CurrentValue;
		[EditorHelp("Inverse Order", "Inverse the sorting - sorts from highest to lowest value.", "")]
		public bool inverseOrder = false;
		public StatusValueSortedCustomTargetType()
		{
		}
		public override string ToString()
		{
			// Builds the editor label from the selection; with inverseOrder true it is "Highest "
			// followed by the selection's string form.
			return (this.inverseOrder ? "Highest " : "Lowest ") + this.status;
		}
		public override Combatant GetSingleTarget(BaseAction action, List<Combatant> targets)
		{
			if (targets.Count > 0)
			{
				// Example with inverseOrder false and values 30, 10, 20: the list becomes 10, 20,
				// 30, and the combatant holding 10 is returned.
				targets.Sort(new StatusValueSorter(this.status.StoredAsset.Settings, this.usedValue, this.inverseOrder));
				return targets[0];
			}
			return null;
		}
		public override List<Combatant> GetGroupTarget(BaseAction action, List<Combatant> targets)
		{
			// Returns the same list object, now in sorted order, so any caller that kept a
			// reference sees the change.
			targets.Sort(new StatusValueSorter(this.status.StoredAsset.Settings, this.usedValue, this.inverseOrder));
			return targets;
		}
	}
}

using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value distribution points.
	/// </summary>
	public class StatusValueDistributionPoints : BaseData
	{
		[EditorHelpAttribute("Point Type", "Select where the available distribution points come from:" +
			"\n- Value: A defined value." +
			"\n- Experience: An 'Experience' type status value." +
			"\n- Item: The quantity of an item, equipment, etc.", "")]
		/// <summary>
		/// The type of the distribution points.
		/// </summary>
		public StatusValueDistributionPointsType type = StatusValueDistributionPointsType.Experience;
		
		[EditorHelpAttribute("Consume", "The points will be consumed when accepting the distribution.", "")]
		[EditorConditionAttribute("type", StatusValueDistributionPointsType.Value)]
		[EditorElseConditionAttribute]
		[EditorEndConditionAttribute]
		/// <summary>
		/// If points should be consume when accepting the distribution.
		/// </summary>
		public bool consume = true;
		
		[EditorHelpAttribute("Use All Points", "All available distribution points have to be used.\nThe distribution can only be accepted when all points have been distributed.", "")]
		/// <summary>
		/// Have to use all available points when accepting the distribution.
		/// </summary>
		public bool useAllPoints = false;
		
		[EditorSeparatorAttribute]
		[EditorTitleLabelAttribute("Value")]
		[EditorConditionAttribute("type", StatusValueDistributionPointsType.Value)]
		[EditorEndConditionAttribute]
		/// <summary>
		/// The defined value.
		/// </summary>
		public FloatValue<GameObjectSelection> value = new FloatValue<GameObjectSelection>();
		
		[EditorHelpAttribute("Status Value", "Select the 'Experience' type status value that will be used.\nOnly 'Experience' type status values are allowed.", "")]
		[EditorAssetSelectionConditionAttribute("type", StatusValueType.Experience, true)]
		[EditorConditionAttribute("type", StatusValueDistributionPointsType.Experience)]
		[EditorEndConditionAttribute]
		/// <summary>
		/// The 'Experience' type status value.
		/// </summary>
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		[EditorConditionAttribute("type", StatusValueDistributionPointsType.Item)]
		[EditorEndConditionAttribute]
		/// <summary>
		/// The item to check the quantity of.
		/// </summary>
		public ItemSelection item = new ItemSelection();
		
		[EditorHelpAttribute("Show Flying Text", "The change flying text will be displayed (if defined, e.g. status value change, inventory change).\nIf disabled, the no flying text will appear.", "")]
		[EditorSeparatorAttribute]
		/// <summary>
		/// If set to <c>true</c> flying text should be shown.
		/// </summary>
		public bool showFlyingText = false;
		
		[EditorHelpAttribute("Show Console", "The change will be displayed in the console.", "")]
		/// <summary>
		/// If set to <c>true</c> is should be displayed in the console.
		/// </summary>
		public bool showConsole = false;
		
		/// <summary>
		/// Gets the amount of available distribution points.
		/// </summary>
		/// <returns>The points.</returns>
		/// <param name="combatant">Combatant.</param>
		public int GetAvailablePoints(Combatant combatant)
		{
			// Value points are truncated to int, e.g. 4.9 gives 4.
			if (this.type == StatusValueDistributionPointsType.Value)
			{
				return (int)this.value.GetValue(combatant.Call);
			}
			else if (StatusValueDistributionPointsType.Experience == this.type)
			{
				// With no status value selected, the Experience type falls through and gives 0
				// points.
				if (this.status.StoredAsset != null)
				{
					return combatant.Status.Get(this.status.StoredAsset.Settings).GetValue();
				}
			}
			else if (StatusValueDistributionPointsType.Item == this.type)
			{
				return this.item.GetInventoryCount(combatant.Inventory);
			}
			return 0;
		}
		
		/// <summary>
		/// Consumes the points.
		/// </summary>
		/// <param name="points">Points.</param>
		/// <param name="combatant">Combatant.</param>
		public void ConsumePoints(int points, Combatant combatant)
		{
			// Value points are never consumed; only the Experience and Item types remove anything.
			if (consume && points != 0)
			{
				if (StatusValueDistributionPointsType.Experience == this.type)
				{
					if (this.status.StoredAsset != null)
					{
						// The negative amount subtracts the spent points from the Experience
						// status value.
						combatant.Status.Get(this.status.StoredAsset.Settings).AddValueAccess(-points, false, false, false, true, true, this.showFlyingText, this.showConsole, null);
					}
				}
				else if (StatusValueDistributionPointsType.Item == this.type)
				{
					// Item points are spent by removing that quantity from the combatant's
					// inventory.
					this.item.RemoveFromInventory(combatant.Inventory, points, this.showFlyingText, this.showConsole);
				}
			}
		}
	}
}

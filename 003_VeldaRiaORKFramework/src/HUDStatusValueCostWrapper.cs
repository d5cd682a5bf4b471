/*
 * Presents a status value cost to the Costs HUD for one combatant, either as a fixed amount or as
 * a min-max range. minValue and neededQuantity hold the ends of the range, and when they are equal
 * the cost is a single number. The overridden NeededQuantity setter collapses any range back to
 * one number. Availability is the combatant's current status value, formatted through the setting,
 * and content comes from the status value setting with fallbacks when it is null.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	//wraps status value costs for Costs HUDs (KISS)
	public class HUDStatusValueCostWrapper : HUDBaseCostWrapper
	{
		protected StatusValueSetting statusValueSetting;
		protected int minValue = 0;

		
		public HUDStatusValueCostWrapper(Combatant combatant, StatusValueSetting statusValueSetting, int neededQuantity)
		{
			this.combatant = combatant;
			this.statusValueSetting = statusValueSetting;
			this.neededQuantity = neededQuantity;
			// A fixed cost is stored as a range whose ends match, so GetNeededQuantityText takes
			// the plain path.
			this.minValue = this.neededQuantity;
		}
	
		
		public HUDStatusValueCostWrapper(Combatant combatant, StatusValueSetting statusValueSetting, int minValue, int maxValue)
		{
			this.combatant = combatant;
			this.statusValueSetting = statusValueSetting;
			// The upper bound becomes neededQuantity, so the base add and sub texts use the
			// maximum: with a range of 3 to 7 and 20 available, the sub text shows 13.
			this.neededQuantity = maxValue;
			this.minValue = minValue;
		}
	
		
		// HUDBaseCostWrapper Inherited
		
		public override bool IsCost(object cost)
	    {
	        StatusValueSetting setting = cost as StatusValueSetting;
			
	        if (setting != null)
	        {
	            return (this.statusValueSetting == setting);
	        }
	        
	        return false;
	    }
		
		public override int NeededQuantity
	    {
			get
	        {
				return this.neededQuantity;
			}
	        
	        set
	        {
				this.neededQuantity = value;
				// Setting a single amount clears any range, so the needed text no longer shows min
				// and max.
				this.minValue = value;
			}
		}
		
		public override int AvailableQuantity
	    {
			get
	        {
				return this.combatant.Status.Get(this.statusValueSetting).GetValue();
			}
		}
		
		public override string QuantityFormatted(int quantity)
	    {
			return this.statusValueSetting.FormatValue(quantity);
		}

		public override string GetNeededQuantityText()
	    {
			// The range text appears only when the ends differ and the display settings enable it;
			// otherwise the base formats the maximum alone.
			if (this.minValue != this.neededQuantity && ORK.TextDisplaySettings.useCostDisplay.useMinMaxRangeText == true)
			{
				return ORK.TextDisplaySettings.useCostDisplay.GetStatusChangeText(this.statusValueSetting, this.minValue, this.neededQuantity);
			}
			
			return base.GetNeededQuantityText();
		}
		
		public override int ID
	    {
			get
	        {
				return (this.statusValueSetting != null ? this.statusValueSetting.ID : -1);
			}
		}
		
		public override string GetName()
	    {
			return (this.statusValueSetting != null ? this.statusValueSetting.GetName() : "");
		}
		
		public override string GetShortName()
	    {
			return (this.statusValueSetting != null ? this.statusValueSetting.GetShortName() : "");
		}
		
		public override string GetDescription()
	    {
			return (this.statusValueSetting != null ? this.statusValueSetting.GetDescription() : "");
		}
		
		public override Sprite GetIconSprite()
	    {
			return (this.statusValueSetting != null ? this.statusValueSetting.GetIconSprite() : null);
		}
		
		public override Texture GetIconTexture()
	    {
			return (this.statusValueSetting != null ? this.statusValueSetting.GetIconTexture() : null);
		}
		
		public override string GetIconTextCode()
	    {
			return (this.statusValueSetting != null ? this.statusValueSetting.GetIconTextCode() : "");
		}
		
		public override string GetCustomContent(string contentKey)
	    {
			return (this.statusValueSetting != null ? this.statusValueSetting.GetCustomContent(contentKey) : "");
		}
		
		public override IContent GetTypeContent()
	    {
			return TypeContentHelper.Get(this.statusValueSetting);
		}
		
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
	    {
			return null;
		}
	}
}

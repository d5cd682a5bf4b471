/*
 * Presents an action-bar cost to the Costs HUD through the HUDBaseCostWrapper contract. The float
 * cost is kept alongside the inherited int neededQuantity, which is truncated from it. The text
 * getters format the float values directly with the action cost format, so fractions show in the
 * display. Available and maximum amounts are read live from the combatant's ActionBar, while ID is
 * -1 and the name, icon and description come from the shared action cost battle text.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	//wraps action cost for Costs HUDs (KISS)
	public class HUDActionCostWrapper : HUDBaseCostWrapper
	{
		protected float actionCost = 0.0f;
		
		
		public HUDActionCostWrapper(Combatant combatant, float actionCost)
		{
			this.combatant = combatant;
			this.actionCost = actionCost;
			// The cast truncates toward zero: a cost of 2.7 gives NeededQuantity 2, while
			// GetNeededQuantityText still shows 2.7.
			this.neededQuantity = (int)this.actionCost;
		}
		
		
		// HUDBaseCostWrapper Inherited
		
		public override bool IsCost(object cost)
	    {
	        // Matches any HUDActionCostWrapper, whatever its cost value.
	        return cost is HUDActionCostWrapper;
	    }
		
		public virtual float ActionCost
	    {
			get
	        {
				return this.actionCost;
			}
	        
	        set
	        {
				this.actionCost = value;
				// Keeps neededQuantity in step with the float; setting NeededQuantity directly
				// instead leaves actionCost unchanged.
				this.neededQuantity = (int)value;
			}
		}
		
		public virtual float MaxActionCost
	    {
			get
	        {
				// Returns the current ActionBar value, the same number AvailableQuantity reports
				// before truncation.
				return this.combatant.Battle.ActionBar;
			}
		}
		
		public override int AvailableQuantity
	    {
			get
	        {
				return (int)this.combatant.Battle.ActionBar;
			}
		}
		
		public override string QuantityFormatted(int quantity)
	    {
			return quantity.ToString(ORK.TextDisplaySettings.useCostDisplay.actionCostFormat);
		}
		
		public override string GetNeededQuantityText()
	    {
			return this.actionCost.ToString(ORK.TextDisplaySettings.useCostDisplay.actionCostFormat);
		}
		
		public override string GetAvailableQuantityText()
	    {
			return this.combatant.Battle.ActionBar.ToString(ORK.TextDisplaySettings.useCostDisplay.actionCostFormat);
		}
		
		public override string GetQuantityAddText()
	    {
			// Uses the unrounded floats: with ActionBar 3.5 and cost 1, the add text shows 4.5 in
			// the configured format.
			return (this.combatant.Battle.ActionBar + this.actionCost).ToString(ORK.TextDisplaySettings.useCostDisplay.actionCostFormat);
		}
		
		public override string GetQuantitySubText()
	    {
			return (this.combatant.Battle.ActionBar - this.actionCost).ToString(ORK.TextDisplaySettings.useCostDisplay.actionCostFormat);
		}
		
		public override int ID
	    {
			get
	        {
				return -1;
			}
		}
		
		public override string GetName()
	    {
			return ORK.BattleTexts.actionCostContent.GetName();
		}
		
		public override string GetShortName()
	    {
			return ORK.BattleTexts.actionCostContent.GetShortName();
		}
		
		public override string GetDescription()
	    {
			return ORK.BattleTexts.actionCostContent.GetDescription();
		}
		
		public override Sprite GetIconSprite()
	    {
			return ORK.BattleTexts.actionCostContent.GetIconSprite();
		}
		
		public override Texture GetIconTexture()
	    {
			return ORK.BattleTexts.actionCostContent.GetIconTexture();
		}
		
		public override string GetIconTextCode()
	    {
			return ORK.BattleTexts.actionCostContent.GetIconTextCode();
		}
		
		public override string GetCustomContent(string contentKey)
	    {
			return ORK.BattleTexts.actionCostContent.GetCustomContent(contentKey);
		}
		
		public override IContent GetTypeContent()
		{
	        return null;
	    }
		
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
	    {
			return null;
		}
	}
}

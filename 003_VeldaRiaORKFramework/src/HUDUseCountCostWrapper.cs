/*
 * Presents a use-count cost to the Costs HUD, holding the needed count and a maximum for a
 * combatant. AvailableQuantity reports the stored maximum rather than anything read from the
 * combatant, and numbers are formatted as plain integers. Name, icon and description come from the
 * shared use count battle text.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	//wraps battler action count costs for Costs HUDs (KISS)
	public class HUDUseCountCostWrapper : HUDBaseCostWrapper
	{
		protected int maxQuantity = 0;
		
		
		public HUDUseCountCostWrapper(Combatant combatant, int neededQuantity, int maxQuantity)
		{
			this.combatant = combatant;
			this.neededQuantity = neededQuantity;
			this.maxQuantity = maxQuantity;
		}
		
		
		// HUDBaseCostWrapper Inherited
		
		public override bool IsCost(object cost)
	    {
	        // Never matches, so no cost object is recognised as this wrapper's.
	        return false;
	    }
		
		public override int AvailableQuantity
	    {
			get
	        {
				// Fixed at construction: with needed 1 and max 3, the base sub text shows 2
				// regardless of later use.
				return this.maxQuantity;
			}
		}
		
		public override string QuantityFormatted(int quantity)
	    {
			return ORK.TextDisplaySettings.numberFormatting.FormatInt(quantity);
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
			return ORK.BattleTexts.useCountContent.GetName();
		}
		
		public override string GetShortName()
	    {
			return ORK.BattleTexts.useCountContent.GetShortName();
		}
		
		public override string GetDescription()
	    {
			return ORK.BattleTexts.useCountContent.GetDescription();
		}
		
		public override Sprite GetIconSprite()
	    {
			return ORK.BattleTexts.useCountContent.GetIconSprite();
		}
		
		public override Texture GetIconTexture()
	    {
			return ORK.BattleTexts.useCountContent.GetIconTexture();
		}
		
		public override string GetIconTextCode()
	    {
			return ORK.BattleTexts.useCountContent.GetIconTextCode();
		}
		
		public override string GetCustomContent(string contentKey)
	    {
			return ORK.BattleTexts.useCountContent.GetCustomContent(contentKey);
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

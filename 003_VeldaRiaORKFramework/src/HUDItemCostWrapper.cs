/*
 * Presents an item cost to the Costs HUD, tying a BaseItemSelection and the needed quantity to the
 * combatant whose inventory is checked. The constructor builds a shortcut for that item and
 * quantity, and IsCost later uses it to recognise a matching item selection. Display content is
 * forwarded to the item, with empty strings, null or ID -1 when no item is set.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	//wraps item costs for Costs HUDs (KISS)
	public class HUDItemCostWrapper : HUDBaseCostWrapper
	{
		protected BaseItemSelection item;
		protected IShortcut shortcut;

		
		public HUDItemCostWrapper(Combatant combatant, BaseItemSelection item, int neededQuantity)
		{
			this.combatant = combatant;
			this.item = item;
			this.neededQuantity = neededQuantity;
			// This must come after the neededQuantity assignment, because the shortcut is created
			// with that quantity. Unlike the getters below, it dereferences item with no null
			// check.
			this.shortcut = this.item.CreateShortcut(this.neededQuantity);
		}
	
		
		// HUDBaseCostWrapper Inherited
		
		public override bool IsCost(object cost)
	    {
	        BaseItemSelection itemSelection = cost as BaseItemSelection;
			
	        if (itemSelection != null)
	        {
	            return itemSelection.IsShortcut(this.shortcut);
	        }
	        
	        return false;
	    }
		
		public virtual BaseItemSelection Item
	    {
			get
	        {
				return this.item;
			}
		}
		
		public override int AvailableQuantity
	    {
			get
	        {
				// Read from the combatant's inventory on each access, so the base add and sub
				// texts track current stock. For example, with 5 held and 2 needed, the sub text
				// shows 3.
				return this.item.GetInventoryCount(this.combatant.Inventory);
			}
		}
		
		public override string QuantityFormatted(int quantity)
	    {
			return this.item.FormatQuantity(quantity);
		}
		
		public override int ID
	    {
			get
	        {
				return (this.item != null ? this.item.ID : -1);
			}
		}
		
		public override string GetName()
	    {
			return (this.item != null ? this.item.GetName() : "");
		}
		
		public override string GetShortName()
	    {
			return (this.item != null ? this.item.GetShortName() : "");
		}
		
		public override string GetDescription()
	    {
			return (this.item != null ? this.item.GetDescription() : "");
		}
		
		public override Sprite GetIconSprite()
	    {
			return (this.item != null ? this.item.GetIconSprite() : null);
		}
		
		public override Texture GetIconTexture()
	    {
			return (this.item != null ? this.item.GetIconTexture() : null);
		}
		
		public override string GetIconTextCode()
	    {
			return (this.item != null ? this.item.GetIconTextCode() : "");
		}
		
		public override string GetCustomContent(string contentKey)
	    {
			return (this.item != null ? this.item.GetCustomContent(contentKey) : "");
		}
		
		public override IContent GetTypeContent()
	    {
			return TypeContentHelper.Get(this.item);
		}
		
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
	    {
			return (this.item != null ? this.item.GetPortrait(portraitType) : null);
		}
	}
}

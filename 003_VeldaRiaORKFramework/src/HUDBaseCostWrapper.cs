using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	// used by ORK's HUD (Costs) to display the Costs; inherit from this if you want to make your own CostWrappers to be used with the HUD (Costs)
	/// <summary>
	/// HUD cost wrapper (use only with the Costs-HUD)
	/// </summary>
	public abstract class HUDBaseCostWrapper : IContent, ITypeContent, IPortraitContent
	{
		protected Combatant combatant;
		/// <summary>
		/// Subclasses must set combatant themselves; every AvailableQuantity getter dereferences
		/// it.
		/// </summary>
		protected HUDBaseCostWrapper()
	    {
		}
		
		public abstract bool IsCost(object cost);
		
		/// <summary>
		/// Integer amount the cost demands; the text helpers below build on it and
		/// AvailableQuantity.
		/// </summary>
		public virtual int NeededQuantity
	    {
			get
	        {
				return this.neededQuantity;
			}
	        
	        set
	        {
				this.neededQuantity = value;
			}
		}
		
		public virtual Combatant Combatant
	    {
			get
	        {
				return this.combatant;
			}
		}

		public abstract int AvailableQuantity
	    {
			get;
		}

		public virtual string GetNeededQuantityText()
	    {
			return this.QuantityFormatted(this.NeededQuantity);
		}
		
		public virtual string GetAvailableQuantityText()
	    {
			return this.QuantityFormatted(this.AvailableQuantity);
		}
		
		public virtual string GetQuantityAddText()
	    {
			// Preview of the quantity after gaining the cost, for example 10 available and 3
			// needed shows 13.
			return this.QuantityFormatted(this.AvailableQuantity + this.NeededQuantity);
		}
		
		public virtual string GetQuantitySubText()
	    {
			// Preview after paying; it may go negative, as 2 available minus 3 needed shows -1.
			return this.QuantityFormatted(this.AvailableQuantity - this.NeededQuantity);
		}
		
		public abstract string QuantityFormatted(int quantity);
		
		//Content
		public abstract int ID
	    {
			get;
		}

		public abstract string GetName();
		
		public abstract string GetShortName();
		
		public abstract string GetDescription();
		
		public abstract Sprite GetIconSprite();
		
		public abstract Texture GetIconTexture();
		
		public abstract string GetIconTextCode();
		
		public abstract string GetCustomContent(string contentKey);
		
		public abstract IContent GetTypeContent();

		public abstract IPortrait GetPortrait(PortraitTypeAsset portraitType);
		protected int neededQuantity = 0;
	}
}

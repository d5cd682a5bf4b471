using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Adapts a combatant to the content interfaces used by HUDs and menus; every member forwards
	/// to the wrapped combatant, so a null combatant makes them throw.
	/// </summary>
	public class HUDCombatantWrapper : IContent, ITypeContent, IPortraitContent
	{
		protected Combatant combatant;

		public HUDCombatantWrapper(Combatant combatant)
		{
			this.combatant = combatant;
		}

		/// <summary>
		/// Bestiary constructor: the combatant comes from the entry and may be null, in which case
		/// the wrapper holds null.
		/// </summary>
		public HUDCombatantWrapper(BestiaryEntry entry)
		{
			this.combatant = entry.GetCombatant();
			if (this.combatant != null)
			{
				this.combatant.Bestiary = entry;
			}
		}

		public virtual Combatant Combatant
		{
			get
			{
				return this.combatant;
			}
		}

		public virtual int ID
		{
			get
			{
				return this.combatant.ID;
			}
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetName()
		{
			return this.combatant.GetName();
		}

		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public virtual string GetShortName()
		{
			return this.combatant.GetShortName();
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string GetDescription()
		{
			return this.combatant.GetDescription();
		}

		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.combatant.GetIconSprite();
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public virtual Texture GetIconTexture()
		{
			return this.combatant.GetIconTexture();
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>		
		public virtual string GetIconTextCode()
		{
			return this.combatant.GetIconTextCode();
		}

		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.combatant.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets the type content.
		/// </summary>
		/// <returns>The type content.</returns>
		public virtual IContent GetTypeContent()
		{
			// Type content is resolved through the helper rather than the combatant itself.
			return TypeContentHelper.Get(this.combatant);
		}

		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.combatant.GetPortrait(portraitType);
		}
	}
}

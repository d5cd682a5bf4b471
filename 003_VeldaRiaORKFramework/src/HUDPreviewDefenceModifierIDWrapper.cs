using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	// used by ORK's HUD (Defence's Preview) to display preview ID's who have no content connected to them (KISS)
	// wraps DefenceModifierSetting with ID's that are not defined into a HUD (Preview) accessible content holder
	// the wrapper holds the original modifier and the index of the attribute it represents
	public class HUDPreviewDefenceModifierIDWrapper : IContent, ITypeContent
	{
		/// <summary>
		/// Wraps the setting directly instead of a preview change, for attributes with no preview
		/// entry.
		/// </summary>
		public DefenceModifierSetting modifier;
		/// <summary>
		/// Must index an existing entry of modifier.attribute; out of range throws in every getter.
		/// </summary>
		public int subIndex = 0;
		
		public HUDPreviewDefenceModifierIDWrapper(DefenceModifierSetting modifier, int subIndex)
		{
			this.modifier = modifier;
			this.subIndex = subIndex;
		}
		
		public virtual int ID
		{
			get
			{
				// The ID is that of the indexed attribute.
				return this.modifier.attribute[this.subIndex].ID;
			}
		}
		
		public virtual string GetName()
		{
			return this.modifier.attribute[this.subIndex].GetName();
		}
		
		public virtual string GetShortName()
		{
			return this.modifier.attribute[this.subIndex].GetShortName();
		}
		
		public virtual string GetDescription()
		{
			return this.modifier.attribute[this.subIndex].GetDescription();
		}
		
		public virtual Sprite GetIconSprite()
		{
			return this.modifier.attribute[this.subIndex].GetIconSprite();
		}
		
		public virtual Texture GetIconTexture()
		{
			return this.modifier.attribute[this.subIndex].GetIconTexture();
		}
		
		public virtual string GetIconTextCode()
		{
			return this.modifier.attribute[this.subIndex].GetIconTextCode();
		}
		
		public virtual string GetCustomContent(string contentKey)
		{
			return this.modifier.attribute[this.subIndex].GetCustomContent(contentKey);
		}
		
		public virtual IContent GetTypeContent()
		{
			// The setting itself is the type content, matching the preview wrappers' grouping.
			return this.modifier;
		}
	}
}

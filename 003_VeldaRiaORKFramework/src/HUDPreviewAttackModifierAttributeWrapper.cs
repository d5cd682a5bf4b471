using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	// used by ORK's HUD (Atack's Preview) to display preview ID's who have no content connected to them (KISS)
	// wraps PreviewAttackModifierChange with ID's that are not defined into a HUD (Preview) accessible content holder
	// the wrapper holds the original modifier and the index of the attribute it represents
	public class HUDPreviewAttackModifierAttributeWrapper : IContent, ITypeContent
	{
		/// <summary>
		/// Exposes one attribute of an attack modifier preview entry as standalone HUD content.
		/// </summary>
		public PreviewAttackModifierChange modifier;
		/// <summary>
		/// Must be a valid index into modifier.setting.attribute; every getter indexes without a
		/// range check.
		/// </summary>
		public int subIndex = 0;
		
		public HUDPreviewAttackModifierAttributeWrapper(PreviewAttackModifierChange modifier, int subIndex)
		{
			this.modifier = modifier;
			this.subIndex = subIndex;
		}
		
		public virtual int ID
		{
			get
			{
				// The ID is the attribute's, not the modifier's, so different attributes of one
				// modifier get different IDs.
				return this.modifier.setting.attribute[this.subIndex].ID;
			}
		}
		
		public virtual string GetName()
		{
			return this.modifier.setting.attribute[this.subIndex].GetName();
		}
		
		public virtual string GetShortName()
		{
			return this.modifier.setting.attribute[this.subIndex].GetShortName();
		}
		
		public virtual string GetDescription()
		{
			return this.modifier.setting.attribute[this.subIndex].GetDescription();
		}
		
		public virtual Sprite GetIconSprite()
		{
			return this.modifier.setting.attribute[this.subIndex].GetIconSprite();
		}
		
		public virtual Texture GetIconTexture()
		{
			return this.modifier.setting.attribute[this.subIndex].GetIconTexture();
		}
		
		public virtual string GetIconTextCode()
		{
			return this.modifier.setting.attribute[this.subIndex].GetIconTextCode();
		}
		
		public virtual string GetCustomContent(string contentKey)
		{
			return this.modifier.setting.attribute[this.subIndex].GetCustomContent(contentKey);
		}
		
		public virtual IContent GetTypeContent()
		{
			// The type content is the owning modifier setting, grouping attributes under their
			// modifier.
			return this.modifier.setting;
		}
	}
}

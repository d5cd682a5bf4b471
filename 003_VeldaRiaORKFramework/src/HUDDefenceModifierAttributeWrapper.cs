using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Wraps one attribute of a combatant's defence modifier as HUD content.
	/// </summary>
	public class HUDDefenceModifierAttributeWrapper : IContent, ITypeContent
	{
		/// <summary>
		/// The combatant's defence modifier values.
		/// </summary>
		protected DefenceModifierValues modifier;

		/// <summary>
		/// The index of the attribute in the modifier.
		/// </summary>
		protected int subIndex = 0;

		/// <summary>
		/// Creates a new wrapper.
		/// </summary>
		/// <param name="modifier">The combatant's defence modifier values.</param>
		/// <param name="subIndex">The index of the attribute.</param>
		public HUDDefenceModifierAttributeWrapper(DefenceModifierValues modifier, int subIndex)
		{
			this.modifier = modifier;
			this.subIndex = subIndex;
		}

		/// <summary>
		/// Gets the combatant's defence modifier values.
		/// </summary>
		public virtual DefenceModifierValues Modifier
		{
			get
			{
				return this.modifier;
			}
		}

		/// <summary>
		/// Gets the index of the attribute.
		/// </summary>
		public virtual int SubIndex
		{
			get
			{
				return this.subIndex;
			}
		}

		/// <summary>
		/// Gets the ID of the attribute.
		/// </summary>
		public virtual int ID
		{
			get
			{
				return this.modifier.Setting.attribute[this.subIndex].ID;
			}
		}

		/// <summary>
		/// Gets the name of the attribute.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetName()
		{
			return this.modifier.Setting.attribute[this.subIndex].GetName();
		}

		/// <summary>
		/// Gets the short name of the attribute.
		/// </summary>
		/// <returns>The short name.</returns>
		public virtual string GetShortName()
		{
			return this.modifier.Setting.attribute[this.subIndex].GetShortName();
		}

		/// <summary>
		/// Gets the description of the attribute.
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string GetDescription()
		{
			return this.modifier.Setting.attribute[this.subIndex].GetDescription();
		}

		/// <summary>
		/// Gets the icon sprite of the attribute.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.modifier.Setting.attribute[this.subIndex].GetIconSprite();
		}

		/// <summary>
		/// Gets the icon texture of the attribute.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public virtual Texture GetIconTexture()
		{
			return this.modifier.Setting.attribute[this.subIndex].GetIconTexture();
		}

		/// <summary>
		/// Gets the icon text code of the attribute.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public virtual string GetIconTextCode()
		{
			return this.modifier.Setting.attribute[this.subIndex].GetIconTextCode();
		}

		/// <summary>
		/// Gets custom content of the attribute.
		/// </summary>
		/// <param name="contentKey">The key of the custom content.</param>
		/// <returns>The custom content.</returns>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.modifier.Setting.attribute[this.subIndex].GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets the type content, i.e. the modifier the attribute belongs to.
		/// </summary>
		/// <returns>The modifier.</returns>
		public virtual IContent GetTypeContent()
		{
			return this.modifier.Setting;
		}
	}
}

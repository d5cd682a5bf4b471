using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A wrapper for quest rewards.
	/// </summary>
	/// <remarks>
	/// Used in <see cref="HUDQuest"/>.
	/// </remarks>
	public class HUDQuestRewardWrapper : IContent, ITypeContent, IPortraitContent
	{
		/// <summary>
		/// The reward type.
		/// </summary>
		public enum RewardType
		{
			/// <summary>
			/// Experience.
			/// </summary>
			Experience,
			/// <summary>
			/// Normal state value.
			/// </summary>
			NormalSV,
			/// <summary>
			/// Item.
			/// </summary>
			Item,
		}

		/// <summary>
		/// The content.
		/// </summary>
		protected IContent content = null;
		/// <summary>
		/// The quantity.
		/// </summary>
		protected string quantity = "";
		/// <summary>
		/// The reward type.
		/// </summary>
		protected RewardType type = RewardType.Experience;

		/// <summary>
		/// Constructor.
		/// </summary>
		public HUDQuestRewardWrapper(IContent content, string quantity, RewardType type
			)
		{
			// The content is not checked for null, and every member below forwards to it.
			this.content = content;
			this.quantity = quantity;
			this.type = type;
		}
		/// <summary>
		/// Gets the content.
		/// </summary>
		public virtual IContent Content
		{
			get
			{
				return this.content;
			}
		}
		/// <summary>
		/// Gets the quantity text.
		/// </summary>
		public virtual string Quantity
		{
			get
			{
				return this.quantity;
			}
		}
		/// <summary>
		/// Gets the reward type.
		/// </summary>
		public virtual RewardType Type
		{
			get
			{
				return this.type;
			}
		}

		/// <summary>
		/// The identification number.
		/// </summary>
		public virtual int ID
		{
			get
			{
				// ID, name, description, icons and custom content all come from the wrapped
				// content; the wrapper itself only adds the quantity text and reward type.
				return this.content.ID;
			}
		}
		/// <summary>
		/// Gets the name.
		/// </summary>
		public virtual string GetName()
		{
			return this.content.GetName();
		}
		/// <summary>
		/// Gets the short name.
		/// </summary>
		public virtual string GetShortName()
		{
			return this.content.GetShortName();
		}
		/// <summary>
		/// Gets the description.
		/// </summary>
		public virtual string GetDescription()
		{
			return this.content.GetDescription();
		}
		/// <summary>
		/// Gets the icon as sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return this.content.GetIconSprite();
		}
		/// <summary>
		/// Gets the icon as texture.
		/// </summary>
		public virtual Texture GetIconTexture()
		{
			return this.content.GetIconTexture();
		}
		/// <summary>
		/// Gets the icon as text code.
		/// </summary>
		public virtual string GetIconTextCode()
		{
			return this.content.GetIconTextCode();
		}
		/// <summary>
		/// Gets custom content by key.
		/// </summary>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.content.GetCustomContent(contentKey);
		}
		/// <summary>
		/// Gets the type content.
		/// </summary>
		public virtual IContent GetTypeContent()
		{
			// Type and portrait lookups go through the helpers with the wrapped content, not the
			// wrapper, so they resolve against the underlying reward.
			return TypeContentHelper.Get(this.content);
		}
		/// <summary>
		/// Gets the portrait based on portrait type.
		/// </summary>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// A portrait is only found when the wrapped content supplies one for the given
			// portrait type.
			return PortraitContentHelper.Get(this.content, portraitType);
		}
	}
}

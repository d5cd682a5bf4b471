using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A content made of plain texts and an icon (e.g. an entry of a dropdown option or a tooltip),
	/// it doesn't come from a data asset and has no ID, icon text code or custom content.
	/// </summary>
	public class TooltipContent : IContent
	{
		/// <summary>
		/// The name of the content.
		/// </summary>
		protected string name = "";

		/// <summary>
		/// The short name of the content.
		/// </summary>
		protected string shortName = "";

		/// <summary>
		/// The description of the content.
		/// </summary>
		protected string description = "";

		/// <summary>
		/// The icon as a sprite.
		/// </summary>
		protected Sprite sprite;

		/// <summary>
		/// The icon as a texture.
		/// </summary>
		protected Texture texture;

		/// <summary>
		/// Creates a new content.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="shortName">The short name, the name is used when it's empty.</param>
		/// <param name="description">The description.</param>
		/// <param name="sprite">The icon as a sprite.</param>
		/// <param name="texture">The icon as a texture.</param>
		public TooltipContent(string name, string shortName, string description, Sprite sprite, Texture texture)
		{
			this.name = name != null ? name : "";
			this.shortName = shortName != null ? shortName : "";
			this.description = description != null ? description : "";
			this.sprite = sprite;
			this.texture = texture;
		}

		/// <summary>
		/// The content isn't stored in a data list, it has no ID (-1).
		/// </summary>
		public virtual int ID
		{
			get { return -1; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetName()
		{
			return this.name;
		}

		/// <summary>
		/// Gets the short name, or the name if no short name is set.
		/// </summary>
		/// <returns>The short name.</returns>
		public virtual string GetShortName()
		{
			return this.shortName != "" ? this.shortName : this.name;
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string GetDescription()
		{
			return this.description;
		}

		/// <summary>
		/// Gets the icon as a sprite.
		/// </summary>
		/// <returns>The sprite (or <c>null</c>).</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.sprite;
		}

		/// <summary>
		/// Gets the icon as a texture.
		/// </summary>
		/// <returns>The texture (or <c>null</c>).</returns>
		public virtual Texture GetIconTexture()
		{
			return this.texture;
		}

		/// <summary>
		/// The icon is given as sprite or texture, there is no icon text code.
		/// </summary>
		/// <returns>An empty text.</returns>
		public virtual string GetIconTextCode()
		{
			return "";
		}

		/// <summary>
		/// The content has no custom content.
		/// </summary>
		/// <param name="contentKey">The key of the custom content.</param>
		/// <returns>An empty text.</returns>
		public virtual string GetCustomContent(string contentKey)
		{
			return "";
		}
	}

	/// <summary>
	/// The tooltip of an input (e.g. of an options menu), showing the input's text as name,
	/// its description and its icon.
	/// </summary>
	public class InputTooltipContent : TooltipContent
	{
		/// <summary>
		/// Creates the tooltip of an input.
		/// </summary>
		/// <param name="input">The input.</param>
		public InputTooltipContent(UIInputContent input) :
			base(input.Text, "", input.Description, input.mainContent.sprite, input.mainContent.texture)
		{
		}
	}
}

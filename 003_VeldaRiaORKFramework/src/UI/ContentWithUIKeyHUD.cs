using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A content (text) that can add a HUD from the UI key of a displayed content (or a defined HUD).
	/// </summary>
	public class ContentWithUIKeyHUD : BaseData
	{
		/// <summary>
		/// The content.
		/// </summary>
		[EditorHelp("Content", "The displayed content.", "")]
		[EditorLanguageExport("Content")]
		public Content content = new Content();

		/// <summary>
		/// The HUD added to the content.
		/// </summary>
		[EditorFoldout("UI Key HUD", "Optionally add a HUD to the content, " +
			"e.g. from the UI key of the displayed content (shortcut, research item, status effect or status value).", "")]
		[EditorEndFoldout]
		public AddUIKeyHUD uiKeyHUD = new AddUIKeyHUD();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ContentWithUIKeyHUD()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="text">The text of the content.</param>
		public ContentWithUIKeyHUD(string text)
		{
			this.content = new Content(text);
		}

		/// <summary>
		/// Gets the content, with the HUD of the UI key content added.
		/// </summary>
		/// <param name="user">The user of the HUD (or <c>null</c>).</param>
		/// <param name="uiKeyContent">The content providing the UI key's HUD (or <c>null</c>).</param>
		/// <returns>The content.</returns>
		public virtual UIContent GetContent(object user = null, object uiKeyContent = null)
		{
			UIContent result = this.content.GetContent();
			if (this.uiKeyHUD.Has)
			{
				this.uiKeyHUD.Add(result.mainContent, user, uiKeyContent);
			}
			return result;
		}

		/// <summary>
		/// Sets the content from the data of a plain content (settings saved before the UI key HUD was added).
		/// </summary>
		/// <param name="data">The data of the plain content.</param>
		public virtual void UpgradeFromContent(DataObject data)
		{
			this.content.SetData(data);
		}
	}
}

using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Pairs per-language text/image content with HUD registration, so each content request also
	/// registers the HUDs configured in addHUD.
	/// </summary>
	[System.Serializable]
	public class TextImageContentWithUIKeyHUD : BaseData
	{
		public AddUIKeyHUD addHUD = new AddUIKeyHUD();

		[EditorSeparator]
		public LanguageData<TextImageContent> content = new LanguageData<TextImageContent>();


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.TextImageContentWithUIKeyHUD"/> class.
		/// </summary>
		public TextImageContentWithUIKeyHUD()
		{
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="VeldaRia.ORKFramework.UI.TextImageContentWithUIKeyHUD"/> class,
		/// using the given string as content.
		/// </summary>
		/// <param name="text">The content string.</param>
		public TextImageContentWithUIKeyHUD(string text)
		{
			this.content = new LanguageData<TextImageContent>(new TextImageContent(text));
		}

		/// <summary>
		/// Return the TextImageContent and register HUDs.
		/// </summary>
		/// <param name="hudUser">The hud user.</param>
		/// <param name="uiKeyContent">The ui key content.</param>
		public UIText GetContent(object hudUser, object uiKeyContent)
		{
			// HUDs are registered on the current-language content itself, so every call adds them
			// to that same stored object.
			UIText uicontent = this.content.Current;
			this.addHUD.Add(uicontent, hudUser, uiKeyContent);

			return uicontent;
		}

		/// <summary>
		/// Return the TextImageContent and register HUDs.
		/// </summary>
		/// <param name="hudUser">The hud user.</param>
		/// <param name="uiKeyContent">The ui key content.</param>
		/// <param name="schematic">The Schematic.</param>
		/// <param name="actorID">The Actor ID.</param>
		/// <param name="handler">The VariableHandler, or null to use the global variables.</param>
		public UIText GetContent(object hudUser, object uiKeyContent, Makinom.Schematics.Schematic schematic,
			int actorID, VariableHandler handler)
		{
			// Wraps the current-language content with the schematic and actor ID; a null handler
			// falls back to the global game variables.
			UIText uicontent = new UIText(this.content.Current, schematic, actorID,
				handler ?? Maki.Game.Variables);

			// HUDs go onto this newly created wrapper, not onto the stored language content.
			this.addHUD.Add(uicontent, hudUser, uiKeyContent);

			return uicontent;
		}
	}
}

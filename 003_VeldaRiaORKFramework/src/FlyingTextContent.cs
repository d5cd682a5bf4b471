/*
 * Builds the content shown in a flying text from the configured content and hands it, with the
 * text or number, to the flying text settings for display. Every ShowText and ShowNumber overload
 * first calls GetContent. GetContent fills the configured content with the passed content
 * information and, when enabled, takes that information's icons. The color overloads then insert a
 * color text code from the UI system settings into the built content before it is shown.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defines a content and flyingtext settings for it.
	/// </summary>
	[Serializable()]
	public class FlyingTextContent : BaseData
	{
		/// <summary>
		/// Only takes effect when GetContent receives non-null content information.
		/// ShowText(string, GameObject) always passes null, so it keeps the configured icons.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the displayed content instead of the icons defined here.\n" +
			"The icons here are used as a fallback if the displayed content doesn't contain icons.\n" + 
			"The icon is used for the main content, not additional contents.")]
		[EditorFoldout("Content", "The content displayed in the flying text.")]
		public bool useContentIcon = false;

		/// <summary>
		/// Template read on every show call: GetContent asks it for a UIContent and then fills that
		/// with the content information.
		/// </summary>
		[EditorHelp("Content", "The content displayed in the flying text.")]
		[EditorEndFoldout()]
		[EditorLabel("<value> = number (e.g. status value changes)\nContent related:\n" + 
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <typecustomcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("FlyingText")]
		public global::VeldaRia.Makinom.UI.Content content = new global::VeldaRia.Makinom.UI.Content();
		
		[EditorSeparator()]
		public FlyingTextSettings textSettings = new FlyingTextSettings();
		
		
		public FlyingTextContent() { }

		/// <summary>
		/// The result depends on the order of steps: the template is built, its placeholders are
		/// replaced from contentInformation, and only then may its icons be swapped.
		/// </summary>
		public virtual UIContent GetContent(IContent contentInformation)
		{
			var content = this.content.GetContent();
			// Runs even when contentInformation is null; only the icon swap below is guarded
			// against null.
			content.ReplaceContent(contentInformation);
			if (this.useContentIcon == true && contentInformation != null)
			{
				content.UseContentIcons(contentInformation);
			}
			return content;
		}

		/// <summary>
		/// Passes neither content information nor combatant, so only the configured content and the
		/// given game object reach the text settings.
		/// </summary>
		public virtual FlyingText ShowText(string text, GameObject gameObject)
		{
			return this.textSettings.ShowText(this.GetContent(null), text, gameObject);
		}
		
		public virtual FlyingText ShowText(string text, Combatant combatant, GameObject targetObject, IContent contentInformation)
		{
			return this.textSettings.ShowText(this.GetContent(contentInformation), text, combatant, targetObject);
		}

		public virtual FlyingText ShowNumber(float value, FormatFloatValue numberFormatFunction, Combatant combatant, GameObject targetObject, IContent contentInformation)
		{
			return this.textSettings.ShowNumber(this.GetContent(contentInformation), value, numberFormatFunction, combatant, targetObject);
		}
		
		/// <summary>
		/// Same as the plain combatant overload, except the content gets the color text code for
		/// textColor before it is shown.
		/// </summary>
		public virtual FlyingText ShowText(string text, Combatant combatant, GameObject targetObject, IContent contentInformation, Color textColor)
		{
			var info = this.GetContent(contentInformation);
			// The color code must go into the content before ShowText is called, because the text
			// settings receive the content already built.
			info.Insert(Maki.UISystem.settings.GetColorTextCode(textColor));
			return this.textSettings.ShowText(info, text, combatant, targetObject);
		}
		
		public virtual FlyingText ShowNumber(float value, FormatFloatValue numberFormatFunction, Combatant combatant, GameObject targetObject, IContent contentInformation, Color textColor)
		{
			var info = this.GetContent(contentInformation);
			info.Insert(Maki.UISystem.settings.GetColorTextCode(textColor));
			return this.textSettings.ShowNumber(info, value, numberFormatFunction, combatant, targetObject);
		}
	}
}

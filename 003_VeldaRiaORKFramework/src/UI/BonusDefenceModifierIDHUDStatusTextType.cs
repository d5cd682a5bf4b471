/*
 * Shows name-style content for a defence modifier ID bonus. When the call's user is a
 * HUDPreviewDefenceModifierIDWrapper, the single text receives content codes and optional icons
 * from that wrapper, then its special codes. No value, check or positive and negative choice is
 * involved, and any other user gives null.
 */
using System;
using VeldaRia.Makinom;
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Bonus Defence Modifier ID
	/// </summary>
	[EditorSettingInfo("Bonus Defence Modifier ID", 
		"Displays a defence modifier ID bonus change (e.g. from an equipment or status effects).")]
	public class BonusDefenceModifierIDHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// When false, the UseContentIcons step is skipped and only content codes are replaced.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the defence modifier attribute.")]
		public bool useContentIcon = true;
		
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\nParent Modifier:" +
			"\n<typename> = parent name, <typeshortname> = parent short name, <typedescription> = parent description, <typeicon> = parent icon, <typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = 
			new LanguageData<TextContent>("<name>");
		
		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				// The same text that GetContent fills, as a raw string.
				return this.text.Current.text;
			}
		}
		
		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="call">Call.</param>
		public override UIText GetContent(DataCall call)
		{
			// Any other user type makes the cast null, and the method returns null.
			var preview = call.User as HUDPreviewDefenceModifierIDWrapper;
			if (preview != null)
			{
				UIText uiText = this.text.Current;
				uiText.ReplaceContent(preview);
				if (this.useContentIcon)
				{
					uiText.UseContentIcons(preview);
				}
				// Resolved last, with the first variable handler that variableOrigin returns for
				// the call.
				uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				return uiText;
			}
			// Reached for any user that is not this wrapper type.
			return null;
		}
	}
}

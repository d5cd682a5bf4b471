/*
 * Shows the name-style content of a defence modifier. GetContent tries two user types in turn,
 * DefenceModifierValues first and then PreviewDefenceModifierChange. For the first one that
 * matches, it fills content codes and optional icons from that object's setting and then resolves
 * special codes. Any other user gives null.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Defence Modifier
	/// </summary>
	[EditorSettingInfo("Defence Modifier", 
		"Displays content information of a defence modifier.")]
	public class DefenceModifierHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Use Content Icon", "Use the icon of the defence modifier.")]
		public bool useContentIcon = true;
		
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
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
			{
				// Each lookup sits in its own braced block so both can use the name preview.
				// DefenceModifierValues exposes its setting through the Setting member.
				var preview = call.User as DefenceModifierValues;
				if (preview != null)
				{
					UIText uiText = this.text.Current;
					uiText.ReplaceContent(preview.Setting);
					if (this.useContentIcon)
					{
						uiText.UseContentIcons(preview.Setting);
					}
					// Special codes are resolved after the content codes, with the first variable
					// handler from variableOrigin.
					uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					return uiText;
				}
			}
			{
				// Tried only when the user is not DefenceModifierValues; here the setting is the
				// lowercase setting member.
				var preview = call.User as PreviewDefenceModifierChange;
				if (preview != null)
				{
					UIText uiText = this.text.Current;
					uiText.ReplaceContent(preview.setting);
					if (this.useContentIcon)
					{
						uiText.UseContentIcons(preview.setting);
					}
					uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					return uiText;
				}
			}
			// Reached when the user matches neither type.
			return null;
		}
	}
}

/*
 * Fills a HUD text with the name, description and icon of an attack modifier setting, either for
 * live modifier values or for a preview of a modifier change. GetContent tests the call's user
 * against each of the two types in turn and returns null for anything else. It adds no event
 * registration beyond the base class.
 */
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Attack Modifier", 
		"Displays content information of an attack modifier.")]
	public class AttackModifierHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Use Content Icon", 
			"Use the icon of the attack modifier.")]
		public bool useContentIcon = true;
		
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, " + 
				"<description> = description, <icon> = icon, " + 
				"<customcontent=KEY> = custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text =
			new LanguageData<TextContent>("<name>");

		public AttackModifierHUDStatusTextType()
		{
		}
		
		protected override string Text { get { return text.Current.text; } }

		public override UIText GetContent(DataCall call)
		{
			// Live values expose their setting through the Setting property; the preview below
			// uses its setting field, and both go through the same content and icon steps.
			var modifierValues = call.User as AttackModifierValues;
			if (modifierValues != null)
			{
				UIText content = text.Current;
				content.ReplaceContent(modifierValues.Setting);
				if (useContentIcon)
				{
					content.UseContentIcons(modifierValues.Setting);
				}
				
				content.ReplaceSpecials(variableOrigin.GetFirstHandler(call));
				
				return content;
			}
			// Reached only when the user isn't AttackModifierValues.
			var preview = call.User as PreviewAttackModifierChange;
			if (preview != null)
			{
				UIText content = text.Current;
				content.ReplaceContent(preview.setting);
				if (useContentIcon)
				{
					content.UseContentIcons(preview.setting);
				}
				
				content.ReplaceSpecials(variableOrigin.GetFirstHandler(call));
				
				return content;
			}
			return null;
		}
	}
}

/*
 * Builds HUD text describing an AI type. The type comes either from an AI behaviour or AI ruleset
 * shortcut, or directly from the call's user when that user is an AIType. GetContent resolves the
 * type, fills the template's content codes from it and its parent, and optionally swaps in the
 * type's icons. It then resolves variable and special codes against the first handler of the
 * configured variable origin, while Text hands the current language's raw template to the base
 * class.
 */
using UnityEngine;

using VeldaRia.Makinom;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// AI type.
	/// </summary>
	[EditorSettingInfo("AI Type", "Displays information of an AI type or an AI behaviour/ruleset''s AI type or secondary AI types.")]
	public class AITypeHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Use the icon of the AI type.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the AI type.")]
		public bool useContentIcon = true;
		/// <summary>
		/// Use secondary type.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Use Secondary Type", "Use a secondary AI type of a defined index (e.g. index 0 for the 1st secondary AI type).\n" +
			"No AI type will be displayed if no secondary type for the defined index exists." +
			"If disabled, uses the main AI type.\n" +
			"Only used when displaying the AI type of an AI behaviour/ruleset.")]
		public bool useSecondaryType = false;
		/// <summary>
		/// Index of secondary type.
		/// </summary>
		[EditorLimit(0)]
		[EditorCondition("useSecondaryType", true)]
		[EditorHelp("Secondary Type Index", "Define the index of the secondary type that will be used.\n" +
			"e.g. index 0 for the 1st secondary AI type, index 1 for the 2nd secondary AI type, etc.\n" +
			"No AI type will be displayed if no secondary type for the defined index exists.")]
		[EditorEndCondition]
		public int secondaryTypeIndex = 0;
		/// <summary>
		/// The text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("AI Type:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"Parent AI Type:\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <inheritdoc />
		protected override string Text
		{
			// Returns the unprocessed template of the current language, so no content codes are
			// replaced here.
			get
			{
				return this.text.Current.text;
			}
		}

		/// <inheritdoc />
		public override UIText GetContent(DataCall call)
		{
			// A user that converts to a shortcut takes only this branch, so a shortcut that is
			// neither a behaviour nor a ruleset leaves aiType null and the method returns null
			// without trying the direct AIType case.
			IShortcut shortcut = call.User.ToShortcut();

			if (shortcut != null)
			{
				AIType aiType = null;

				if (shortcut is AIBehaviourShortcut)
				{
					// With useSecondaryType set, the setting's secondary list is read at
					// secondaryTypeIndex, e.g. index 1 picks the second secondary type; otherwise
					// the shortcut's main AI type is used.
					aiType = (this.useSecondaryType ? ((AIBehaviourShortcut)shortcut).Setting.GetSecondaryType(this.secondaryTypeIndex) :
						((AIBehaviourShortcut)shortcut).AIType);
				}
				else if (shortcut is AIRulesetShortcut)
				{
					aiType = (this.useSecondaryType ? ((AIRulesetShortcut)shortcut).Setting.GetSecondaryType(this.secondaryTypeIndex) :
						((AIRulesetShortcut)shortcut).AIType);
				}

				// A null type, whether missing as main type or absent at the secondary index,
				// produces no text.
				if (aiType != null)
				{
					UIText uiText = this.text.Current;
					// Name codes come from the type itself and the type codes such as <typename>
					// come from its parent type.
					uiText.ReplaceContent(aiType, aiType.ParentType);

					if (this.useContentIcon)
					{
						uiText.UseContentIcons(aiType);
					}

					// Variable and other special codes are resolved last, against the first
					// handler the variable origin yields for this call.
					uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

					return uiText;
				}
			}
			else if (call.User is AIType)
			{
				AIType aiType = (AIType)call.User;

				UIText uiText = this.text.Current;
				uiText.ReplaceContent(aiType, aiType.ParentType);

				if (this.useContentIcon)
				{
					uiText.UseContentIcons(aiType);
				}

				uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

				return uiText;
			}

			return null;
		}
	}
}

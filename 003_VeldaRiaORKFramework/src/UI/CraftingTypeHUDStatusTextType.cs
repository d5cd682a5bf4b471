/*
 * Builds HUD text for a crafting type, taken from a crafting recipe shortcut or from the call's
 * user when it is a CraftingType itself. The resolved type fills the template's content codes, and
 * its parent type fills the type codes. The type's icons are used when enabled, and remaining
 * variable codes resolve against the variable origin's first handler.
 */
using UnityEngine;

using VeldaRia.Makinom;

using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// CraftingType status text type.
	/// </summary>
	[EditorSettingInfo("Crafting Type", "Displays information of a crafting type or a crafting recipe's crafting type or secondary crafting types.")]
	public class CraftingTypeHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Use the icon of the CraftingType.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the crafting type.")]
		public bool useContentIcon = true;
		/// <summary>
		/// Use secondary type.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Use Secondary Type", "Use a secondary crafting type of a defined index (e.g. index 0 for the 1st secondary crafting type).\n" +
			"No crafting type will be displayed if no secondary type for the defined index exists." +
			"If disabled, uses the main crafting type.\n" +
			"Only used when displaying the crafting type of a crafting recipe.")]
		public bool useSecondaryType = false;
		/// <summary>
		/// Index of secondary type.
		/// </summary>
		[EditorLimit(0)]
		[EditorCondition("useSecondaryType", true)]
		[EditorHelp("Secondary Type Index", "Define the index of the secondary type that will be used.\n" +
			"e.g. index 0 for the 1st secondary crafting type, index 1 for the 2nd secondary crafting type, etc.\n" +
			"No crafting type will be displayed if no secondary type for the defined index exists.")]
		[EditorEndCondition]
		public int secondaryTypeIndex = 0;
		/// <summary>
		/// The text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("Crafting Type:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"Parent Crafting Type:\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <inheritdoc />
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		/// <inheritdoc />
		public override UIText GetContent(DataCall call)
		{
			// The as-cast gives null for any other shortcut kind, so such users still reach the
			// direct CraftingType check below.
			CraftingRecipeShortcut recipe = call.User.ToShortcut() as CraftingRecipeShortcut;
			if (recipe != null)
			{
				// Index 0 selects the first secondary crafting type; without useSecondaryType the
				// recipe's main crafting type is used.
				CraftingType ct = (this.useSecondaryType ? recipe.Setting.GetSecondaryType(this.secondaryTypeIndex) : recipe.CraftingType);
				if (ct != null)
				{
					UIText uiText = this.text.Current;
					// Content codes come from the crafting type and the type codes from its parent
					// type.
					uiText.ReplaceContent(ct, ct.ParentType);

					if (this.useContentIcon)
					{
						uiText.UseContentIcons(ct);
					}

					uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

					return uiText;
				}
			}
			else if (call.User is CraftingType)
			{
				CraftingType ct = (CraftingType)call.User;

				UIText uiText = this.text.Current;
				uiText.ReplaceContent(ct, ct.ParentType);

				if (this.useContentIcon)
				{
					uiText.UseContentIcons(ct);
				}

				uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

				return uiText;
			}

			// Reached for users that are neither recipes nor crafting types, and for recipes whose
			// chosen type is null.
			return null;
		}
	}
}

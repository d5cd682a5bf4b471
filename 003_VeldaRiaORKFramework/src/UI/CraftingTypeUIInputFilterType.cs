using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Keeps or rejects inputs by the crafting type of the recipe in their context. isValid flips
	/// the test, so the same settings can either include or exclude one type.
	/// </summary>
	[EditorSettingInfo("Crafting Type", "Filters by the crafting type of the input's schematic context content.\n" +
		"Uses a bool value input.")]
	public class CraftingTypeUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
	{
		#region Variables

		[EditorHelp("Single Filter", "This filter can only be used alone.\n" +
			"Other filters will be disabled if this filter is enabled and this filter will be disabled if any other is enabled.")]
		public bool isSingleFilter = false;
		
		[EditorHelp("Check Unavailable", "The inputs will be checked if this filter is available.\n" +
			"If no input would be available for this filter, the filter will be unavailable (i.e. can't be used).")]
		public bool checkUnavailable = false;
		
		[EditorHelp("Crafting Type", "Select the crafting type that will be checked for.")]
		[EditorSeparator]
		public AssetSelection<CraftingTypeAsset> craftingType = new AssetSelection<CraftingTypeAsset>();

		[EditorHelp("Use Sub-Types", "The sub-types of the defined crafting type will also be checked.", "")]
		public bool useSubTypes = false;

		/// <summary>
		/// Compared with the IsType result. True keeps matching recipes; false keeps only recipes
		/// of other types.
		/// </summary>
		[EditorHelp("Is Valid", "The content must be of the defined crafting type.\n" +
			"If disabled, the content mustn't be of the defined crafting type.", "")]
		[EditorSeparator]
		public bool isValid = true;

		[EditorHelp("Use Content Icon", "Use the icon of the crafting type.")]
		[EditorSeparator][EditorLabel(
			"Crafting Type:\n" +
			"<name> = name, " +
			"<shortname> = short name, " +
			"<description> = description, " +
			"<icon> = icon, " +
			"<customcontent=KEY> = custom content 'KEY'\n" +
			"Parent Crafting Type:\n" +
			"<typename> = type name, " +
			"<typeshortname> = type short name, " +
			"<typedescription> = type description, " +
			"<typeicon> = type icon, " +
			"<typecustomcontent=KEY> = type custom content 'KEY'")]
		public bool useContentIcon = true;

		#endregion
		#region Constructors

		public CraftingTypeUIInputFilterType()
		{
		}

		#endregion
		#region Info

		/// <summary>
		/// Gets the string information of this type.
		/// </summary>
		/// <returns>The string information of this type.</returns>
		public override string ToString()
		{
			return this.GetFoldoutInfo();
		}

		/// <summary>
		/// Gets the custom foldout info.
		/// </summary>
		/// <returns>The string information.</returns>
		public virtual string GetFoldoutInfo()
		{
			// Example: with a selected type named Smithing this reads "Crafting Type (Smithing)".
			// The name comes from the selection's own ToString.
			return "Crafting Type (" + this.craftingType.ToString() + ")";
		}

		/// <summary>
		/// Gets and creates the displayed content.
		/// </summary>
		/// <returns>The new stored content.</returns>
		public override UIInputContent GetContent()
		{
			// Starts from the base content, then fills in the selected crafting type's texts so
			// the placeholders listed above resolve.
			var content = base.GetContent();
			if (this.craftingType.StoredAsset != null)
			{
				// Passing ParentType lets the <type...> placeholders show the parent crafting
				// type's name, description and icon.
				content.ReplaceContent(this.craftingType.StoredAsset.Settings, this.craftingType.StoredAsset.Settings.ParentType);
				// Icons are taken from the type only when enabled, so the base content's icon is
				// kept otherwise.
				if (this.useContentIcon == true)
				{
					content.UseContentIcons(this.craftingType.StoredAsset.Settings);
				}
			}
			else
			{
				// With no crafting type selected, the content is replaced with empty data.
				content.ReplaceContent(null);
			}

			return content;
		}

		#endregion
		#region BaseInput

		public override bool IsSingleFilter
		{
			get { return this.isSingleFilter; }
		}

		public override bool CheckUnavailable
		{
			get { return this.checkUnavailable; }
		}

		/// <summary>
		/// Checks if the passed call and content can be used to display an input with the filtered content.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="inputContent">The content that will be displayed if true is returned.</param>
		/// <param name="filterContent">The content to filter.</param>
		/// <returns>True, if an input with the passed content can be displayed for the passed call.</returns>
		public override bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent)
		{
			// Only crafting recipe shortcuts pass the cast. Any other shortcut kind becomes null
			// and is hidden, even when isValid is false.
			var recipe = ORKComponentHelper.ToShortcut(inputContent.SchematicContext) as CraftingRecipeShortcut;
			return recipe != null &&
				this.craftingType.StoredAsset != null &&
				recipe.Setting.IsType(this.craftingType.StoredAsset.Settings, this.useSubTypes) == this.isValid;
		}

		#endregion
	}
}

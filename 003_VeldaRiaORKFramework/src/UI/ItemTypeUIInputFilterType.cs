using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Keeps or rejects inputs by the item type of the inventory shortcut in their context. isValid
	/// flips the test, so the same settings can either include or exclude one type.
	/// </summary>
	[EditorSettingInfo("Item Type", "Filters by the item type of the input's schematic context content.\n" +
		"Uses a bool value input.")]
	public class ItemTypeUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
	{
		#region Variables

		[EditorHelp("Single Filter", "This filter can only be used alone.\n" +
			"Other filters will be disabled if this filter is enabled and this filter will be disabled if any other is enabled.")]
		public bool isSingleFilter = false;
		
		[EditorHelp("Check Unavailable", "The inputs will be checked if this filter is available.\n" +
			"If no input would be available for this filter, the filter will be unavailable (i.e. can't be used).")]
		public bool checkUnavailable = false;

		[EditorHelp("Item Type", "Select the item type that will be checked for.")]
		[EditorSeparator]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		[EditorHelp("Use Sub-Types", "The sub-types of the defined item type will also be checked.", "")]
		public bool useSubTypes = false;

		/// <summary>
		/// Compared with the IsItemType result. True keeps matching items; false keeps only items
		/// of other types.
		/// </summary>
		[EditorHelp("Is Valid", "The content must be of the defined item type.\n" + 
			"If disabled, the content mustn't be of the defined item type.", "")]
		[EditorSeparator]
		public bool isValid = true;

		[EditorHelp("Use Content Icon", "Use the icon of the item type.")]
		[EditorSeparator][EditorLabel(
			"Item Type:\n" +
			"<name> = name, " +
			"<shortname> = short name, " +
			"<description> = description, " +
			"<icon> = icon, " +
			"<customcontent=KEY> = custom content 'KEY'\n" +
			"Parent Item Type:\n" +
			"<typename> = type name, " +
			"<typeshortname> = type short name, " +
			"<typedescription> = type description, " +
			"<typeicon> = type icon, " +
			"<typecustomcontent=KEY> = type custom content 'KEY'")]
		public bool useContentIcon = true;

		#endregion
		#region Constructors

		public ItemTypeUIInputFilterType()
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
			// Example: with a selected type named Weapon this reads "Item Type (Weapon)". The name
			// comes from the selection's own ToString.
			return "Item Type (" + this.itemType.ToString() + ")";
		}

		/// <summary>
		/// Gets and creates the displayed content.
		/// </summary>
		/// <returns>The new stored content.</returns>
		public override UIInputContent GetContent()
		{
			// Starts from the base content, then fills in the selected item type's texts so the
			// placeholders listed above resolve.
			var content = base.GetContent();
			if (this.itemType.StoredAsset != null)
			{
				// Passing ParentType lets the <type...> placeholders show the parent item type's
				// name, description and icon.
				content.ReplaceContent(this.itemType.StoredAsset.Settings, this.itemType.StoredAsset.Settings.ParentType);
				// Icons are taken from the type only when enabled, so the base content's icon is
				// kept otherwise.
				if (this.useContentIcon == true)
				{
					content.UseContentIcons(this.itemType.StoredAsset.Settings);
				}
			}
			else
			{
				// With no item type selected, the content is replaced with empty data.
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
			// An input whose context is not an inventory shortcut is always hidden, even when
			// isValid is false.
			var asset = ORKComponentHelper.ToInventoryShortcut(inputContent.SchematicContext);
			return asset != null && this.itemType.StoredAsset != null &&
				asset.IsItemType(this.itemType.StoredAsset.Settings, this.useSubTypes) == this.isValid;
		}

		#endregion
	}
}

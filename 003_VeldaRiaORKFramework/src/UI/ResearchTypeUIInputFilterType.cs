using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Filters by the research type of the input's schematic context content.
	/// <br />Uses a bool value input.
	/// </summary>
	[EditorSettingInfo("Research Type", "Filters by the research type of the input's schematic context content.\nUses a bool value input.")]
	public class ResearchTypeUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
	{
		/// <summary>
		/// This filter can only be used alone.
		/// <br />Other filters will be disabled if this filter is enabled and
		/// this filter will be disabled if any other is enabled.
		/// </summary>
		[EditorHelp("Single Filter", "This filter can only be used alone.\nOther filters will be disabled if this filter is enabled and this filter will be disabled if any other is enabled.")]
		public bool isSingleFilter = false;
		/// <summary>
		/// The inputs will be checked if this filter is available.
		/// <br />If no input would be available for this filter, the filter will be
		/// unavailable (i.e. can't be used).
		/// </summary>
		[EditorHelp("Check Unavailable", "The inputs will be checked if this filter is available.\nIf no input would be available for this filter, the filter will be unavailable (i.e. can't be used).")]
		public bool checkUnavailable = false;
		/// <summary>
		/// Select the research type that will be checked for.
		/// </summary>
		[EditorHelp("Research Type", "Select the research type that will be checked for.")]
		[EditorSeparator]
		public AssetSelection<ResearchTypeAsset> researchType = new AssetSelection<ResearchTypeAsset>();
		/// <summary>
		/// The sub-types of the defined research type will also be checked.
		/// </summary>
		[EditorHelp("Use Sub-Types", "The sub-types of the defined research type will also be checked.", "")]
		public bool useSubTypes = false;
		/// <summary>
		/// The content must be of the defined research type.
		/// <br />If disabled, the content mustn't be of the defined research type.
		/// </summary>
		[EditorHelp("Is Valid", "The content must be of the defined research type.\nIf disabled, the content mustn't be of the defined research type.", "")]
		[EditorSeparator]
		public bool isValid = true;
		/// <summary>
		/// Use the icon of the research type.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the research type.")]
		[EditorSeparator]
		[EditorLabel("Research Type:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\nParent Research Type:\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		public bool useContentIcon = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResearchTypeUIInputFilterType"/> class.
		/// </summary>
		public ResearchTypeUIInputFilterType()
		{
		}
		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return this.GetFoldoutInfo();
		}
		
		/// <summary>
		/// Returns a <see cref="System.String" /> for the Unity Editor foldout.
		/// </summary>
		/// <returns>The string for the Unity Editor foldout.</returns>
		public virtual string GetFoldoutInfo()
		{
			// The foldout label shows the selected research type.
			return "Research Type (" + this.researchType.ToString() + ")";
		}

		/// <summary>
		/// Creates a input content for the filter.
		/// </summary>
		/// <returns>The input content.</returns>
		public override UIInputContent GetContent()
		{
			// The base content is kept and only its displayed content is replaced with the
			// research type and its parent type.
			UIInputContent content = base.GetContent();
			if (this.researchType.StoredAsset != null)
			{
				// The parent type is passed so the type text codes such as <typename> can resolve
				// against the parent research type.
				content.ReplaceContent(this.researchType.StoredAsset.Settings, this.researchType.StoredAsset.Settings.ParentType);
				// Icons are taken from the research type only when useContentIcon is set.
				if (this.useContentIcon) content.UseContentIcons(this.researchType.StoredAsset.Settings);
			}
			else
			{
				// With no research type selected, the content is cleared.
				content.ReplaceContent(null);
			}
			
			return content;
		}

		/// <summary>
		/// Gets a value indicating whether this filter is a single filter.
		/// <br />A single filter can only be used alone, other filters will be
		/// disabled if this filter is enabled and this filter will be disabled if any other
		/// is enabled.
		/// </summary>
		public override bool IsSingleFilter
		{
			get
			{
				return this.isSingleFilter;
			}
		}

		/// <summary>
		/// Gets a value indicating whether on the call, this filter only checks if it is
		/// usable and returns true if not at all and doesn't display inputs.
		/// </summary>
		public override bool CheckUnavailable
		{
			get
			{
				return this.checkUnavailable;
			}
		}
		
		/// <summary>
		/// Checks if an input is displayed with the filter.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <param name="inputContent">The input content.</param>
		/// <param name="filterContent">The filter content.</param>
		/// <returns><c>true</c> if the input is displayed, <c>false</c> else.</returns>
		public override bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent)
		{
			// A research tree is checked directly against the selected type.
			if (inputContent.SchematicContext is ResearchTree)
			{
				// This uses the same inversion rule: with isValid false, a tree that is not of the
				// type is displayed. With no type selected, the input is hidden.
				return this.researchType.StoredAsset != null && ((ResearchTree)inputContent.SchematicContext).Setting.IsType(this.researchType.StoredAsset.Settings, this.useSubTypes) == this.isValid;
			}
			else if (inputContent.SchematicContext is ResearchItem)
			{
				// A research item is checked through its owning tree's type, so every item in a
				// tree passes or fails together.
				return this.researchType.StoredAsset != null && ((ResearchItem)inputContent.SchematicContext).ResearchTree.Setting.IsType(this.researchType.StoredAsset.Settings, this.useSubTypes) == this.isValid;
			}
			else return false;
		}
	}
}

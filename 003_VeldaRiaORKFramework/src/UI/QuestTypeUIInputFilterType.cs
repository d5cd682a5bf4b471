using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Filters by the quest type of the input's schematic context content.
	/// <br />Uses a bool value input.
	/// </summary>
	[EditorSettingInfo("Quest Type", "Filters by the quest type of the input's schematic context content.\nUses a bool value input.")]
	public class QuestTypeUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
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
		/// Select the quest type that will be checked for.
		/// </summary>
		[EditorHelp("Quest Type", "Select the quest type that will be checked for.")]
		[EditorSeparator]
		public AssetSelection<QuestTypeAsset> questType = new AssetSelection<QuestTypeAsset>();
		/// <summary>
		/// The sub-types of the defined quest type will also be checked.
		/// </summary>
		[EditorHelp("Use Sub-Types", "The sub-types of the defined quest type will also be checked.", "")]
		public bool useSubTypes = false;
		/// <summary>
		/// The content must be of the defined quest type.
		/// <br />If disabled, the content mustn't be of the defined quest type.
		/// </summary>
		[EditorHelp("Is Valid", "The content must be of the defined quest type.\nIf disabled, the content mustn't be of the defined quest type.", "")]
		[EditorSeparator]
		public bool isValid = true;
		/// <summary>
		/// Use the icon of the quest type.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the quest type.")]
		[EditorSeparator]
		[EditorLabel("Quest Type:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\nParent Quest Type:\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		public bool useContentIcon = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="QuestTypeUIInputFilterType"/> class.
		/// </summary>
		public QuestTypeUIInputFilterType()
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
			// The foldout label shows the selected quest type, so two filters can be told apart in
			// the editor.
			return "Quest Type (" + this.questType.ToString() + ")";
		}

		/// <summary>
		/// Creates a input content for the filter.
		/// </summary>
		/// <returns>The input content.</returns>
		public override UIInputContent GetContent()
		{
			// The base content is kept and only its displayed content is replaced by the quest
			// type, so the other base settings stay in place.
			UIInputContent content = base.GetContent();
			if (this.questType.StoredAsset != null)
			{
				// The parent type is passed as well, so the type text codes such as <typename> in
				// the label can resolve.
				content.ReplaceContent(this.questType.StoredAsset.Settings, this.questType.StoredAsset.Settings.ParentType);
				// Icons are taken from the quest type only when enabled; otherwise the icon from
				// the base content is kept.
				if (this.useContentIcon) content.UseContentIcons(this.questType.StoredAsset.Settings);
			}
			else
			{
				// With no quest type selected, the content is cleared instead of keeping stale
				// data.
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
			// Any input whose context is not a quest is never displayed, and this holds even when
			// isValid is false.
			Quest quest = inputContent.SchematicContext as Quest;
			// Setting isValid to false inverts the check; a quest of a different type passes, for
			// example IsType false == isValid false gives true. With no quest type selected, the
			// input is hidden.
			return quest != null &&
					this.questType.StoredAsset != null &&
					quest.Setting.IsType(this.questType.StoredAsset.Settings, this.useSubTypes) == this.isValid;
		}
	}
}

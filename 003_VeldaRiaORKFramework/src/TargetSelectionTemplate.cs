using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Target selection template. Defines the settings for an target selection.
	/// </summary>
	/// @page custom-target-template Custom Target Template
	/// Custom target templates are custom defined templates which can be selected as target type for actions (e.g. abilities, items, ...).
	public class TargetSelectionTemplate : BaseIndexData
	{
		#region Inspector Variables
		/// <summary>
		/// The name.
		/// </summary>
		[EditorHelp("Name", "The name of this target selection template.", "")]
		[EditorFoldout("Base Settings", "Set the name and base settings of this target selection template.", "")]
		[EditorWidth(true)]
		[EditorEndFoldout]
		public string name = "";

		/// <summary>
		/// The base target settings.
		/// </summary>
		public TargetSelectionSettings settings = new TargetSelectionSettings();
		#endregion

		#region Construction
		/// <summary>
		/// Creates an instance of 'TargetSelectionTemplate'.
		/// </summary>
		public TargetSelectionTemplate()
		{
		}

		/// <summary>
		/// Creates an instance of 'TargetSelectionTemplate'.
		/// </summary>
		/// <param name="name">The name.</param>
		public TargetSelectionTemplate(string name) : base(name)
		{
			// The name is also kept in this field because EditorName reads and writes it.
			this.name = name;
		}

		/// <summary>
		/// Creates an instance of 'TargetSelectionTemplate'.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="targetType">The target type.</param>
		/// <param name="targetRange">The target range.</param>
		public TargetSelectionTemplate(string name, TargetType targetType, TargetRange targetRange) : base(name)
		{
			this.name = name;
			// Replaces the empty settings from the field initializer with settings built from the
			// given target type and range.
			this.settings = new TargetSelectionSettings(targetType, targetRange);
		}
		#endregion

		#region Inspector
		/// <summary>
		/// Gets or sets the name of the editor.
		/// </summary>
		/// <value>The name of the editor.</value>
		public override string EditorName
		{
			get
			{
				// The editor label and the template name are the same field, so renaming in the
				// editor renames the template.
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		#endregion
	}
}

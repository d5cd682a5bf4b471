using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Target selection make defining the target for actions easier.
	/// 
	/// A target selection has a type, which defines which kind of target selection will be used:
	/// - Template: The target selection template is used.
	/// - Custom: The defined target selection is used.
	/// - Default: the default target selection settings are used.
	/// </summary>
	public class TargetSelection : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// The target selection template that will be used (only for targeting type 'Template').
		/// </summary>
		[EditorHelp("Template", "Select the template that will be used.", "")]
		[EditorCondition("type", TargetSelectionType.Template)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorCallback("button:TargetSelectionTemplateToCustom", EditorCallbackType.After)]
		public AssetSelection<TargetSelectionTemplateAsset> template;

		/// <summary>
		/// The custom defined target selection (only for target type 'Custom').
		/// </summary>
		[EditorCallback("button:CustomTargetSelectionToTemplate", EditorCallbackType.BeforeEnd)]
		[EditorCondition("type", TargetSelectionType.Custom)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TargetSelectionSettings custom;

		/// <summary>
		/// The selection type which will be used.
		/// </summary>
		[EditorHelp("Target Selection Type", "Select which target selection will be used:\n" +
			"- Template: The target selection defined in a target selection template.\n" +
			"- Custom: A custom target selection defined here.\n" +
			"- Default: The related default target selection defined in 'Battles > Target Settings'. E.g. 'Default Enemy Single' uses the default 'Enemy Single' target selection.\n\n" +
			"An 'Enemy Single' target selection will be used if no defined target selection is found.", "")]
		[EditorCallback("button:DefaultTargetSelectionToCustom", EditorCallbackType.After)]
		public TargetSelectionType type = TargetSelectionType.DefaultEnemySingle;

		/// <summary>
		/// Returns the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			// Templates show their own text, or just "Template" when none is selected. Other types
			// show the enum name.
			if (this.type == TargetSelectionType.Template)
			{
				return this.template != null ? ("" + this.template) : "Template";
			}
			return this.type.ToString();
		}

		/// <summary>
		/// Returns the targeting settings.
		/// </summary>
		/// <param name="typeDefaultSelections">Type default selections.</param>
		/// <returns>The target selection settings.</returns>
		public TargetSelectionSettings GetTargetSelection(DefaultTargetSelections typeDefaultSelections)
		{
			// Resolution order: template, custom, caller's type defaults, global defaults,
			// built-in default. A template type with no stored asset, or a null custom, falls
			// through to the default lookups.
			if (this.type == TargetSelectionType.Template)
			{
				if (this.template != null && this.template.StoredAsset != null)
				{
					return this.template.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.Custom == this.type)
			{
				if (this.custom != null)
				{
					return this.custom;
				}
			}
			// Callers may pass null here, which skips straight to the global defaults in the
			// target settings.
			TargetSelectionSettings settings = typeDefaultSelections != null ?
				typeDefaultSelections.GetTargetSelection(this.type) : null;
			if (settings != null)
			{
				return settings;
			}
			settings = ORK.TargetSettings.defaultTargetSelections.GetTargetSelection(this.type);
			if (settings != null)
			{
				return settings;
			}
			// Reached only when every lookup gave null, so the warning is logged on each such
			// call.
			Debug.LogWarning("" +
				"Warning! No target selection found.\n" +
				"Ability/item without defined target selection and no default target selection ('Battles > Target Settings').\n" +
				"Falling back to a single enemy target selection.");
			return TargetSelectionSettings.Default;
		}
	}
}

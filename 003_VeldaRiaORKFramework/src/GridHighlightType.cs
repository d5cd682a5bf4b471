using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Grid highlight type.
	/// </summary>
	public class GridHighlightType : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// The highlight type.
		/// </summary>
		[EditorHelp("Highlight Type", "Select the type of this grid highlight:", "")]
		[EditorInfo (settingBaseType = typeof(BaseGridHighlightType), settingAutoSetup = "settings")]
		public string type = typeof(PrefabGridHighlightType).ToString();
		
		/// <summary>
		/// The grid highlight script.
		/// </summary>
		public BaseGridHighlightType settings = new PrefabGridHighlightType();

		/// <summary>
		/// Returns an additional foldout info string for the editor.
		/// </summary>
		/// <returns>The additional foldout info string.</returns>
		public virtual string GetFoldoutInfo()
		{
			// The foldout shows the current highlight settings' string form.
			return this.settings.ToString();
		}
		
		/// <summary>
		/// Called when a field should be auto set up.
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if ("settings" == fieldName)
			{
				// The script is swapped only when its type no longer matches the selected type
				// name.
				if (!this.settings.IsType(this.type))
				{
					// Existing data is carried over into the new highlight type wherever field
					// names match.
					var data = this.settings.GetData();
					var obj = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseGridHighlightType));
					if (obj is BaseGridHighlightType)
					{
						this.settings = (BaseGridHighlightType)obj;
						this.settings.SetData(data);
					}
					else
					{
						// If the type name can't be created, this falls back to the prefab
						// highlight and resets the name to match.
						this.settings = new PrefabGridHighlightType();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
	}
}

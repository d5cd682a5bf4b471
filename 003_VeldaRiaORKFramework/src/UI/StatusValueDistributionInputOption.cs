using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A class to select an input option that can be initialized.
	/// </summary>
	[EditorLanguageExport("InputOption")]
	public class StatusValueDistributionInputOption<T> : BaseData
		where T : IObjectSelection, new()
	{
		/// <summary>
		/// The input type.
		/// </summary>
		[EditorHelp("Option Type",
			"Select the type of the option:",
			"")]
		[EditorInfo(
			settingBaseType = typeof(BaseSVDInputOption),
			settingAutoSetup = "settings")]
		public string type = "";

		/// <summary>
		/// The option's settings.
		/// </summary>
		[EditorSeparator]
		public BaseSVDInputOption<T> settings = new StatusValueSVDInputOption<T>();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public StatusValueDistributionInputOption() : base()
		{
			// The type name is set to match the default settings, so the editor starts out in step
			// with them.
			this.type = this.settings.GetGenericTypeName();
		}

		/// <summary>
		/// Sets up the setting class automatically, if possible.
		/// </summary>
		/// <param name="fieldName">The setting field's name, which is used to have a
		/// 'child settings link', e.g. KEY, SRC, etc.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			// Runs only when the selected type name no longer matches the current settings.
			if(this.settings.IsType(this.type) == false)
			{
				// The old data is kept and applied to the new instance, so fields that both types
				// share survive the type switch.
				DataObject data = this.settings.GetData();
				Type newType = ReflectionTypeHandler.Instance.GetType(this.type, typeof(BaseSVDInputOption));
				if(newType != null)
				{
					// The found type is generic, so it is closed over T before it is created.
					object svd = ReflectionTypeHandler.Instance.CreateInstance(newType.MakeGenericType(typeof(T)));
					if(svd is BaseSVDInputOption<T>)
					{
						this.settings = (BaseSVDInputOption<T>)svd;
						this.settings.SetData(data);
					}
					else
					{
						// If the type can't be created or resolved, the option falls back to a
						// status value option and resets the type name to match.
						this.settings = new StatusValueSVDInputOption<T>();
						this.settings.SetData(data);
						this.type = this.settings.GetGenericTypeName();
					}
				}
				else
				{
					this.settings = new StatusValueSVDInputOption<T>();
					this.settings.SetData(data);
					this.type = this.settings.GetGenericTypeName();
				}
			}
		}
	}
}

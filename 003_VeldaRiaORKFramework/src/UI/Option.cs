using System;
using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Option with any option settings.
	/// </summary>
	[Serializable()]
	public class Option : BaseData, IFoldoutInfo
	{
		[EditorHelp("Option Type", "Select the type of the option:", "")]
		[EditorInfo(settingBaseType = typeof(BaseOptionType), settingAutoSetup="settings")]
		public string type = typeof(MusicVolumeOptionType).ToString();

		public BaseOptionType settings = new MusicVolumeOptionType();

		/// <summary>
		/// Automatically fixes the setting type.
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName)
			{
				// Rebuilds the settings only when the selected type name no longer matches, so
				// existing settings are kept otherwise.
				if(!settings.IsType(this.type))
				{
					// Data is captured before replacement so fields shared by the old and new
					// types carry over.
					DataObject data = this.settings.GetData();
					object result = ReflectionTypeHandler.Instance.CreateInstance(
						this.type,
						typeof(BaseOptionType));
					if(result is BaseOptionType)
					{
						this.settings = (BaseOptionType) result;
						this.settings.SetData(data);
					}
					else
					{
						// If the type name cannot be instantiated as an option type, this falls
						// back to music volume and rewrites the type name to match.
						this.settings = new MusicVolumeOptionType();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}

		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}
	}
}

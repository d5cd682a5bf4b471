/// <summary>
/// Used by the status change.
/// </summary>
using UnityEngine;
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status change's type.
	/// </summary>
	public class StatusChangeType : BaseData, IFoldoutInfo
	{
		[EditorHelp("Change Type", "Select the type of this status change:", "")]
		[EditorInfo(settingBaseType = typeof(BaseStatusChangeType), settingAutoSetup = "settings")]
		public string type = typeof(StatusValueStatusChangeType).ToString();
		/// <summary>
		/// The settings.
		/// </summary>
		public BaseStatusChangeType settings = new StatusValueStatusChangeType();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusChangeType"/> class.
		/// </summary>
		public StatusChangeType()
		{

		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public virtual string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}

		/// <summary>
		/// Automatics setup.
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if ("settings" == fieldName)
			{
				// Settings are only replaced when the selected type differs, so the existing data
				// is kept otherwise.
				if (this.settings.IsType(this.type) == false)
				{
					// The old data is read first so that fields shared with the new type carry
					// over.
					var oldData = this.settings.GetData();
					var newType = ReflectionTypeHandler.Instance.
						CreateInstance(this.type, typeof(BaseStatusChangeType));
					if (newType is BaseStatusChangeType)
					{
						this.settings = (BaseStatusChangeType)newType;
						this.settings.SetData(oldData);
					}
					else
					{
						// When the type name cannot be created as a status change type, fall back
						// to a status value change and reset the type name to match it.
						this.settings = new StatusValueStatusChangeType();
						this.settings.SetData(oldData);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
	}
}

/*
 * Keeps the name of a custom target type together with a live instance of that type. When the
 * editor sets up "settings", the instance is rebuilt to match the stored name.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class CustomTargetSettings : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// The custom target type class name.
		/// </summary>
		[EditorHelp("Custom Target Type", "Select the type of this custom targeting:", "")]
		[EditorInfo(settingBaseType = typeof(BaseCustomTargetType), settingAutoSetup = "settings")]
		public string type = typeof(StatusValueSortedCustomTargetType).ToString();

		/// <summary>
		/// The custom target type settings.
		/// </summary>
		public BaseCustomTargetType settings = new StatusValueSortedCustomTargetType();

		public CustomTargetSettings()
		{ }

		public virtual string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}

		public override void EditorAutoSetup(string fieldName)
		{
			if ("settings" == fieldName)
			{
				// When the instance doesn't match the name, its data is saved first and then
				// copied into a new instance made through reflection. If that fails,
				// StatusValueSortedCustomTargetType is used instead and the type name is reset to
				// match it.
				if (!this.settings.IsType(this.type))
				{
					DataObject data = this.settings.GetData();
					object obj = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseCustomTargetType));
					if (obj is BaseCustomTargetType)
					{
						this.settings = (BaseCustomTargetType)obj;
						this.settings.SetData(data);
					}
					else
					{
						this.settings = new StatusValueSortedCustomTargetType();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
	}
}

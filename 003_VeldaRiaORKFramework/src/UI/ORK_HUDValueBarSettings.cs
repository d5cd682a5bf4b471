namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using VeldaRia.ORKFramework;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Value bar settings.
	/// </summary>
	public class ORK_HUDValueBarSettings : BaseData, IHUDValueBarSettings
	{
		#region - Variables -
		
		/// <summary>
		/// Value Type.
		/// Select which value will be displayed by the value bar:
		/// </summary>
		[EditorHelp("Value Type", "Select which value will be displayed by the value bar:", "")]
		[EditorInfo(settingBaseType=typeof(BaseORKHUDValueBarType), settingAutoSetup="settings")]
		public string type = typeof(LevelPointsHUDValueBarType).ToString();

		/// <summary>
		/// The specific settings.
		/// </summary>
		public BaseORKHUDValueBarType settings = new LevelPointsHUDValueBarType();
		#endregion
		
		#region - Functions -

		#region - Editor -
		/// <summary>
		/// Auto setup fields by name.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if ("settings" == fieldName)
			{
				// The settings object is rebuilt only when the selected type name no longer
				// matches its class.
				if (!this.settings.IsType(this.type))
				{
					// The current data is saved first so that fields with matching names carry
					// over to the new instance.
					DataObject data = this.settings.GetData();
					object o = ReflectionTypeHandler.Instance.CreateInstance(this.type,
					                                                         typeof(BaseORKHUDValueBarType));
					if (o is BaseORKHUDValueBarType)
					{
						this.settings = (BaseORKHUDValueBarType)o;
						this.settings.SetData(data);
					}
					else
					{
						// If the type name cannot be turned into a value bar type, the default
						// level points type is used and the name is reset to match it.
						this.settings = new LevelPointsHUDValueBarType();
						this.settings.SetData(data);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
		#endregion

		#region - Functions -

		#region - Update -

		/// <summary>
		/// Update the given value bar.
		/// </summary>
		/// <param name="valueBar">The value bar to update.</param>
		/// <param name="call">The data call.</param>
		/// <returns>True if updated.</returns>
		public virtual bool Update(IHUDValueBar valueBar, DataCall call)
		{
			// All value bar work is handed to the selected type's settings, so this class only
			// holds the type choice.
			return this.settings.Update(valueBar, call);
		}

		/// <summary>
		/// Gets the values to display.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <param name="value">The value.</param>
		/// <param name="displayedValue">The displayed value.</param>
		/// <param name="minValue">The minimum value.</param>
		/// <param name="maxValue">The maximum value.</param>
		/// <returns>True if set.</returns>
		public virtual bool GetValues(DataCall call, ref float value, ref float displayedValue,
		                              ref float minValue, ref float maxValue)
		{
			return this.settings.GetValues(call, ref value, ref displayedValue, ref minValue, ref maxValue);
		}
		#endregion

		#region - Functions - Handling -

		/// <summary>
		/// Registers the handlers used by the used objects.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <param name="notify">The OnChanged function.</param>
		/// <param name="handlers">The changed handler list the used
		/// VariableHandler will be added to.</param>
		public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			this.settings.Register(call, notify, ref handlers);
		}

		/// <summary>
		/// Unregisters the handlers used, if given.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <param name="notify">The OnChanged function.</param>
		/// <param name="handlers">The handler list used by VariableHandler.</param>
		public virtual void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			this.settings.Unregister(call, notify, ref handlers);
		}
		#endregion

		#endregion

		#endregion
	}
}

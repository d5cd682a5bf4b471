namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using System.Collections.Generic;

	/// <summary>
	/// Abstract base value bar type class.
	/// </summary>
	public abstract class BaseORKHUDValueBarType : BaseTypeData, IHUDValueBarSettings
	{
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
			// Returning false means this bar type had nothing to show for the call.
			return false;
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
			return false;
		}

		/// <summary>
		/// Gets the modified filling for parts of the value bar which do not display values.
		/// E.g. unfilled areas.
		/// </summary>
		/// <param name="type">The fill type.</param>
		/// <param name="autoValue">The auto value used by the fill type.</param>
		/// <returns>The modified value.</returns>
		public virtual float GetUnusedFilling(ValueBarUnusedFillType type, float autoValue)
		{
			// Full and Empty give fixed fillings of 1 and 0; any other fill type uses the given
			// auto value unchanged.
			if (ValueBarUnusedFillType.Full == type)
			{
				return 1f;
			}
			else if (ValueBarUnusedFillType.Empty == type)
			{
				return 0f;
			}
			return autoValue;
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
		}

		/// <summary>
		/// Unregisters the handlers used, if given.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <param name="notify">The OnChanged function.</param>
		/// <param name="handlers">The handler list used by VariableHandler.</param>
		public virtual void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
		}
		#endregion

		#endregion
	}
}

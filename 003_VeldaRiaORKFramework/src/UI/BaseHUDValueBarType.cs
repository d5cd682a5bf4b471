using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Base class for HUD value bar types.
	/// </summary>
	public abstract class BaseHUDValueBarType : BaseTypeData, IHUDValueBarSettings
	{
		#region Update

		/// <summary>
		/// Updates the filling of a ValueBar.
		/// </summary>
		/// <returns><c>true</c>, if the ValueBar is visible, <c>false</c> otherwise.</returns>
		/// <param name="valueBar">Value bar.</param>
		/// <param name="call">The data call.</param>
		public virtual bool Update(IHUDValueBar valueBar, DataCall call)
		{
			// Without an override, a bar of this type always reports itself as hidden.
			return false;
		}

		#endregion

		#region Get

		/// <summary>
		/// Gets the values of the ValueBar.
		/// </summary>
		/// <returns><c>true</c>, if there are values, <c>false</c> otherwise.</returns>
		/// <param name="call">The data call.</param>
		/// <param name="value">(out) The current value.</param>
		/// <param name="displayedValue">(out) The displayed value.</param>
		/// <param name="minValue">(out) The minimum value.</param>
		/// <param name="maxValue">(out) The maximum value.</param>
		public virtual bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			// The base type reports no values and leaves the ref arguments untouched, so callers
			// must check the return before using them.
			return false;
		}

		/// <summary>
		/// Gets the unused filling for the given type.
		/// </summary>
		/// <returns>The filling.</returns>
		/// <param name="type">The type.</param>
		/// <param name="autoValue">The automatic value.</param>
		public virtual float GetUnusedFilling(ValueBarUnusedFillType type, float autoValue)
		{
			// Full and Empty map to the fixed fill fractions 1 and 0, so these two types ignore
			// autoValue entirely.
			if(ValueBarUnusedFillType.Full == type)
			{
				return 1.0f;
			}
			else if(ValueBarUnusedFillType.Empty == type)
			{
				return 0.0f;
			}

			// Any fill type other than Full or Empty falls through to the caller's automatic
			// value, so a newly added enum member behaves like automatic filling unless it gets
			// its own branch here.
			return autoValue;
		}

		#endregion

		#region DataCall

		/// <summary>
		/// Registers variables which require a rebuild, if they change.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <param name="notify">The notify delegate.</param>
		/// <param name="handlers">(out) The handler list.</param>
		public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			
		}

		/// <summary>
		/// Unregisters variables.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <param name="notify">The notify delegate.</param>
		/// <param name="handlers">(out) The handler list.</param>
		public virtual void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			
		}

		#endregion
	}
}

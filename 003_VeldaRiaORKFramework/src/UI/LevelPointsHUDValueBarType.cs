namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using VeldaRia.ORKFramework;
	using System.Collections.Generic;

	/// <summary>
	/// Level type.
	/// </summary>
	[EditorSettingInfo("Level Points", "The level points of an ability or equipment.")]
	public class LevelPointsHUDValueBarType : BaseORKHUDValueBarType
	{
		#region - Functions -

		#region - Update -

		/// <summary>
		/// Update the given value bar.
		/// </summary>
		/// <param name="valueBar">The value bar to update.</param>
		/// <param name="call">The data call.</param>
		/// <returns>True if updated.</returns>
		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			IShortcut cut = ORKComponentHelper.ToShortcut(call.User);
			// Equipment is checked first; any other shortcut is resolved as an ability, and
			// anything that is not an ability gives no bar.
			if (cut is EquipShortcut)
			{
				EquipShortcut eq = (EquipShortcut)cut;
				// Equipment or abilities that cannot level up show no bar, although Register still
				// subscribes to their level point changes.
				if (eq.CanLevelUp())
				{
					valueBar.UpdateContent(call, eq.LevelPoints, eq.LevelPoints,
					                       eq.MinLevelPoints, eq.MaxLevelPoints);
					return true;
				}
			}
			else if (cut != null)
			{
				AbilityShortcut ab = AbilityShortcut.GetAbilityShortcut(cut);
				if (ab != null && ab.CanLevelUp())
				{
					valueBar.UpdateContent(call, ab.LevelPoints, ab.LevelPoints,
					                       ab.MinLevelPoints, ab.MaxLevelPoints);
					return true;
				}
			}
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
		public override bool GetValues(DataCall call, ref float value, ref float displayedValue,
		                               ref float minValue, ref float maxValue)
		{
			IShortcut cut = ORKComponentHelper.ToShortcut(call.User);
			if (cut is EquipShortcut)
			{
				EquipShortcut eq = (EquipShortcut)cut;
				if (eq.CanLevelUp())
				{
					value = eq.LevelPoints;
					displayedValue = eq.LevelPoints;
					minValue = eq.MinLevelPoints;
					maxValue = eq.MaxLevelPoints;
					return true;
				}
			}
			else if (cut != null)
			{
				AbilityShortcut ab = AbilityShortcut.GetAbilityShortcut(cut);
				if (ab != null && ab.CanLevelUp())
				{
					value = ab.LevelPoints;
					displayedValue = ab.LevelPoints;
					minValue = ab.MinLevelPoints;
					maxValue = ab.MaxLevelPoints;
					return true;
				}
			}
			return false;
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
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			IShortcut cut = ORKComponentHelper.ToShortcut(call.User);
			// Events are subscribed without the level-up check, so Unregister does the same to
			// remove the same subscription.
			if (cut is EquipShortcut)
			{
				EquipShortcut eq = (EquipShortcut)cut;
				eq.LevelPointsChanged += notify;
			}
			else if (cut != null)
			{
				AbilityShortcut ab = AbilityShortcut.GetAbilityShortcut(cut);
				if (ab != null)
				{
					ab.LevelPointsChanged += notify;
				}
			}
		}

		/// <summary>
		/// Unregisters the handlers used, if given.
		/// </summary>
		/// <param name="call">The data call, containing the objects.</param>
		/// <param name="notify">The OnChanged function.</param>
		/// <param name="handlers">The handler list used by VariableHandler.</param>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			IShortcut cut = ORKComponentHelper.ToShortcut(call.User);
			if (cut is EquipShortcut)
			{
				EquipShortcut eq = (EquipShortcut)cut;
				eq.LevelPointsChanged -= notify;
			}
			else if (cut != null)
			{
				AbilityShortcut ab = AbilityShortcut.GetAbilityShortcut(cut);
				if (ab != null)
				{
					ab.LevelPointsChanged -= notify;
				}
			}
		}
		#endregion

		#endregion
	}
}

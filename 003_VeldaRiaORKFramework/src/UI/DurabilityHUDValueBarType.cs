namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using VeldaRia.ORKFramework;
	using System.Collections.Generic;

	/// <summary>
	/// Equipment durability type.
	/// </summary>
	[EditorSettingInfo("Durability", "The durability of an equipment.")]
	public class DurabilityHUDValueBarType : BaseORKHUDValueBarType
	{
		#region - Variables -
		
		/// <summary>
		/// Invert Durability.
		/// The durability will be displayed reversed, i.e. the durability will count up instead of down.
		/// </summary>
		[EditorHelp("Invert Durability", "The durability will be displayed reversed, i.e. the durability will count up instead of down.", "")]
		public bool invertDurability = false;
		#endregion
		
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
			EquipShortcut eq = EquipShortcut.GetEquipShortcut(call.User);
			// A durability of -1 marks equipment without durability, so no bar is shown and no
			// event is subscribed.
			if (eq != null && eq.Durability != -1f)
			{
				// With inversion the used-up amount is shown: durability 30 of a maximum of 100 is
				// shown as 70.
				float durability = this.invertDurability ? eq.MaxDurability - eq.Durability : eq.Durability;
				valueBar.UpdateContent(call, durability, durability, 0f, eq.MaxDurability);
				return true;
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
			EquipShortcut eq = EquipShortcut.GetEquipShortcut(call.User);
			if (eq != null && eq.Durability != -1f)
			{
				float durability = this.invertDurability ? eq.MaxDurability - eq.Durability : eq.Durability;
				value = durability;
				displayedValue = durability;
				minValue = 0f;
				maxValue = eq.MaxDurability;
				return true;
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
			EquipShortcut eq = EquipShortcut.GetEquipShortcut(call.User);
			// This uses the same condition as Update, so only equipment that shows a bar gets the
			// durability event.
			if (eq != null && eq.Durability != -1f)
			{
				eq.DurabilityChanged += notify;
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
			EquipShortcut eq = EquipShortcut.GetEquipShortcut(call.User);
			// This must use the same condition as Register so that the subscription it added is
			// removed.
			if (eq != null && eq.Durability != -1f)
			{
				eq.DurabilityChanged -= notify;
			}
		}
		#endregion

		#endregion
	}
}

/*
 * Shows a combatant's used inventory space, or the free space when inverted, on a bar from 0 to
 * the inventory's TotalSpace. Update and GetValues compute the same value and return true for any
 * combatant, or false when call.User does not resolve to one. The bar refreshes through the
 * combatant's UI inventory changed event.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Inventory space HUD ValueBar type.
	/// </summary>
	[EditorSettingInfo("Inventory Space", "Displays the combatant's inventory space.")]
	public class InventorySpaceHUDValueBarType : BaseORKHUDValueBarType
	{
		/// <summary>
		/// Inverting shows the free space: TotalSpace 20 with Space 15 gives a value of 5.
		/// </summary>
		[EditorHelp("Invert Space", "The inventory space will be displayed reversed, i.e. the space will count down instead of up.", "")]
		public bool invertSpace = false;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.InventorySpaceHUDValueBarType"/> class.
		/// </summary>
		public InventorySpaceHUDValueBarType()
		{
		}

		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				// No clamping is done here, so the value goes to the bar exactly as computed.
				float value = (this.invertSpace ? combatant.Inventory.TotalSpace - combatant.Inventory.Space : combatant.Inventory.Space);
				valueBar.UpdateContent(call, value, value, 0f, combatant.Inventory.TotalSpace);
				return true;
			}
			return false;
		}

		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				float value2 = (this.invertSpace ? combatant.Inventory.TotalSpace - combatant.Inventory.Space : combatant.Inventory.Space);
				value = value2;
				displayedValue = value2;
				minValue = 0f;
				maxValue = combatant.Inventory.TotalSpace;
				return true;
			}
			return false;
		}

		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				// Hooks the event on the combatant resolved at registration time, so Unregister
				// must resolve the same combatant to remove it.
				combatant.Events.UIInventoryChanged += notify;
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.UIInventoryChanged -= notify;
			}
		}
	}
}

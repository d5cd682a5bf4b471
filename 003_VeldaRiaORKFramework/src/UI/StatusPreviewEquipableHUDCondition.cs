/*
 * A HUD condition that reads the status preview of the combatant behind the HUD user and checks
 * whether the previewed equipment is equipable. Register hooks notify to the shared PreviewChanged
 * event. As a result the HUD rechecks on every preview change, whatever its user.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Status Preview Equipable", "Checks if the HUD user is a combatant with a status preview for an equipment (requires a combatant).")]
	public class StatusPreviewEquipableHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Has Equipable Status Preview", "Select if the user needs to have a status preview for an equipment:\n" +
		                          "- Yes: The HUD user is a combatant with a status preview for an equipable equipment.\n" +
		                          "- No: The HUD user is a combatant with a status preview for a not equipable equipment.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider isEquipable = Consider.Ignore;

		public StatusPreviewEquipableHUDCondition()
			: base()
		{ }

		public override string ToString()
		{
			return "Status Preview Equipable";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.isEquipable)
			{
                var combatant = ORKComponentHelper.ToCombatant(call.User);
				// This needs a combatant with an available preview whose own isEquipable equals
				// Yes. A preview set to Ignore therefore fails both Yes and No.
				return (combatant != null
				        && combatant.Status.PreviewAvailable
				        && Consider.Yes == combatant.Status.Preview.isEquipable);
            }
			else if (Consider.No == this.isEquipable)
			{
                var combatant = ORKComponentHelper.ToCombatant(call.User);
				return (combatant != null
				        && combatant.Status.PreviewAvailable
				        && Consider.No == combatant.Status.Preview.isEquipable);
			}
			else
			{
				return true;
			}
		}

		public override void Register(Makinom.DataCall call, Makinom.Notify notify,
		                              ref List<Makinom.VariableHandler> unregisterHandlers)
		{
			// The event's publisher keeps notify until Unregister removes the same delegate.
			// Register doesn't look at the call, so every instance subscribes to the same event.
			ORK.Game.Previews.PreviewChanged += notify;
		}
		public override void Unregister(Makinom.DataCall call, Makinom.Notify notify)
		{
			ORK.Game.Previews.PreviewChanged -= notify;
		}
	}
}

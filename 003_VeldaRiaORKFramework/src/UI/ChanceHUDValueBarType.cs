/*
 * Shows the hit or critical chance from a combatant's current action preview, on a bar that spans
 * the game's random range from minRandomRange to maxRandomRange. Update and GetValues both need a
 * combatant whose available preview carries chance data, and they return false otherwise, leaving
 * the bar untouched. Register ties the notify callback to the global preview changed event rather
 * than to the combatant, so any preview change refreshes every bar of this type.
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
	/// Chance HUD ValueBar type.
	/// </summary>
	[EditorSettingInfo ("Chance", "Displays the hit or critical chance of the previewed ability on the combatant. Only used when there's a preview.")]
	public class ChanceHUDValueBarType : BaseORKHUDValueBarType
	{
		[EditorHelp("Is Critical", "Show the critical chance.\nIf disabled, show's the hit chance.")]
		public bool isCritical = false;

		[EditorHelp("Show No Chance", "Show the chance text even if no chance is used (e.g. displaying 100 % hit chance)." +
			"\nIf disabled, the chance text will only be displayed if the chance is actually used (e.g. hit chance, critical chance).", "")]
		public bool showNoChance = false;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ChanceHUDValueBarType"/> class.
		/// </summary>
		public ChanceHUDValueBarType()
		{
		}

		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null && combatant.Status.PreviewAvailable && combatant.Status.Preview.isChanceAvailable)
			{
				bool usesChance = (this.isCritical ? combatant.Status.Preview.hasCritical : combatant.Status.Preview.useHitChance);
				float value = (this.isCritical ? combatant.Status.Preview.criticalChance : combatant.Status.Preview.hitChance);
				// When the selected chance is not in use, the bar only appears if showNoChance is
				// set, and it then shows the top of the random range.
				if (usesChance || this.showNoChance)
				{
					// Example: with a random range of 0 to 100 and no hit chance in use, value
					// becomes 100 and the bar is full.
					value = (usesChance ? value : Maki.GameSettings.maxRandomRange);
					valueBar.UpdateContent(call, value, value, Maki.GameSettings.minRandomRange, Maki.GameSettings.maxRandomRange);
					return true;
				}
			}
			return false;
		}
		
		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null && combatant.Status.PreviewAvailable && combatant.Status.Preview.isChanceAvailable)
			{
				bool usesChance = (this.isCritical ? combatant.Status.Preview.hasCritical : combatant.Status.Preview.useHitChance);
				float chance = (this.isCritical ? combatant.Status.Preview.criticalChance : combatant.Status.Preview.hitChance);
				if (usesChance || this.showNoChance)
				{
					value = (usesChance ? chance : Maki.GameSettings.maxRandomRange);
					displayedValue = value;
					minValue = Maki.GameSettings.minRandomRange;
					maxValue = Maki.GameSettings.maxRandomRange;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The combatant check only gates the subscription, while the event itself lives on
		/// ORK.Game.Previews, so Unregister removes it under the same condition.
		/// </summary>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				ORK.Game.Previews.PreviewChanged += notify;
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				ORK.Game.Previews.PreviewChanged -= notify;
			}
		}
	}
}

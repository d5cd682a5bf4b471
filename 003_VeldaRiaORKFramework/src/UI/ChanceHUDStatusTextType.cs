/*
 * Shows the hit or critical chance of the current preview on a combatant, and returns no content
 * unless a preview with chance data is available. The text comes from the ChanceDisplay settings,
 * which are told whether a real chance applies and which value to show. Register subscribes to the
 * global preview change event so the text follows the preview.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Chance", 
		"Displays the hit or critical chance of the previewed ability on the combatant. " + 
		"Only used when there's a preview.")]
	public class ChanceHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Is Critical", 
			"Show the critical chance.\n" + 
			"If disabled, show's the hit chance.")]
		public bool isCritical = false;

		public ChanceDisplay display = new ChanceDisplay();

		public ChanceHUDStatusTextType()
		{	
		}
		
		/// <summary>
		/// Reports the display's info text, since this type has no text field of its own.
		/// </summary>
		protected override string Text { get { return display.infoText.Current.text; } }

		public override UIText GetContent(DataCall call)
		{
			var combatant = call.User.ToCombatant();
			if (combatant != null &&
				combatant.Status.PreviewAvailable &&
				combatant.Status.Preview.isChanceAvailable)
			{
				bool useValue = isCritical ? combatant.Status.Preview.hasCritical : 
								combatant.Status.Preview.useHitChance;
				float chance = isCritical ? combatant.Status.Preview.criticalChance : 
								combatant.Status.Preview.hitChance;
				// When the preview has no critical chance or doesn't use the hit chance, the
				// game's maximum random range is passed instead, together with useValue set to
				// false.
				chance = useValue ? chance : Maki.GameSettings.maxRandomRange;
				
				return display.GetText(useValue, chance);
			}
			return null;
		}

		public override void Register(DataCall call, Notify notify, 
			ref List<VariableHandler> unregisterHandlers,  
			ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			
			Combatant combatant = call.User.ToCombatant();
			if (combatant != null)
			{
				// The subscription is on a global event, not on the combatant; the combatant test
				// only decides whether to subscribe, and Unregister repeats the same test.
				ORK.Game.Previews.PreviewChanged += notify;
			}
		}
		
		public override void Unregister(DataCall call, Notify notify, 
			ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			Combatant combatant = call.User.ToCombatant();
			if (combatant != null)
			{
				ORK.Game.Previews.PreviewChanged -= notify;
			}
		}
	}
}

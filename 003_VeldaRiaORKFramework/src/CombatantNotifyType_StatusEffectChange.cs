using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework
{

	/// <summary>
	/// Added and removed are handled by choosing which events to subscribe to, not by a test inside
	/// the filter. The filter checks only which effect matches.
	/// </summary>
	[EditorSettingInfo("Status Effect Change", "Get notified by status effect changes of the combatant.")]
	public class CombatantNotifyType_StatusEffectChange : BaseCombatantNotifyType
	{
		public enum EffectCheck { Any, StatusEffect, StatusEffectType };
		
		
		//--------------------------------------------------
		// variables
		//--------------------------------------------------
		
		/// <summary>The list of registered notify. In order to prevent double registering.</summary>
		protected Dictionary<Combatant, NotifyCombatantStatusEffect> changed;
		
		/// <summary>Select what will be checked e.g. any status effect, a status effect or a status effect type.</summary>
		[EditorHelp("Effect Check", "Select what will be checked for:" +
			"\n- Any: Any status effect will notify." +
			"\n- Status Effect: A defined status effect will notify." +
			"\n- Status Effect Type: Any status effect of a status effect type will notify.")]
		public EffectCheck check = EffectCheck.Any;
		
		/// <summary>The status effect asset.</summary>
		[EditorHelp("Status Effect", "Select the status effect that will be used.")]
		[EditorCondition("check", EffectCheck.StatusEffect)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<StatusEffectAsset> statusEffect;
		
		/// <summary>The status effect type asset.</summary>
		[EditorHelp("Status Effect Type", "Select the status effect type that will be used.")]
		[EditorCondition("check", EffectCheck.StatusEffectType)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<StatusEffectTypeAsset> statusEffectType;
		
		/// <summary>If true, will notify for added status effects.</summary>
		[EditorHelp("Added", "Adding a status effect to the combatant will notify.")]
		[EditorSeparator()]
		public bool added = true;
		
		/// <summary>If true, will notify for removed status effects.</summary>
		[EditorHelp("Removed", "Removing a status effect from the combatant will notify.")]
		public bool removed = true;
		
		
		//--------------------------------------------------
		// init functions
		//--------------------------------------------------
		
		/// <summary>
		/// Registers the notify with the combatant.
		/// </summary>
		/// <param name="combatant">The combatant whose notify setting is registered.</param>
		/// <param name="notify">The target of the notify.</param>
		public override void Register(Combatant combatant, VeldaRia.Makinom.Notify notify)
		{
			if(combatant != null)
			{
				if(this.changed == null)
				{
					this.changed = new Dictionary<Combatant, NotifyCombatantStatusEffect>();
				}
				else if(this.changed.ContainsKey(combatant) == true)
				{
					// Replaces an earlier wrapper for the same combatant, so a repeated Register
					// does not notify twice.
					this.Unregister(combatant, notify);
				}
				NotifyCombatantStatusEffect changed = (combatant2, effect) =>
				{
					// For the type check, effect.Setting.TypeAsset is compared against the
					// selection. Settings not matching the current check value are ignored.
					if((this.check == EffectCheck.Any ||
						(this.check == EffectCheck.StatusEffect && this.statusEffect.Is(effect.Setting) == true) ||
						(this.check == EffectCheck.StatusEffectType && this.statusEffectType.Is(effect.Setting.TypeAsset) == true)))
					{
						notify();
					}
				};
				this.changed.Add(combatant, changed);
				// Unregister reads added and removed again. Changing them between Register and
				// Unregister can leave a subscription behind.
				if(this.added == true)
				{
					combatant.Events.StatusEffectAdded += changed;
				}
				if(this.removed == true)
				{
					combatant.Events.StatusEffectRemoved += changed;
				}
			}
		}
		
		/// <summary>
		/// Unregisters the notify from the combatant.
		/// </summary>
		/// <param name="combatant">The combatant whose notify setting is registered.</param>
		/// <param name="notify">The target of the notify.</param>
		public override void Unregister(Combatant combatant, VeldaRia.Makinom.Notify notify)
		{
			if(combatant != null && this.changed != null)
			{
				NotifyCombatantStatusEffect changed = null;
				if(this.changed.TryGetValue(combatant, out changed) == true)
				{
					this.changed.Remove(combatant);
					if(this.added == true)
					{
						combatant.Events.StatusEffectAdded -= changed;
					}
					if(this.removed == true)
					{
						combatant.Events.StatusEffectRemoved -= changed;
					}
				}
			}
		}
	}
}

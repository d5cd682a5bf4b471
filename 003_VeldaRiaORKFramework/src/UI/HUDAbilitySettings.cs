/*
 * Resolves which of a combatant's abilities a HUD element shows, chosen by the type field, and
 * hooks the HUD's refresh callback to the combatant event matching that type. GetAbility reads the
 * ability on demand, while Register and Unregister add and remove the same Notify delegate on the
 * event picked from type. Both pick the event from type when called, so type has to stay the same
 * between registering and unregistering, or the handler is removed from a different event than the
 * one it was added to.
 */
using System;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// \ingroup UISystemHUD
	/// \brief Base options for HUD abilities.
	public class HUDAbilitySettings : BaseData
	{
		///
		/// \brief The ability.
		///
		[EditorHelp ("Ability", "Select the ability that will be used.", "")]
		[EditorCondition ("type", HUDAbilityType.Ability)]
		[EditorAutoInit]
		public AssetSelection<AbilityAsset> ability;

		///
		/// \brief The ability type.
		///
		[EditorHelp ("Ability Type",
		             "Select which type of ability will be used:\n" + 
		             "- Attack: The combatant's base attack.\n" +
		             "- Counter Attack: The combatant's counter attack.\n" +
		             "- Ability: A defined ability of the combatant.\n" +
		             "- Class Ability: The combatant's class ability.", "")]
		public HUDAbilityType type = HUDAbilityType.Attack;
	
		///
		/// \brief Ignores ability availability settings.
		///
		[EditorHelp ("Ignore Availability",
		             "Ignore ability availability settings and " +
		             "use all abilities added to the combatant.")]
		[EditorEndCondition]
		public bool ignoreAvailability = false;
		
		///
		/// \brief Initializes a new instance of the
		/// VeldaRia.ORKFramework.UI.HUDAbilitySettings class.
		///
		public HUDAbilitySettings ()
		{
		}


		/// \cond
		public virtual AbilityShortcut GetAbility (Combatant combatant)
		{
			// A null combatant yields null, as does the Ability type with no stored asset, because
			// both fall through to the final return.
			if (combatant != null)
			{
				if (this.type == HUDAbilityType.Attack)
				{
					return combatant.Abilities.GetCurrentBaseAttack ();
				}
				if (HUDAbilityType.CounterAttack == this.type)
				{
					return combatant.Abilities.GetCounterAttack ();
				}
				if (HUDAbilityType.Ability == this.type)
				{
					// Without a selected asset there is nothing to look up; ignoreAvailability is
					// passed to the combatant's lookup unchanged.
					if (this.ability.StoredAsset != null)
					{
						return combatant.Abilities.Get (this.ability.StoredAsset.Settings,
			        	                                this.ignoreAvailability);
					}
				}
				else if (HUDAbilityType.ClassAbility == this.type)
				{
					return combatant.Class.GetClassAbility ();
				}
			}
			return null;
		}
		
		
		/// <summary>
		/// Each type listens to the change event of the source GetAbility reads: the base attack,
		/// the counter attack, the ability list or the class. Unlike GetAbility there is no null
		/// check here, so combatant must be non-null.
		/// </summary>
		public virtual void Register (Combatant combatant, Notify notify)
		{
			if (this.type == HUDAbilityType.Attack)
			{
				combatant.Events.AttackChangedSimple += notify;
			}
			else if (HUDAbilityType.CounterAttack == this.type)
			{
				combatant.Events.CounterAttackChangedSimple += notify;
			}
			else if (HUDAbilityType.Ability == this.type)
			{
				combatant.Events.AbilitiesChangedSimple += notify;
			}
			else if (HUDAbilityType.ClassAbility == this.type)
			{
				combatant.Events.ClassChangedSimple += notify;
			}
		}
		
		
		/// <summary>
		/// Must mirror Register with the same notify delegate and the same type, so that the -=
		/// finds the handler on the event it was added to.
		/// </summary>
		public virtual void Unregister (Combatant combatant, Notify notify)
		{
			if (this.type == HUDAbilityType.Attack)
			{
				combatant.Events.AttackChangedSimple -= notify;
			}
			else if (HUDAbilityType.CounterAttack == this.type)
			{
				combatant.Events.CounterAttackChangedSimple -= notify;
			}
			else if (HUDAbilityType.Ability == this.type)
			{
				combatant.Events.AbilitiesChangedSimple -= notify;
			}
			else if (HUDAbilityType.ClassAbility == this.type)
			{
				combatant.Events.ClassChangedSimple -= notify;
			}
		}
		/// \endcond
	}
}

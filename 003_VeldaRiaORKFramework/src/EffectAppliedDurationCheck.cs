using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A check of the duration (turns or time) the effect is applied to allow a status change.
	/// </summary>
	public class EffectAppliedDurationCheck
		: BaseData
	{
		#region Fields

		/// <summary>
		/// Chooses which applied counter of the effect is compared by the value check.
		/// </summary>
		[EditorHelp("Duration Check", "Select how the applied duration will be checked.\n- Turns: Checks the number of applied turns (increases on turn start).\n- Battle Turns: Checks the number of applied battle turns (increases on battle turn start).\n- Time: Checks the time the effect is applied.\n- Actions: Checks the number of actions the effect is applied (any action with the effect's target as the action's user).\n- Phases: Checks the number of phases the effect is applied (any phase).\n- Custom: Checks the number of times a 'Custom Status Effect' node was used on the combatant (any key).")]
		public EffectAppliedDurationCheckType type = EffectAppliedDurationCheckType.Turns;

		/// <summary>
		/// Compares the chosen counter against the configured value; the call supplies the context
		/// for the compared value.
		/// </summary>
		public ValueCheck<GameObjectSelection> check = new ValueCheck<GameObjectSelection>();
		
		#endregion
		
		#region Public

		#region EffectAppliedDurationCheck()
		/// <summary>
		/// Creates a new <see cref="EffectAppliedDurationCheck"/> instance.
		/// </summary>
		public EffectAppliedDurationCheck()
		{}
		#endregion

		#region Check(StatusEffect effect, DataCall call)
		/// <summary>
		/// Checks the values of the check.
		/// </summary>
		/// <returns><c>true</c>, if the set values are valid, <c>false</c> otherwise.</returns>
		/// <param name="effect">The effect to use with the type.</param>
		/// <param name="call">The data call to use.</param>
		public virtual bool Check(StatusEffect effect, DataCall call)
		{
			// One counter per type; each branch hands its own counter to the same value check.
			if(EffectAppliedDurationCheckType.Turns == this.type)
			{
				return this.check.Check(effect.AppliedTurns, call);
			}
			else if(EffectAppliedDurationCheckType.BattleTurns == this.type)
			{
				return this.check.Check(effect.AppliedBattleTurns, call);
			}
			else if(EffectAppliedDurationCheckType.Actions == this.type)
			{
				return this.check.Check(effect.AppliedActions, call);
			}
			else if(EffectAppliedDurationCheckType.Time == this.type)
			{
				return this.check.Check(effect.AppliedTime, call);
			}
			else if(EffectAppliedDurationCheckType.Phases == this.type)
			{
				return this.check.Check(effect.AppliedPhases, call);
			}
			else if(EffectAppliedDurationCheckType.Custom == this.type)
			{
				return this.check.Check(effect.AppliedCustom, call);
			}
			// A type not handled above passes, so an unknown type never blocks the change.
			return true;
		}
		#endregion

		#region Check(StatusEffect effect, DataCall call, EffectAppliedDurationCheck [] durationCheck, Needed needed)
		/// <summary>
		/// Checks the values of the checks.
		/// </summary>
		/// <returns><c>true</c>, if all/one check are valid, <c>false</c> otherwise.</returns>
		/// <param name="effect">The effect to use with the type.</param>
		/// <param name="call">The data call to use.</param>
		/// <param name="durationCheck">The checks.</param>
		/// <param name="needed">Type of validation.</param>
		public static bool Check(StatusEffect effect, DataCall call, EffectAppliedDurationCheck [] durationCheck, Needed needed)
		{
			// An empty array always passes, whatever needed says.
			if(durationCheck.Length > 0)
			{
				for(int i = 0; i < durationCheck.Length; i ++)
				{
					if(durationCheck[i].Check(effect, call))
					{
						// OnlyOne returns on the first passing check; All returns on the first
						// failing one, so later checks aren't evaluated.
						if(Needed.One == needed)
						{
							return true;
						}
					}
					else
					{
						if(Needed.All == needed)
						{
							return false;
						}
					}
				}
				// Reached only when no early return happened: under All every check passed, and
				// under OnlyOne none did. Example: OnlyOne with 2 failing checks returns false.
				if(Needed.All == needed)
				{
					return true;
				}
				return false;
			}
			// no checks
			return true;
		}
		#endregion

		#endregion
	}
}

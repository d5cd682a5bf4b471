using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Action time settings of the active time battle system: a combatant gets an amount of time
	/// to perform actions each time its timebar reaches the menu border.
	/// </summary>
	public class ActionTimeSettings : BaseData
	{
		/// <summary>
		/// Use action times.
		/// </summary>
		[EditorHelp("Use Action Time", "Combatants get an action time each time their timebar reaches the menu border.\n" +
			"A combatant can only choose actions while it has action time left.", "")]
		public bool useActionTime = false;

		/// <summary>
		/// The action time a combatant gets.
		/// </summary>
		[EditorHelp("Action Time (s)", "The action time in seconds a combatant gets.", "")]
		[EditorLimit(0.0f, false)]
		[EditorCondition("useActionTime", true)]
		public float actionTime = 5;

		/// <summary>
		/// Decrease the action time while the combatant chooses actions.
		/// </summary>
		[EditorHelp("Decrease While Choosing", "The action time also decreases while the combatant chooses its actions.\n" +
			"If disabled, it only decreases while the combatant performs actions.", "")]
		[EditorEndCondition]
		public bool decreaseWhileChoosing = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ActionTimeSettings()
		{
		}

		/// <summary>
		/// Checks if a combatant's action time can decrease.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if the action time can decrease.</returns>
		public virtual bool CanDecrease(Combatant combatant)
		{
			return this.useActionTime && combatant.Battle.ActionTime > 0 &&
				(this.decreaseWhileChoosing || !combatant.Actions.IsChoosing);
		}

		/// <summary>
		/// Sets a combatant's action time (and maximum action time) to the defined action time.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void SetActionTime(Combatant combatant)
		{
			if (this.useActionTime)
			{
				combatant.Battle.ActionTimeMax = this.actionTime;
				combatant.Battle.ActionTime = this.actionTime;
			}
		}
	}
}

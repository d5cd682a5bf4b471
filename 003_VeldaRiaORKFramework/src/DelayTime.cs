using System.Xml.Serialization;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Delay time settings.
	/// </summary>
	public class DelayTime : BaseData
	{
		/// <summary>
		/// The delay time in seconds.
		/// </summary>
		[EditorHelp("Delay Time (s)", "The delay time in seconds.")]
		public FloatValue<GameObjectSelection> delayTimeValue = new FloatValue<GameObjectSelection>();
		/// <summary>
		/// When the delay time will be set.
		/// </summary>
		[EditorHelp("Set On", "Select when the delay time will be set:\n" +
			"- Start: At the start of the action.\n" +
			"- Calculation: When the action's outcome is calculated (at the same time as calculating use costs).\n" +
			"- End: At the end of the action.")]
		[EditorSeparator]
		public ActionReuseStartType setOn = ActionReuseStartType.End;
		/// <summary>
		/// Available outside of battle.
		/// </summary>
		[EditorHelp("Field", "Available in the field (i.e. outside of battles).")]
		[EditorTitleLabel("Use In")]
		[EditorSeparator]
		public bool field = true;
		/// <summary>
		/// Battle event condition.
		/// </summary>
		public BattleSystemCheck battleSystemCheck = new BattleSystemCheck();
		
		/// <summary>
		/// Checks the battle system.
		/// </summary>
		/// <returns><c>true</c>, if the battle system settings are fulfilled, <c>false</c> otherwise.</returns>
		/// <param name="user">Combatant used to check this with.</param>
		public virtual bool CheckBattleSystem(Combatant user)
		{
			// The user must not be null, since its battle state is read directly. Outside battle
			// only the field flag decides, and battleSystemCheck is evaluated only while in
			// battle.
			if (!user.Battle.InBattle && this.field == true)
			{
				// in dialog, map and this is field available
				return (true);
			}
			else if (user.Battle.InBattle && this.battleSystemCheck.Check() == true)
			{
				// in battle and this is battle available
				return (true);
			}
			// Reached outside battle with field false, or in battle when battleSystemCheck fails.
			// Setting field to true does not allow use inside battles.
			return (false);
		}
	}
}

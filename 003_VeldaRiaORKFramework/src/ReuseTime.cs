using System.Xml.Serialization;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Reuse delay settings.
	/// </summary>
	public class ReuseTime : BaseData
	{
		/// <summary>
		/// The reuse settings.
		/// </summary>
		public ReuseSettings<GameObjectSelection> reuse = new ReuseSettings<GameObjectSelection>();
		/// <summary>
		/// When the reuse time will be set.
		/// </summary>
		[EditorHelp("Set On", "Select when the reuse time will be set:\n" +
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
			// A null user never passes, whatever the field flag or the battle check would say.
			if (user == null)
			{
				return (false);
			}
			// Outside battle only the field flag counts and battleSystemCheck is never evaluated.
			// In battle the field flag is ignored.
			if (user.Battle.InBattle == false && this.field == true)
			{
				// in dialog, map and this is field available
				return (true);
			}
			else if (user.Battle.InBattle == true && this.battleSystemCheck.Check() == true)
			{
				// in battle and this is battle available
				return (true);
			}
			// For example, with field set to false, a user outside battle gets false here even if
			// battleSystemCheck would pass.
			return (false);
		}
	}
}

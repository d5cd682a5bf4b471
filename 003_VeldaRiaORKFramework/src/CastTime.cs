using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A cast time: the time an action is cast before it is used, and where it is used.
	/// </summary>
	public class CastTime : BaseData
	{
		[EditorHelp("Cast Time (s)", "The time in seconds the action is cast before it is used.")]
		public FloatValue<GameObjectSelection> castTimeValue = new FloatValue<GameObjectSelection>();

		[EditorHelp("Cancelable", "The cast can be cancelled (e.g. by status effects or damage).")]
		public bool cancelable = true;

		[EditorHelp("Field", "Available in the field (i.e. outside of battles).")]
		[EditorTitleLabel("Use In")]
		[EditorSeparator]
		public bool field = true;

		/// <summary>
		/// The battle systems the cast time is used in.
		/// </summary>
		public BattleSystemCheck battleSystemCheck = new BattleSystemCheck();

		/// <summary>
		/// Creates a new cast time.
		/// </summary>
		public CastTime()
		{
		}

		/// <summary>
		/// Checks if the cast time is used for the user: in the field when field is set, in
		/// battle when the battle system check passes.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns><c>true</c> if it is used.</returns>
		public virtual bool CheckBattleSystem(Combatant user)
		{
			if (!user.Battle.InBattle)
			{
				return this.field;
			}
			return this.battleSystemCheck.Check();
		}

		/// <summary>
		/// Gets the cast time of the user in seconds.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The time.</returns>
		public virtual float GetTime(Combatant user)
		{
			return this.castTimeValue.GetValue(user.Call);
		}

		/// <summary>
		/// Returns the cast time value.
		/// </summary>
		public override string ToString()
		{
			return this.castTimeValue.ToString();
		}
	}
}

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Cast time settings: the cast times of an action, each for the field or battle systems.
	/// </summary>
	public class CastTimeSettings : BaseData
	{
		[EditorArray("Add Cast Time", "Add a cast time.", "",
			"Remove", "Remove this cast time.", "",
			isMove = true, isCopy = true,
			foldout = true, foldoutText = new string[]
			{
				"Cast Time",
				"Define the cast time and battle systems it'll be used in.",
				""
			})]
		public CastTime[] castTime = new CastTime[0];

		/// <summary>
		/// Creates new cast time settings.
		/// </summary>
		public CastTimeSettings()
		{
		}

		/// <summary>
		/// Returns the first cast time used for the user, or null.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The cast time.</returns>
		public virtual CastTime GetCastTime(Combatant user)
		{
			for (int i = 0; i < this.castTime.Length; i++)
			{
				if (this.castTime[i].CheckBattleSystem(user))
				{
					return this.castTime[i];
				}
			}
			return null;
		}
	}
}

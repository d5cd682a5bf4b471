using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value changes of combatants at the start of a battle, at each turn, at the end of
	/// a battle and when they are revived.
	/// </summary>
	public class BattleBonuses : BaseData
	{
		[EditorArray("Add Start Bonus", "Adds a status value change at the start of a battle.", "", "Remove", "Removes the change.", "", isCopy = true, isMove = true)]
		public StatusValueChange[] startSetter = new StatusValueChange[0];

		[EditorArray("Add Turn Bonus", "Adds a status value change at each turn.", "", "Remove", "Removes the change.", "", isCopy = true, isMove = true)]
		public StatusValueChange[] turnSetter = new StatusValueChange[0];

		[EditorArray("Add End Bonus", "Adds a status value change at the end of a battle.", "", "Remove", "Removes the change.", "", isCopy = true, isMove = true)]
		public StatusValueChange[] endSetter = new StatusValueChange[0];

		[EditorArray("Add Revive Bonus", "Adds a status value change when a combatant is revived.", "", "Remove", "Removes the change.", "", isCopy = true, isMove = true)]
		public StatusValueChange[] reviveSetter = new StatusValueChange[0];

		/// <summary>
		/// Creates new battle bonuses.
		/// </summary>
		public BattleBonuses()
		{
		}
	}
}

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defines options for class changes.
	/// </summary>
	public class ClassChangeOptions : BaseData
	{
		/// <summary>
		/// <c>true</c>, if all equipped equipment is unequipped, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Unequip All", "Unequips all equipment currently equipped on the combatant.\n" +
			"It's recommended to unequip everything before class changes, as this might lead to equipment slots changing and being unable to unequip afterwards.", "")]
		public bool unequipAll = true;

		/// <summary>
		/// <c>true</c> if learned abilities will be forgotten, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Forget Old Abilities", "Abilities and research trees learned through the previous class will be lost.", "")]
		public bool forget = false;

		/// <summary>
		/// <c>true</c>, if abilties can be learned on the class, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Learn Abilities", "Abilities and research trees of the new class will be learned (up to the current level and class level).", "")]
		public bool learn = false;

		/// <summary>
		/// <c>true</c> if the class level should be reseted, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Reset Class Level", "The class level will be reset to the combatant's start class level.", "")]
		public bool reset = false;

		/// <summary>
		/// <c>true</c> if the status values bonuses earned by the stats development of the class should be removed, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Remove Old Bonuses", "The status value bonuses earned by the status value development of the previous class will be removed.", "")]
		public bool rem = false;

		/// <summary>
		/// <c>true</c> if the status values bonuses earned by the stats development of the class should be added, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Get New Bonuses", "The status value bonuses of the new classes status value development will be applied (up to the current class level).", "")]
		public bool add = false;

		/// <summary>
		/// <c>true</c>, if a notification should be shown, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Show Notification", "Show the add notification in case the new class is added to the combatant's classes.", "")]
		[EditorSeparator]
		public bool showNotification = true;

		/// <summary>
		/// <c>true</c>, if a message should be logged in the console, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Show Console", "Show the add text in the console in case the new class is added to the combatant's classes.", "")]
		public bool showConsole = true;
		#region Construction
		public ClassChangeOptions()
		{
		}
		#endregion

		#region Functions
		/// <summary>
		/// Change the specified combatant to the given class.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="settings">The class settings.</param>
		public void Change(Combatant combatant, Class settings)
		{
			// A null combatant is ignored and nothing changes.
			if (combatant != null)
			{
				// Arguments are positional, so their order must match Change: unequip, forget,
				// learn, reset level, remove old bonuses, add new bonuses, notification, console.
				// With the field defaults, a change only unequips everything and reports the add.
				// It doesn't forget, learn, reset or touch bonuses.
				combatant.Class.Change(settings, this.unequipAll, this.forget, this.learn, this.reset, this.rem,
					this.add, this.showNotification, this.showConsole);
			}
		}
		#endregion
	}
}

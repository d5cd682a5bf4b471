using System;
using System.Linq;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Describes distance settings for console texts.
	/// </summary>
	public class ConsoleRange : BaseData
	{
		/// <summary>
		/// Range for distance check, if console text isn't always displayed for the player group.
		/// </summary>
		public RangeValue maxDistance = new RangeValue(20);
		/// <summary>
		/// If true, always display console texts of the player group, even if they are not in range.
		/// </summary>
		[EditorHelp("Show Player Group", "Console texts from the player group will always be displayed and ignore the distance setting.\nIf disabled, the player group members will also be checked for distance to the player (leader of the group).", "")]
		[EditorSeparator]
		public bool alwaysPlayerGroup = true;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ConsoleRange()
		{
		}

		/// <summary>
		/// Determines if a combatant is in range.
		/// </summary>
		/// <returns><c>true</c> if the combatant can see the console text; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		public virtual bool InRange(Combatant user)
		{
			// A null user never sees the text. Player group members skip the distance check only
			// when alwaysPlayerGroup is set. Everyone else must be within maxDistance of the
			// active group's leader, so with no leader only that bypass can pass.
			return user != null &&
				((this.alwaysPlayerGroup && user.Group == ORK.Game.ActiveGroup) ||
				(ORK.Game.ActiveGroup.Leader != null && 
				this.maxDistance.InRange(user.GameObject, ORK.Game.ActiveGroup.Leader.GameObject)));
		}
	}
}

using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// The call of a battle AI: the combatant choosing an action, its allies and enemies, the
	/// targets found so far and how the found action is checked.
	/// </summary>
	public class BattleAICall : DataCall
	{
		/// <summary>
		/// The action is searched for an auto attack.
		/// </summary>
		public bool isAutoAttack = false;

		/// <summary>
		/// The combatant choosing an action.
		/// </summary>
		public Combatant user;

		/// <summary>
		/// The allies of the user.
		/// </summary>
		public List<Combatant> allies;

		/// <summary>
		/// The enemies of the user.
		/// </summary>
		public List<Combatant> enemies;

		/// <summary>
		/// The targets found by the battle AI (used first by the found action).
		/// </summary>
		public List<Combatant> foundTargets = new List<Combatant>();

		/// <summary>
		/// The user must have the time (action cost) to use the action.
		/// </summary>
		public bool checkTime = false;

		/// <summary>
		/// The user must be able to use the action now.
		/// </summary>
		public bool checkCanUse = true;

		/// <summary>
		/// Creates a battle AI call.
		/// </summary>
		/// <param name="isAutoAttack">The action is searched for an auto attack.</param>
		/// <param name="user">The combatant choosing an action.</param>
		/// <param name="allies">The allies of the user.</param>
		/// <param name="enemies">The enemies of the user.</param>
		/// <param name="checkTime">The user must have the time to use the action.</param>
		/// <param name="checkCanUse">The user must be able to use the action now.</param>
		public BattleAICall(bool isAutoAttack, Combatant user, List<Combatant> allies, List<Combatant> enemies,
			bool checkTime, bool checkCanUse) : base(user)
		{
			this.isAutoAttack = isAutoAttack;
			this.user = user;
			this.allies = allies != null ? allies : new List<Combatant>();
			this.enemies = enemies != null ? enemies : new List<Combatant>();
			this.checkTime = checkTime;
			this.checkCanUse = checkCanUse;
		}

		/// <summary>
		/// The first found target, or null.
		/// </summary>
		public override object Target
		{
			get { return this.foundTargets.Count > 0 ? this.foundTargets[0] : null; }
		}
	}
}

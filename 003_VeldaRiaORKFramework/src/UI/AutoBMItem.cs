using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class AutoBMItem : BMItem
	{
		bool wholeGroup = false;

		public AutoBMItem(UIButtonInputContent content, bool wholeGroup, BattleMenuItem settings)
		{
			this.content = content;
			this.wholeGroup = wholeGroup;
			this.settings = settings;
		}

		/// <summary>
		/// Checks the active state.
		/// </summary>
		/// <returns><c>true</c>, if active state changed, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner.</param>
		public override bool ActiveCheck(Combatant owner)
		{
			bool active = content.IsActive;
			// Active only if status effects allow actions and the use conditions hold.
			content.IsActive = !owner.Status.Effects.BlockAllActions && this.CheckUseConditions(owner);
			// Returns true only when the active state changed, so callers redraw only then.
			return (active != content.IsActive);
		}

		/// <summary>
		/// Accepted the specified owner.
		/// </summary>
		/// <returns><c>true</c>, if available item was accepted, <c>false</c> otherwise.</returns>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			// Group auto is only switched on during a running battle that isn't real time; else only
			// the owner acts.
			if (wholeGroup && ORK.Battle.IsBattleRunning() && !ORK.Battle.IsRealTime()) { ORK.Battle.SetGroupAuto(owner); }

			List<Combatant> targets = new List<Combatant>();
			List<Combatant> onTarget = new List<Combatant>();
			// Gathers combatants in battle range for the AI to pick targets from.
			ORK.Game.Combatants.Get(ref targets, ref onTarget, owner, true, Battle.BattleRange, Consider.Ignore, Consider.Ignore, null);

			// The owner's own AI picks the action, which is queued like a menu choice.
			owner.Battle.BattleMenu.AddAction(owner.AI.GetAction(targets, onTarget, true, true));

			return true;
		}
	}
}

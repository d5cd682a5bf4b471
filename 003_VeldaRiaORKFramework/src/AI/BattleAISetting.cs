using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// A battle AI: the actions a combatant tries, in order, and the targets it prefers.
	/// The first action that can be used and finds a target is chosen.
	/// </summary>
	public class BattleAISetting : BaseIndexData
	{
		[EditorHelp("Name", "The name of this battle AI.", "")]
		[EditorFoldout("Base Settings", "Set the name of this battle AI.", "")]
		[EditorWidth(true)]
		[EditorEndFoldout]
		public string name = "";

		[EditorHelp("Preferred Targets", "The combatants the actions target first, if they can target them.", "")]
		public BattleAIObjectSelection preferredTargets = new BattleAIObjectSelection();

		[EditorHelp("Use Preferred Targets", "The actions target the preferred targets first.", "")]
		public bool usePreferredTargets = false;

		[EditorFoldout("Actions", "The actions tried in order, the first usable action with a target is used.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Action", "Adds an action.", "", "Remove", "Removes this action.", "", isCopy = true, isMove = true)]
		public ActionSelection[] action = new ActionSelection[0];

		/// <summary>
		/// Creates a new battle AI.
		/// </summary>
		public BattleAISetting()
		{
		}

		/// <summary>
		/// Creates a new battle AI.
		/// </summary>
		/// <param name="name">The name.</param>
		public BattleAISetting(string name) : base(name)
		{
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name of the editor.
		/// </summary>
		public override string EditorName
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets the first action that can be used and finds a target.
		/// </summary>
		/// <param name="call">The battle AI call.</param>
		/// <returns>The action with its targets, or null.</returns>
		public virtual BaseAction GetAction(BattleAICall call)
		{
			if (call == null || call.user == null)
			{
				return null;
			}
			if (this.usePreferredTargets)
			{
				call.foundTargets = this.preferredTargets.GetCombatants(call);
			}
			for (int i = 0; i < this.action.Length; i++)
			{
				BaseAction found = this.action[i].GetAction(call.user, call.checkTime, true, call.checkCanUse, false);
				if (found != null &&
					(found.TargetNone() ||
						found.AutoTarget(call.foundTargets.Count > 0 ? call.foundTargets : null, call.allies, call.enemies)) &&
					(!call.checkCanUse || found.CanUse()))
				{
					found.autoAttackFlag = call.isAutoAttack;
					return found;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Asset wrapper that stores a battle AI.
	/// </summary>
	public class BattleAIAsset : MakinomGenericAsset<BattleAISetting>
	{
		public override string DataName
		{
			get
			{
				return "Battle AI";
			}
		}
	}
}

using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// Selects combatants of a battle AI call (e.g. the user, its allies or the found targets).
	/// </summary>
	public class BattleAIObjectSelection : BaseData, IObjectSelection
	{
		[EditorHelp("Origin", "Select which combatants of the battle AI are used:\n" +
			"- User: The combatant choosing an action.\n" +
			"- Leader: The leader of the user's group.\n" +
			"- Group: The battle group of the user.\n" +
			"- Allies: The allies of the user.\n" +
			"- Enemies: The enemies of the user.\n" +
			"- Found Targets: The targets found by the battle AI.\n" +
			"- Selected Data: The combatants stored in the call's selected data.", "")]
		public BattleAITargetOrigin origin = BattleAITargetOrigin.User;

		[EditorHelp("Selected Key", "The key of the selected data.", "")]
		[EditorCondition("origin", BattleAITargetOrigin.SelectedData)]
		[EditorEndCondition]
		public string selectedKey = "";

		/// <summary>
		/// Creates a new selection.
		/// </summary>
		public BattleAIObjectSelection()
		{
		}

		/// <summary>
		/// Gets the first selected combatant.
		/// </summary>
		/// <param name="call">The battle AI call.</param>
		/// <returns>The combatant, or null.</returns>
		public virtual Combatant GetCombatant(BattleAICall call)
		{
			List<Combatant> list = this.GetCombatants(call);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>
		/// Gets the selected combatants.
		/// </summary>
		/// <param name="call">The battle AI call.</param>
		/// <returns>The combatants.</returns>
		public virtual List<Combatant> GetCombatants(BattleAICall call)
		{
			List<Combatant> list = new List<Combatant>();
			if (call == null || call.user == null)
			{
				return list;
			}
			if (BattleAITargetOrigin.User == this.origin)
			{
				list.Add(call.user);
			}
			else if (BattleAITargetOrigin.Leader == this.origin)
			{
				if (call.user.Group.Leader != null)
				{
					list.Add(call.user.Group.Leader);
				}
			}
			else if (BattleAITargetOrigin.Group == this.origin)
			{
				list.AddRange(call.user.Group.GetBattle());
			}
			else if (BattleAITargetOrigin.Allies == this.origin)
			{
				list.AddRange(call.allies);
			}
			else if (BattleAITargetOrigin.Enemies == this.origin)
			{
				list.AddRange(call.enemies);
			}
			else if (BattleAITargetOrigin.FoundTargets == this.origin)
			{
				list.AddRange(call.foundTargets);
			}
			else if (BattleAITargetOrigin.SelectedData == this.origin)
			{
				List<object> selected = call.SelectedData.Get(this.selectedKey);
				if (selected != null)
				{
					for (int i = 0; i < selected.Count; i++)
					{
						if (selected[i] is Combatant)
						{
							list.Add((Combatant)selected[i]);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the origin.
		/// </summary>
		public override string ToString()
		{
			return this.origin.ToString();
		}
	}
}

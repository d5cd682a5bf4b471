using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Selects a battle action (an ability, item, defend, escape or none action) that is
	/// created for a combatant.
	/// </summary>
	public class ActionSelection : BaseData
	{
		[EditorHelp("Action Type", "Select the kind of action that is used.", "")]
		public ActionSelectType type = ActionSelectType.Ability;

		[EditorHelp("Ability", "The ability that is used.\nThe combatant doesn't need to know the ability.", "")]
		[EditorCondition("type", ActionSelectType.Ability)]
		[EditorEndCondition]
		public AbilitySelection ability = new AbilitySelection();

		[EditorHelp("Item", "The item that is used.\nThe combatant must have the item in its inventory.", "")]
		[EditorCondition("type", ActionSelectType.Item)]
		[EditorEndCondition]
		public AssetSelection<ItemAsset> item = new AssetSelection<ItemAsset>();

		/// <summary>
		/// Creates a new action selection.
		/// </summary>
		public ActionSelection()
		{
		}

		/// <summary>
		/// Creates the action of a shortcut (ability, item, defend, escape or none).
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="shortcut">The shortcut.</param>
		/// <returns>The action, or null if the shortcut isn't an action.</returns>
		public static BaseAction ToAction(Combatant user, IShortcut shortcut)
		{
			if (user == null || shortcut == null)
			{
				return null;
			}
			else if (shortcut is AbilityLinkShortcut)
			{
				return new AbilityAction(user, ((AbilityLinkShortcut)shortcut).Shortcut);
			}
			else if (shortcut is AbilityShortcut)
			{
				return new AbilityAction(user, (AbilityShortcut)shortcut);
			}
			else if (shortcut is ItemShortcut)
			{
				return new ItemAction(user, (ItemShortcut)shortcut);
			}
			else if (shortcut is DefendShortcut)
			{
				return new DefendAction(user);
			}
			else if (shortcut is EscapeShortcut)
			{
				return new EscapeAction(user);
			}
			else if (shortcut is NoneShortcut)
			{
				return new NoneAction(user, true);
			}
			return null;
		}

		/// <summary>
		/// Creates the selected action for a combatant.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="checkTime">The user must have the time (action cost) to use the action.</param>
		/// <param name="checkUseCosts">The user must be able to pay the use costs.</param>
		/// <param name="checkCanUse">The user must be able to use the action now.</param>
		/// <param name="blockBattleCamera">Battle camera changes are blocked for the action.</param>
		/// <returns>The action, or null if it can't be used.</returns>
		public virtual BaseAction GetAction(Combatant user, bool checkTime, bool checkUseCosts, bool checkCanUse, bool blockBattleCamera)
		{
			BaseAction action = null;
			if (ActionSelectType.Ability == this.type)
			{
				AbilityShortcut shortcut = this.ability.GetAbilityAtUseLevel(user);
				if (shortcut == null)
				{
					shortcut = this.ability.CreateShortcut(AbilityState.None);
				}
				if (shortcut != null && (!checkCanUse || shortcut.CanUse(user, checkTime, checkUseCosts)))
				{
					action = new AbilityAction(user, shortcut);
				}
			}
			else if (ActionSelectType.Item == this.type)
			{
				if (this.item.StoredAsset != null)
				{
					ItemShortcut shortcut = user.Inventory.Items.Get(this.item.StoredAsset.Settings);
					if (shortcut != null && (!checkCanUse || shortcut.CanUse(user, checkTime, checkUseCosts)))
					{
						action = new ItemAction(user, shortcut);
					}
				}
			}
			else if (ActionSelectType.Defend == this.type)
			{
				action = new DefendAction(user);
			}
			else if (ActionSelectType.Escape == this.type)
			{
				action = new EscapeAction(user);
			}
			else if (ActionSelectType.None == this.type)
			{
				action = new NoneAction(user, true);
			}
			if (action != null)
			{
				if (checkTime && !user.Battle.CanUse(action.ActionCost))
				{
					return null;
				}
				action.blockBattleCamera = blockBattleCamera;
			}
			return action;
		}

		/// <summary>
		/// Returns the selected action.
		/// </summary>
		public override string ToString()
		{
			if (ActionSelectType.Ability == this.type)
			{
				return this.ability.ability.ToString() + " " + this.ability.level;
			}
			else if (ActionSelectType.Item == this.type)
			{
				return this.item.ToString();
			}
			return this.type.ToString();
		}
	}
}

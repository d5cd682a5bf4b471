using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// An item of a battle menu: the kind of entries it adds (e.g. abilities, items, defend) and
	/// the conditions for using them.
	/// </summary>
	public class BattleMenuItem : BaseData
	{
		[EditorHelp("Type", "Select the kind of entries this item adds to the battle menu.", "")]
		public string type = typeof(DefendBattleMenuItem).ToString();

		/// <summary>
		/// The settings of the kind of entries.
		/// </summary>
		public BaseBattleMenuItem settings = new DefendBattleMenuItem();

		[EditorHelp("Use Conditions", "Use conditions the battle menu's owner must meet to use the entries.", "")]
		public bool useConditions = false;

		[EditorHelp("Conditions", "The conditions the owner must meet.", "")]
		[EditorCondition("useConditions", true)]
		[EditorEndCondition]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();

		[EditorHelp("Own Target Menu", "The entries use their own target menu settings.\nOnly used by items that allow an own target menu.", "")]
		public bool ownTargetMenu = false;

		[EditorHelp("Target Menu", "The target menu settings of the entries.", "")]
		[EditorCondition("ownTargetMenu", true)]
		[EditorEndCondition]
		public BattleMenuTargetMenuSettings targetMenu = new BattleMenuTargetMenuSettings();

		/// <summary>
		/// Creates a new battle menu item.
		/// </summary>
		public BattleMenuItem()
		{
		}

		/// <summary>
		/// Creates a new battle menu item of a kind.
		/// </summary>
		/// <param name="settings">The settings of the kind of entries.</param>
		public BattleMenuItem(BaseBattleMenuItem settings)
		{
			this.settings = settings;
			this.type = settings.GetType().ToString();
		}

		/// <summary>
		/// The target menu settings, if the entries use their own.
		/// </summary>
		public virtual BattleMenuTargetMenuSettings TargetMenu
		{
			get
			{
				return this.ownTargetMenu && this.settings.AllowOwnTargetMenu ? this.targetMenu : null;
			}
		}

		/// <summary>
		/// Checks the use conditions.
		/// </summary>
		/// <param name="owner">The owner of the battle menu.</param>
		/// <returns><c>true</c> if the conditions are met.</returns>
		public virtual bool CheckConditions(Combatant owner)
		{
			return !this.useConditions || this.conditions.Check(owner);
		}

		/// <summary>
		/// Adds the entries to a battle menu list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="owner">The owner of the battle menu.</param>
		/// <param name="bm">The battle menu.</param>
		public virtual void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm)
		{
			this.settings.AddToMenu(ref list, owner, bm, this);
		}

		/// <summary>
		/// Returns the kind of entries.
		/// </summary>
		public override string ToString()
		{
			return this.settings.ToString();
		}
	}
}

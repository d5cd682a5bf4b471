using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Ability button of a battle menu: accepting it selects the ability's targets.
	/// </summary>
	public class AbilityBMItem : BMItem
	{
		/// <summary>
		/// The ability.
		/// </summary>
		protected AbilityShortcut ability;

		/// <summary>
		/// Unusable abilities are still active (e.g. to show them).
		/// </summary>
		protected bool ignoreUseable = false;

		/// <summary>
		/// Creates an ability button.
		/// </summary>
		public AbilityBMItem(AbilityShortcut ability, UIButtonInputContent content, BattleMenuItem settings)
		{
			this.ability = ability;
			this.content = content;
			this.settings = settings;
		}

		/// <summary>
		/// Creates an ability button with an own content layout.
		/// </summary>
		public AbilityBMItem(AbilityShortcut ability, UIButtonInputContent content, bool ignoreUseable,
			ORKButtonContentLayout layout, BattleMenuItem settings)
		{
			this.ability = ability;
			this.content = content;
			this.ignoreUseable = ignoreUseable;
			this.settings = settings;
		}

		/// <summary>
		/// Creates an ability button of an ability battle menu item.
		/// </summary>
		public AbilityBMItem(AbilityShortcut ability, UIButtonInputContent content, bool ignoreUseable,
			AbilityBattleMenuItem parent, BattleMenuItem settings)
		{
			this.ability = ability;
			this.content = content;
			this.ignoreUseable = ignoreUseable;
			this.settings = settings;
		}

		/// <summary>
		/// The ability describes the button.
		/// </summary>
		public override IContent DescriptionContent
		{
			get { return this.ability; }
		}

		/// <summary>
		/// Initializes the drag settings of the button.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public override void InitContent(Combatant owner)
		{
			owner.Battle.BattleMenu.Settings.dragSettings.Use(this.content, this.ability.GetDrag(owner));
		}

		/// <summary>
		/// The button is active when the ability can be used.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <returns><c>true</c> if the active state changed.</returns>
		public override bool ActiveCheck(Combatant owner)
		{
			bool active = this.content.IsActive;
			this.content.IsActive = this.CheckUseConditions(owner) &&
				!owner.Status.Effects.BlockAbilities &&
				(this.ignoreUseable || this.ability.CanUse(owner, true, true));
			return active != this.content.IsActive;
		}

		/// <summary>
		/// Starts the ability's target selection.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <returns><c>true</c> if handled.</returns>
		public override bool Accepted(Combatant owner)
		{
			if (owner.Battle.BattleMenu != null)
			{
				return owner.Battle.BattleMenu.StartTargetSelection(this.ability, true);
			}
			return false;
		}
	}
}

using System.Collections.Generic;
using UnityEngine.EventSystems;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Ability type battle menu item.
	/// </summary>
	public class AbilityTypeBMItem : BMItem
	{
		/// <summary>
		/// The ability type.
		/// </summary>
		private AbilityType
			abilityType = null;
		/// <summary>
		/// The parent of the battle menu item (find the settings).
		/// </summary>
		private AbilityBattleMenuItem
			parent = null;
		/// <summary>
		/// If true the item was created from a sub menu.
		/// </summary>
		private bool
			isSubMenu = false;

		/// <summary>
		/// True if the instance has sub types.
		/// </summary>
		public bool
			hasSubTypes = false;
		/// <summary>
		/// The slot index for page limit.
		/// </summary>
		public int
			slotIndex = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.AbilityTypeBMItem"/> class.
		/// </summary>
		/// <param name="abilityType">Ability type.</param>
		/// <param name="content">Content.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="settings">Settings.</param>
		public AbilityTypeBMItem(
			AbilityType abilityType,
			UIButtonInputContent content,
			AbilityBattleMenuItem parent,
			BattleMenuItem settings)
		{
			this.abilityType = abilityType;
			this.content = content;
			this.parent = parent;
			this.settings = settings;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.AbilityTypeBMItem"/> class.
		/// </summary>
		/// <param name="abilityType">Ability type.</param>
		/// <param name="content">Content.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="settings">Settings.</param>
		/// <param name="isSubMenu">If set to <c>true</c> is sub menu.</param>
		public AbilityTypeBMItem(
			AbilityType abilityType,
			UIButtonInputContent content,
			AbilityBattleMenuItem parent,
			BattleMenuItem settings,
			bool isSubMenu)
		{
			this.abilityType = abilityType;
			this.content = content;
			this.parent = parent;
			this.settings = settings;
			this.isSubMenu = isSubMenu;
		}

		/// <summary>
		/// Gets the content of the description (e.g. to show a short description of the content).
		/// </summary>
		/// <value>
		/// The content.
		/// </value>
		public override IContent DescriptionContent {
			get {
				return this.abilityType;
			}
		}

		/// <summary>
		/// Inits the content.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override void InitContent(Combatant owner)
		{
			if(this.abilityType != null) {
				// Drag settings are only applied to real ability types; a null type has nothing to
				// drag.
				owner.Battle.BattleMenu.Settings.dragSettings.Use(
					this.content,
					this.abilityType);
			}
		}
		/// <summary>
		/// State check.
		/// </summary>
		/// <returns>
		/// True on change.
		/// </returns>
		/// <param name="owner">Owner.</param>
		public override bool ActiveCheck(
			Combatant owner)
		{
			var oldActive = this.content.IsActive;

			// The type must be unblocked and hold at least one battle ability; with
			// checkUseableAbility the ability must also be usable and have a valid target.
			this.content.IsActive = this.CheckUseConditions(owner)
				&& !owner.Status.Effects.BlockAbilities
				&& !owner.Status.Effects.IsAbilityTypeBlocked(this.abilityType)
				&& (this.parent.checkUseableAbility
				    ? owner.Abilities.HasType(
					    this.abilityType,
					    UseableIn.Battle,
					    this.parent.addTemporaryAbilities,
					    this.parent.addPassiveToggleable,
					    this.parent.ignoreAvailability,
					    this.CheckAbilityUseable)
				    : owner.Abilities.HasType(
					    this.abilityType,
					    UseableIn.Battle,
					    this.parent.addTemporaryAbilities,
					    this.parent.addPassiveToggleable,
					    this.parent.ignoreAvailability));

			return oldActive != this.content.IsActive;
		}
		/// <summary>
		/// Checks if a ability can be used at battle menu.
		/// </summary>
		/// <returns>
		/// True on usable.
		/// </returns>
		/// <param name="owner">Owner.</param>
		/// <param name="ability">Ability.</param>
		protected virtual bool CheckAbilityUseable(
			Combatant owner,
			AbilityShortcut ability)
		{
			var beforeActionTarget = owner.Battle.BattleMenu
				.TargetHighlight.BeforeActionTarget;

			// Passive toggles and abilities without targets need no target check; otherwise
			// targets are checked against the before-action target if there is one, or against all
			// possible targets if not.
			return ability.CanUse(owner, !ability.IsCounterAttack, true)
				// check if can be selected and targeted
				&& (ability.IsPassiveToggleable
				    || ability.IsNoneTarget() || (beforeActionTarget == null
				    	? ability.HasPossibleTargets(owner, null)
				    	: ability.CanTargetToggled(owner, beforeActionTarget)
				    	|| (ability.TargetSelf() && owner.Battle.BattleMenu.BeforeActionSettings != null
				    		&& owner.Battle.BattleMenu.BeforeActionSettings.alwaysSelfAbility)));
		}

		/// <summary>
		/// Accepted by input.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			if(owner.Battle.BattleMenu != null) {
				// open menu
				var targetMenuMode = BattleMenuMode.List;
				var list = new List<BMItem>();

				// The type list is opened at the top level when sub menus are on, and again at any
				// level where the chosen type has sub types; otherwise the abilities are listed.
				if((!this.isSubMenu && this.parent.subMenu) || this.hasSubTypes) {
					// add type
					targetMenuMode = BattleMenuMode.AbilityType;

					// -1 stands for the root when there is no parent type.
					owner.Battle.BattleMenu.CurrentParentType = this.abilityType != null
						? this.abilityType.ID : -1;

					var abilityTypes = default(List<AbilityType>);
					// Showing empty types from all types lists every type, whether or not the
					// combatant has abilities of it.
					if(this.parent.showEmptyTypes && !this.parent.onlyCombatantTypes) {
						abilityTypes = new List<AbilityType>();
						for(var i = 0; i < ORK.AbilityTypes.Count; i++) {
							ORK.AbilityTypes.Get(i).AddTypeToList(
								this.abilityType,
								ref abilityTypes);
						}
					}
					else {
						abilityTypes = owner.Abilities.GetTypes(
							UseableIn.Battle,
							this.parent.addTemporaryAbilities,
							this.parent.addPassiveToggleable,
							this.abilityType,
							this.parent.showEmptyTypes,
							this.parent.ignoreAvailability);
					}
					this.parent.typeSorter.Sort<AbilityType>(
						ref abilityTypes);

					for(var i = 0; i < abilityTypes.Count; i++) {
						// Only direct children of the current type are shown, so each level only
						// lists its own sub types.
						if(abilityTypes[i].ParentType == this.abilityType
						   && !abilityTypes[i].hidden) {
							var item = new AbilityTypeBMItem(
								abilityTypes[i],
								owner.Battle.BattleMenu.Settings.contentLayout
									.GetContent(abilityTypes[i]),
								this.parent,
								this.settings,
								true);

							if(abilityTypes[i].ParentType == this.abilityType) {
								item.hasSubTypes = abilityTypes[i].HasSubTypes();
							}

							list.Add(item);
						}
					}
				}
				else {
					// abilities
					targetMenuMode = BattleMenuMode.Ability;

					var abilities = owner.Abilities.GetByType(
						this.abilityType,
						UseableIn.Battle,
						this.parent.addTemporaryAbilities,
						this.parent.addPassiveToggleable,
						this.parent.ignoreAvailability,
						true);
					// sort ability list
					this.parent.contentSorter.Sort<AbilityShortcut>(
						owner,
						ref abilities);

					for(var i = 0; i < abilities.Count; i++) {
						// Hidden abilities are left out of the list, but can still count when the
						// type's active state is checked.
						if(!abilities[i].Setting.hidden) {
							list.Add(new AbilityBMItem(
								abilities[i],
								this.parent.GetLayout(abilities[i], owner)
									.GetContent(abilities[i], owner),
								false,
								this.parent,
								this.settings));
						}
					}
				}

				// add back
				owner.Battle.BattleMenu.Settings.AddBack(list);
				// show menu
				owner.Battle.BattleMenu.Show(
					list,
					0,
					targetMenuMode);

				return true;
			}
			return false;
		}
	}
}

using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Single class battle menu item.
	/// </summary>
	public class ClassSingleBMItem : BMItem
	{
		/// <summary>
		/// The shortcut (of a class) or null to display a list.
		/// </summary>
		private ClassShortcut
			instance = null;
		/// <summary>
		/// The parent of the battle menu item (find the settings).
		/// </summary>
		private ClassSingleBattleMenuItem
			parent = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ClassSingleBMItem"/> class.
		/// </summary>
		/// <param name="instance">Instance.</param>
		/// <param name="content">Content.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="settings">Settings.</param>
		public ClassSingleBMItem(
			ClassShortcut instance,
			UIButtonInputContent content,
			ClassSingleBattleMenuItem parent,
			BattleMenuItem settings)
		{
			this.instance = instance;
			this.content = content;
			this.parent = parent;
			this.settings = settings;
		}

		/// <summary>
		/// Gets the content of the description (e.g. to show a short description of the content).
		/// </summary>
		/// <value>
		/// The content.
		/// </value>
		public override IContent DescriptionContent {
			get {
				return this.instance;
			}
		}

		/// <summary>
		/// Inits the content.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override void InitContent(Combatant owner)
		{
			// The portrait is added only once, while the content has none, so repeated init calls
			// do not rebuild or overwrite it.
			if(this.instance != null && this.content.Portrait == null
			   && owner.Battle.BattleMenu.Settings.showClassPortraits) {
				var portrait = this.instance.GetPortrait(
					owner.Battle.BattleMenu.Settings.classPortraitType);

				if(portrait != null) {
					this.content.Portrait = new UIPortrait(portrait);
				}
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

			// list method uses conditions only
			if(this.instance == null) {
				// During a before-action selection the list button is only active for the
				// combatant itself, unless the before-action settings always allow single class
				// changes.
				var beforeActionTarget = owner.Battle.BattleMenu
					.TargetHighlight.BeforeActionTarget;

				this.content.IsActive = this.CheckUseConditions(owner)
					&& (beforeActionTarget == null || beforeActionTarget == owner
						|| (owner.Battle.BattleMenu.BeforeActionSettings != null
							&& owner.Battle.BattleMenu.BeforeActionSettings.alwaysClassSingle));
			}
			else {
				// check if current, check remove setting
				if(this.instance.IsCurrentSingleClass) {
					// The current class entry removes the class when chosen, so it is only active
					// if removing is allowed.
					this.content.IsActive = this.parent.canRemoveClass;
				}
				else {
					// all others depend on if a class is already used
					this.content.IsActive = !this.instance.IsUsed;
				}
			}

			// Returns true only when the active state flipped, so the menu redraws just on a
			// change.
			return oldActive != this.content.IsActive;
		}
		/// <summary>
		/// Accepted by input.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			if(owner.Battle.BattleMenu != null) {
				if(this.instance == null) {
					// open menu
					var targetMenuMode = BattleMenuMode.ClassSingle;
					var list = new List<BMItem>();
					// use own or default content layout
					var contentLayout = this.parent.ownClassLayout
						? this.parent.classLayout
						: owner.Battle.BattleMenu.Settings.contentLayout;
					// get classes
					var classes = owner.Class.GetClasses();
					// sort class list
					this.parent.contentSorter.Sort<ClassShortcut>(
						owner,
						ref classes);

					for(var i = 0; i < classes.Count; i++) {
						// Classes used elsewhere are skipped, but the current class stays in the
						// list so it can be removed.
						if(!classes[i].IsCurrentSingleClass
						   && classes[i].IsUsed) {
							continue;
						}

						var button = contentLayout.GetContent(classes[i], owner);
						if(classes[i].IsCurrentSingleClass) {
							// Marks the current class, because choosing it removes it instead of
							// equipping it.
							button.HighlightColor = this.parent.currentHighlightColor;
						}

						list.Add(new ClassSingleBMItem(
							classes[i],
							button,
							this.parent,
							this.settings));
					}

					// add back
					owner.Battle.BattleMenu.Settings.AddBack(list);
					// show menu
					owner.Battle.BattleMenu.Show(
						list,
						0,
						targetMenuMode);
				}
				else {
					// change
					this.parent.classChange.Change(
						owner,
						this.instance.IsCurrentSingleClass ? null : this.instance.Settings);

					// return to menu or end battle menu
					if(owner.Battle.BattleMenu.CommandedBy != null) {
						// A menu commanded by another combatant is closed; otherwise the root
						// battle menu is shown again.
						owner.Battle.EndBattleMenu(true);
					}
					else {
						owner.Battle.BattleMenu.Show(true);
					}
				}

				return true;
			}
			return false;
		}
	}
}

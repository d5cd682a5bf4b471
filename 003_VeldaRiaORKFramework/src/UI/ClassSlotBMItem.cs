using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Class slot battle menu item.
	/// </summary>
	public class ClassSlotBMItem : BMItem
	{
		/// <summary>
		/// The class slot.
		/// </summary>
		private ClassSlot
			classSlot = null;
		/// <summary>
		/// The parent of the battle menu item (find the settings).
		/// </summary>
		private ClassSlotBattleMenuItem
			parent = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ClassSlotBMItem"/> class.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="settings">Settings.</param>
		public ClassSlotBMItem(
			UIButtonInputContent content,
			ClassSlotBattleMenuItem parent,
			BattleMenuItem settings)
		{
			this.content = content;
			this.parent = parent;
			this.settings = settings;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ClassSlotBMItem"/> class.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="classSlot">Class slot.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="settings">Settings.</param>
		public ClassSlotBMItem(
			UIButtonInputContent content,
			ClassSlot classSlot,
			ClassSlotBattleMenuItem parent,
			BattleMenuItem settings)
		{
			this.content = content;
			this.classSlot = classSlot;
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
				// Null for the root button, which has no slot, so no slot description is shown.
				return this.classSlot;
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

			if(this.classSlot == null) {
				// The root button needs unblocked slot changes and at least one slot; during
				// before-action selection it is also limited to the combatant itself unless
				// alwaysClassSlots is set.
				var beforeActionTarget = owner.Battle.BattleMenu
					.TargetHighlight.BeforeActionTarget;

				this.content.IsActive = this.CheckUseConditions(owner)
					&& !owner.Status.Effects.BlockClassSlotChange
					&& owner.Class.HasSlots()
					&& (beforeActionTarget == null || beforeActionTarget == owner
						|| (owner.Battle.BattleMenu.BeforeActionSettings != null
							&& owner.Battle.BattleMenu.BeforeActionSettings.alwaysClassSlots));
			}
			else {
				// A slot button is only active if the slot is available and the combatant has a
				// class that fits it.
				this.content.IsActive = this.CheckUseConditions(owner)
					&& !owner.Status.Effects.BlockClassSlotChange
					&& this.classSlot.Available
					&& owner.Class.HasClassForSlot(this.classSlot.Settings);
			}

			return oldActive != this.content.IsActive;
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

				if(this.classSlot == null) {
					// class slot list
					targetMenuMode = BattleMenuMode.ClassSlot;

					var classSlots = owner.Class.GetAvailableSlots();
					for(var i = 0; i < classSlots.Count; i++) {
						// Hidden slots are left out of the list but still count as available
						// slots.
						if(classSlots[i].Settings.hidden) {
							continue;
						}
						
						var button = this.parent.GetChoiceContent(owner, classSlots[i]);
						
						list.Add(new ClassSlotBMItem(
							button,
							classSlots[i],
							this.parent,
							this.settings));
					}
				}
				else {
					// class list

					targetMenuMode = BattleMenuMode.ClassSlotClass;

					// get classes
					var classes = owner.Class.GetClassesByClassSlot(this.classSlot.Settings);
					// sort class list
					this.parent.contentSorter.Sort<ClassShortcut>(
						owner,
						ref classes);

					for(var i = 0; i < classes.Count; i++) {
						// All classes for the slot are listed; ClassSlotClassBMItem.ActiveCheck
						// disables those that cannot be equipped.
						list.Add(new ClassSlotClassBMItem(
							this.classSlot,
							classes[i],
							owner.Battle.BattleMenu.Settings.contentLayout
								.GetContent(classes[i]),
							this.settings));
					}

					// unequip button
					if(!this.parent.unequipOnlyAllowed
					   || (this.classSlot.Equipped && this.classSlot.Settings.allowUnequip)) {
						// If the button is set neither first nor last, no unequip button is added.
						if(this.parent.unequipButton.UnequipFirst) {
							list.Insert(0, new ClassSlotClassBMItem(
								this.classSlot,
								null,
								this.parent.unequipButton.GetButton(),
								this.settings));
						}
						else if(this.parent.unequipButton.UnequipLast) {
							list.Add(new ClassSlotClassBMItem(
								this.classSlot,
								null,
								this.parent.unequipButton.GetButton(),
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

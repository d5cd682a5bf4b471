using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Class slot classes battle menu item.
	/// </summary>
	public class ClassSlotClassBMItem : BMItem
	{
		/// <summary>
		/// The class slot.
		/// </summary>
		private ClassSlot
			classSlot = null;
		/// <summary>
		/// The instance (shortcut).
		/// </summary>
		private ClassShortcut
			instance;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="VeldaRia.ORKFramework.UI.ClassSlotClassBMItem"/> class.
		/// </summary>
		/// <param name="instance">Instance.</param>
		/// <param name="content">Content.</param>
		/// <param name="settings">Settings.</param>
		public ClassSlotClassBMItem(
			ClassShortcut instance,
			UIButtonInputContent content,
			BattleMenuItem settings)
		{
			this.instance = instance;
			this.content = content;
			this.settings = settings;
		}
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="VeldaRia.ORKFramework.UI.ClassSlotClassBMItem"/> class.
		/// </summary>
		/// <param name="classSlot">Class slot.</param>
		/// <param name="instance">Instance.</param>
		/// <param name="content">Content.</param>
		/// <param name="settings">Settings.</param>
		public ClassSlotClassBMItem(
			ClassSlot classSlot,
			ClassShortcut instance,
			UIButtonInputContent content,
			BattleMenuItem settings)
		{
			this.classSlot = classSlot;
			this.instance = instance;
			this.content = content;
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
			// Adds the portrait only once, and only for real class entries; the unequip entry has
			// no shortcut.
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

			if(this.instance == null) {
				// only unequip has no shortcut (remove class)
				if(this.classSlot == null) {
					// A null instance means the unequip button. Without a slot only the block
					// effect and use conditions apply; with a slot, the slot must also be
					// available and allow unequipping.
					this.content.IsActive = this.CheckUseConditions(owner)
						&& !owner.Status.Effects.BlockClassSlotChange;
				}
				else {
					this.content.IsActive = this.CheckUseConditions(owner)
						&& !owner.Status.Effects.BlockClassSlotChange
						&& this.classSlot.Available
						&& this.classSlot.Settings.allowUnequip;
				}
			}
			else {
				// Equipping into a slot is checked by the slot itself; without a slot the class
				// checks the combatant.
				this.content.IsActive = this.CheckUseConditions(owner)
					&& !owner.Status.Effects.BlockClassSlotChange
					&& (this.classSlot != null
					? this.classSlot.CanEquip(this.instance)
					: this.instance.CanEquip(owner));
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
				if(this.instance == null) {
					if(this.classSlot != null) {
						// The unequip entry with no slot does nothing here but still returns to
						// the menu below.
						owner.Class.UnequipAccess(this.classSlot.Settings);
					}
				}
				else {
					if(this.classSlot != null) {
						owner.Class.EquipAccess(
							this.classSlot.Settings,
							this.instance.Settings);
					}
					else {
						owner.Class.EquipAccess(this.instance.Settings);
					}
				}

				// return to list or end battle menu
				if(owner.Battle.BattleMenu.CommandedBy != null) {
					// Changing a class uses up a commanded menu; otherwise the battle menu is
					// shown again.
					owner.Battle.EndBattleMenu(true);
				}
				else {
					owner.Battle.BattleMenu.Show(true);
				}

				return true;
			}
			return false;
		}
	}
}

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Item button of a battle menu: accepting it selects the item's targets.
	/// </summary>
	public class ItemBMItem : BMItem
	{
		/// <summary>
		/// The item.
		/// </summary>
		protected ItemShortcut item;

		/// <summary>
		/// Creates an item button.
		/// </summary>
		public ItemBMItem(ItemShortcut item, UIButtonInputContent content, BattleMenuItem settings)
		{
			this.item = item;
			this.content = content;
			this.settings = settings;
		}

		/// <summary>
		/// The item describes the button.
		/// </summary>
		public override IContent DescriptionContent
		{
			get { return this.item; }
		}

		/// <summary>
		/// Initializes the drag settings of the button.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public override void InitContent(Combatant owner)
		{
			owner.Battle.BattleMenu.Settings.dragSettings.Use(this.content, this.item.GetDrag(owner));
		}

		/// <summary>
		/// The button is active when the item can be used.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <returns><c>true</c> if the active state changed.</returns>
		public override bool ActiveCheck(Combatant owner)
		{
			bool active = this.content.IsActive;
			this.content.IsActive = this.CheckUseConditions(owner) &&
				!owner.Status.Effects.BlockItems &&
				this.item.CanUse(owner, true, true);
			return active != this.content.IsActive;
		}

		/// <summary>
		/// Starts the item's target selection.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <returns><c>true</c> if handled.</returns>
		public override bool Accepted(Combatant owner)
		{
			if (owner.Battle.BattleMenu != null)
			{
				return owner.Battle.BattleMenu.StartTargetSelection(this.item, true);
			}
			return false;
		}
	}
}

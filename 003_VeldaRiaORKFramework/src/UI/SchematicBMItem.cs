using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Schematic battle menu item.
	/// </summary>
	public class SchematicBMItem : BMItem
	{
		/// <summary>
		/// The parent of the battle menu item (find the settings).
		/// </summary>
		private SchematicBattleMenuItem
			parent = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.SchematicBMItem"/> class.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="settings">Settings.</param>
		public SchematicBMItem(
			UIButtonInputContent content,
			SchematicBattleMenuItem parent,
			BattleMenuItem settings)
		{
			this.content = content;
			this.parent = parent;
			this.settings = settings;
		}

		/// <summary>
		/// Accepted by input.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			// StoredAsset is not checked again here, because AddToMenu only creates this item when
			// a schematic is set.
			owner.Battle.BattleMenu.PlaySchematic(
				this.parent.schematic.StoredAsset,
				this.parent.closeBattleMenu,
				this.parent.reopenBattleMenu,
				this.parent.resetBattleMenu);

			return true;
		}
	}
}

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Grid move button.
	/// </summary>
	public class GridMoveBMItem : BMItem
	{
		public override IContent DescriptionContent { get { return ORK.BattleTexts.DummyGridMoveAction; } }


		public GridMoveBMItem(UIButtonInputContent content, BattleMenuItem settings)
		{
			this.content = content;
			this.settings = settings;
		}


		/// <summary>
		/// Initializes the content for the owner.
		/// </summary>
		/// <param name="owner">Combatant.</param>
		public override void InitContent(Combatant owner)
		{
			owner.Battle.BattleMenu.Settings.dragSettings.Use(this.content,
				ORK.BattleTexts.DummyGridMoveAction.GetDrag(owner));
		}

		/// <summary>
		/// Called, then enters the menu and to check whether this menu item is active or not.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override bool ActiveCheck(Combatant owner)
		{
			// The previous state is kept so the return value reports only a change of IsActive.
			bool temp = this.content.IsActive;

			var target = owner.Battle.BattleMenu.TargetHighlight.BeforeActionTarget;

			// Grid movement is gated by owner.Grid.CanMove, with no status block check. A
			// before-action target other than the owner disables it unless alwaysGridMove is set.
			this.content.IsActive = this.CheckUseConditions(owner) &&
				owner.Grid.CanMove && owner.Battle.CanUse(ORK.Battle.GetGridMoveActionCost(owner)) &&
				(target == null || target == owner ||
				(owner.Battle.BattleMenu.BeforeActionSettings != null &&
				owner.Battle.BattleMenu.BeforeActionSettings.alwaysGridMove));

			return temp != this.content.IsActive;
		}

		/// <summary>
		/// Called, when this item is selected.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override void Selected(Combatant owner)
		{
			base.Selected(owner);

			PreviewValues previewValues = null;
			// Only the grid move action cost is previewed, and only when that preview option is
			// enabled.
			if (ORK.TextDisplaySettings.preview.gridMoveActionCost)
			{
				previewValues = new PreviewValues();
				previewValues.usedActionBarChange += ORK.Battle.GetGridMoveActionCost(owner);
			}

			// check for visibility
			if (previewValues != null)
			{
				ORK.Game.Previews.ForcedPreview = new PreviewSelection(owner, previewValues);
			}
		}

		/// <summary>
		/// Accepted called on the callee.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			// Accepting opens grid move selection instead of adding an action to the battle menu.
			owner.Battle.BattleMenu.StartGridMoveSelection(null, true, true);
			return true;
		}
	}
}

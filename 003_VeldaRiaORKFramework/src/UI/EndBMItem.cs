using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// End command button.
	/// </summary>
	public class EndBMItem : BMItem
	{
		public override IContent DescriptionContent { get { return ORK.BattleTexts.DummyNoneAction; } }


		public EndBMItem(UIButtonInputContent content, BattleMenuItem settings)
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
				ORK.BattleTexts.DummyNoneAction.GetDrag(owner));
		}

		/// <summary>
		/// Called, then enters the menu and to check whether this menu item is active or not.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override bool ActiveCheck(Combatant owner)
		{
			// The previous state is kept so the return value reports whether IsActive flipped.
			bool temp = this.content.IsActive;

			var target = owner.Battle.BattleMenu.TargetHighlight.BeforeActionTarget;

			// Ending the turn checks no status block, only use conditions, the none-action cost
			// and the before-action target rule.
			this.content.IsActive = this.CheckUseConditions(owner) &&
				owner.Battle.CanUse(ORK.Battle.GetNoneActionCost(owner)) &&
				(target == null || target == owner ||
				(owner.Battle.BattleMenu.BeforeActionSettings != null &&
				owner.Battle.BattleMenu.BeforeActionSettings.alwaysNone));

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
			// The preview shows the none-action cost as the action bar change. It is set only when
			// enabled.
			if (ORK.TextDisplaySettings.preview.noneActionCost)
			{
				previewValues = new PreviewValues();
				previewValues.usedActionBarChange += ORK.Battle.GetNoneActionCost(owner);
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
			// Unlike defend and escape, no action is added to the battle menu; the turn ends
			// directly.
			owner.Battle.EndTurnCommand(false);
			return true;
		}
	}
}

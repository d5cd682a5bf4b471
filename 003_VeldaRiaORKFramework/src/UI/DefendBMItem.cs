using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Defend button.
	/// </summary>
	public class DefendBMItem : BMItem
	{
		public override IContent DescriptionContent { get { return ORK.BattleTexts.DummyDefendAction; } }


		public DefendBMItem(UIButtonInputContent content, BattleMenuItem settings)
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
				ORK.BattleTexts.DummyDefendAction.GetDrag(owner));
		}

		/// <summary>
		/// Called, then enters the menu and to check whether this menu item is active or not.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override bool ActiveCheck(Combatant owner)
		{
			// The previous state is kept so the return value signals only a change, not the
			// current state.
			bool temp = this.content.IsActive;

			var target = owner.Battle.BattleMenu.TargetHighlight.BeforeActionTarget;

			// If a before-action target exists and is not the owner, defend stays inactive unless
			// the before-action settings set alwaysDefend.
			this.content.IsActive = this.CheckUseConditions(owner) && !owner.Status.Effects.BlockDefend &&
				owner.Battle.CanUse(ORK.Battle.GetDefendActionCost(owner)) &&
				(target == null || target == owner ||
				(owner.Battle.BattleMenu.BeforeActionSettings != null &&
				owner.Battle.BattleMenu.BeforeActionSettings.alwaysDefend));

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
			// The cost preview is optional. When it is off, ForcedPreview is left untouched.
			if (ORK.TextDisplaySettings.preview.defendActionCost)
			{
				previewValues = new PreviewValues();
				previewValues.usedActionBarChange += ORK.Battle.GetDefendActionCost(owner);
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
			// Defend is queued as an action on the battle menu rather than run here.
			owner.Battle.BattleMenu.AddAction(new DefendAction(owner));
			return true;
		}
	}
}

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Escape battle button.
	/// </summary>
	public class EscapeBMItem : BMItem
	{
		public override IContent DescriptionContent { get { return ORK.BattleTexts.DummyEscapeAction; } }


		public EscapeBMItem(UIButtonInputContent content, BattleMenuItem settings)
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
				ORK.BattleTexts.DummyEscapeAction.GetDrag(owner));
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

			// Escape needs the battle-wide CanEscape flag and no BlockEscape effect on the owner.
			// A before-action target other than the owner disables it unless alwaysEscape is set.
			this.content.IsActive = this.CheckUseConditions(owner) &&
				ORK.Battle.CanEscape && !owner.Status.Effects.BlockEscape &&
				owner.Battle.CanUse(ORK.Battle.GetEscapeActionCost(owner)) &&
				(target == null || target == owner ||
				(owner.Battle.BattleMenu.BeforeActionSettings != null &&
				owner.Battle.BattleMenu.BeforeActionSettings.alwaysEscape));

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
			// When the escape cost preview is off, ForcedPreview is not assigned.
			if (ORK.TextDisplaySettings.preview.escapeActionCost)
			{
				previewValues = new PreviewValues();
				previewValues.usedActionBarChange += ORK.Battle.GetEscapeActionCost(owner);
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
			// Escape is queued as an action on the battle menu rather than run here.
			owner.Battle.BattleMenu.AddAction(new EscapeAction(owner));
			return true;
		}
	}
}

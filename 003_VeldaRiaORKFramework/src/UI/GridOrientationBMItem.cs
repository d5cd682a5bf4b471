using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Battle menu button that starts choosing the owner's grid orientation.
	/// </summary>
	public class GridOrientationBMItem : BMItem
	{
		public GridOrientationBMItem(UIButtonInputContent content, BattleMenuItem settings)
		{
			this.content = content;
			this.settings = settings;
		}
		
		/// <summary>
		/// The content for the description.
		/// </summary>
		public override IContent DescriptionContent
		{
			get
			{
				return ORK.BattleTexts.DummyGridOrientationAction;
			}
		}

		/// <summary>
		/// Execute on create.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override void InitContent(Combatant owner)
		{
			owner.Battle.BattleMenu.Settings.dragSettings.Use(this.content, ORK.BattleTexts.DummyGridOrientationAction.GetDrag(owner));
		}

		/// <summary>
		/// Execute active check.
		/// </summary>
		/// <returns>If true, state changed.</returns>
		/// <param name="owner">Owner.</param>
		public override bool ActiveCheck(Combatant owner)
		{
			bool active = this.content.IsActive;
			Combatant target = owner.Battle.BattleMenu.TargetHighlight.BeforeActionTarget;
			// The entry stays inactive while effects block all actions or stop movement. Apart
			// from that, the target rule matches grid examine, with alwaysGridOrientation as the
			// override.
			this.content.IsActive = this.CheckUseConditions(owner) &&
				!owner.Status.Effects.BlockAllActions && !owner.Status.Effects.StopMovement &&
				(target == null || target == owner || (owner.Battle.BattleMenu.BeforeActionSettings != null && owner.Battle.BattleMenu.BeforeActionSettings.alwaysGridOrientation));
			return active != this.content.IsActive;
		}

		/// <summary>
		/// Execute when accepting this element.
		/// </summary>
		/// <returns>If true, action was handled.</returns>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			// With a null first argument the selection starts without a preset.
			owner.Battle.BattleMenu.StartGridOrientationSelection(null, true);
			return true;
		}
	}
}

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Battle menu button that starts examining the grid from the owner's current cell.
	/// </summary>
	public class GridExamineBMItem : BMItem
	{
		public GridExamineBMItem(UIButtonInputContent content, BattleMenuItem settings)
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
				return ORK.BattleTexts.DummyGridExamineAction;
			}
		}

		/// <summary>
		/// Execute on create.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public override void InitContent(Combatant owner)
		{
			owner.Battle.BattleMenu.Settings.dragSettings.Use(this.content, ORK.BattleTexts.DummyGridExamineAction.GetDrag(owner));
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
			// The entry is usable only when the use conditions pass. It also needs no
			// before-action target, a target that is the owner, or before-action settings with
			// alwaysGridExamine enabled.
			this.content.IsActive = this.CheckUseConditions(owner) && (target == null || target == owner || (owner.Battle.BattleMenu.BeforeActionSettings != null && owner.Battle.BattleMenu.BeforeActionSettings.alwaysGridExamine));
			// Returns true only when the active state flipped, not whether the entry is active.
			return active != this.content.IsActive;
		}

		/// <summary>
		/// Execute when accepting this element.
		/// </summary>
		/// <returns>If true, action was handled.</returns>
		/// <param name="owner">Owner.</param>
		public override bool Accepted(Combatant owner)
		{
			owner.Battle.BattleMenu.StartGridExamine(owner.Grid.Cell, true);
			return true;
		}
	}
}

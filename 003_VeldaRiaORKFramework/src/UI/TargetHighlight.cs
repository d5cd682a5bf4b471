using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The target highlight of a battle menu: the target highlighted before an action is
	/// chosen, the shortcut whose targets are shown and the shortcut shown as tooltip.
	/// The active shortcut and user are shared by all battle menus (e.g. for HUDs showing the
	/// attack modifiers of the highlighted action).
	/// </summary>
	public class TargetHighlight
	{
		/// <summary>
		/// The shortcut whose targets are currently selected.
		/// </summary>
		private static IShortcut activeShortcut;

		/// <summary>
		/// The user of the active shortcut.
		/// </summary>
		private static Combatant activeUser;

		/// <summary>
		/// Fired when the active shortcut changed.
		/// </summary>
		public static event Notify ActiveShortcutChangedSimple;

		/// <summary>
		/// The target highlighted before the action is chosen.
		/// </summary>
		protected Combatant beforeActionTarget;

		/// <summary>
		/// The shortcut shown as tooltip.
		/// </summary>
		protected IShortcut tooltipShortcut;

		/// <summary>
		/// The targets currently selected in the target selection.
		/// </summary>
		protected List<Combatant> selectedTargets = new List<Combatant>();

		/// <summary>
		/// Creates a new target highlight.
		/// </summary>
		public TargetHighlight()
		{
		}

		/// <summary>
		/// The shortcut whose targets are currently selected, <c>null</c> if none.
		/// </summary>
		public static IShortcut ActiveShortcut
		{
			get { return TargetHighlight.activeShortcut; }
		}

		/// <summary>
		/// The user of the active shortcut, <c>null</c> if none.
		/// </summary>
		public static Combatant ActiveUser
		{
			get { return TargetHighlight.activeUser; }
		}

		/// <summary>
		/// The target highlighted before the action is chosen, <c>null</c> if none.
		/// </summary>
		public Combatant BeforeActionTarget
		{
			get { return this.beforeActionTarget; }
			set { this.beforeActionTarget = value; }
		}

		/// <summary>
		/// The targets currently selected in the target selection.
		/// </summary>
		public List<Combatant> SelectedTargets
		{
			get { return this.selectedTargets; }
		}

		/// <summary>
		/// Selects the targets of the target selection.
		/// </summary>
		/// <param name="targets">The targets.</param>
		public virtual void SelectTargets(List<Combatant> targets)
		{
			this.selectedTargets.Clear();
			if (targets != null)
			{
				this.selectedTargets.AddRange(targets);
			}
		}

		/// <summary>
		/// Sets the shortcut whose targets are selected.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="shortcut">The shortcut, <c>null</c> to clear.</param>
		public virtual void SetActiveShortcut(Combatant user, IShortcut shortcut)
		{
			if (TargetHighlight.activeShortcut != shortcut || TargetHighlight.activeUser != user)
			{
				TargetHighlight.activeShortcut = shortcut;
				TargetHighlight.activeUser = shortcut != null ? user : null;
				if (TargetHighlight.ActiveShortcutChangedSimple != null)
				{
					TargetHighlight.ActiveShortcutChangedSimple();
				}
			}
		}

		/// <summary>
		/// Shows a shortcut as tooltip (highlighting the targets it would affect).
		/// </summary>
		/// <param name="shortcut">The shortcut, <c>null</c> to clear the tooltip.</param>
		public virtual void TooltipAction(IShortcut shortcut)
		{
			this.tooltipShortcut = shortcut;
		}

		/// <summary>
		/// Gets the tooltip shortcut and clears it.
		/// </summary>
		/// <returns>The tooltip shortcut, <c>null</c> if none.</returns>
		public virtual IShortcut GetAndClearTooltipShortcut()
		{
			IShortcut shortcut = this.tooltipShortcut;
			this.tooltipShortcut = null;
			return shortcut;
		}

		/// <summary>
		/// Clears the highlight (target, active shortcut and tooltip).
		/// </summary>
		public virtual void Clear()
		{
			this.beforeActionTarget = null;
			this.tooltipShortcut = null;
			this.selectedTargets.Clear();
			if (TargetHighlight.activeShortcut != null)
			{
				this.SetActiveShortcut(null, null);
			}
		}
	}
}

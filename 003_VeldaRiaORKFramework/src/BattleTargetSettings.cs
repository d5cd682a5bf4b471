using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Target settings: default target selections, target highlights, selecting targets by mouse or
	/// touch and the target information.
	/// </summary>
	public class BattleTargetSettings : BaseData
	{
		[EditorFoldout("Default Target Selections", "The target selections used by actions that don't use their own.", "")]
		[EditorEndFoldout]
		public DefaultTargetSelections defaultTargetSelections = new DefaultTargetSelections();

		// range toggle
		[EditorHelp("Use Target Range Toggle", "Holding the toggle key swaps single and group targets of actions " +
			"that allow toggling their target range.", "")]
		[EditorFoldout("Target Range Toggle", "Toggle single and group targets of actions.", "")]
		public bool useTargetRangeToggle = false;

		[EditorCondition("useTargetRangeToggle", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		public AudioInputSelection targetRangeToggleKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		// mouse/touch
		[EditorFoldout("Mouse/Touch Target Selection", "Select targets by clicking or touching them.", "")]
		public MouseTouchControl targetMouseTouch = new MouseTouchControl();

		[EditorHelp("Layer Mask", "The layers the raycast checks for targets.", "")]
		public LayerMask targetLayerMask = -1;

		[EditorHelp("Ray Distance", "The distance of the raycast.", "")]
		[EditorLimit(0.0f)]
		public float targetRayDistance = 100.0f;

		[EditorHelp("Use Grid Cell", "Clicking a grid cell selects the combatant on it.", "")]
		[EditorEndFoldout]
		public bool targetUseGridCell = true;

		// selected targets
		[EditorArray("Add Group Target Selection", "Adds a group target selection.", "",
			"Remove", "Removes this group target selection.", "")]
		[EditorFoldout("Group Target Selections", "Select the group targets of the player's group.", "")]
		[EditorEndFoldout]
		public SelectedTargetSelection[] groupTargetSelection = new SelectedTargetSelection[0];

		[EditorArray("Add Individual Target Selection", "Adds an individual target selection.", "",
			"Remove", "Removes this individual target selection.", "")]
		[EditorFoldout("Individual Target Selections", "Select the individual targets of the player or menu user.", "")]
		[EditorEndFoldout]
		public SelectedTargetSelection[] individualTargetSelection = new SelectedTargetSelection[0];

		// highlights
		[EditorFoldout("Target Highlight", "Highlights the selected target.", "")]
		[EditorEndFoldout]
		public TargetHighlightSettings targetHighlight = new TargetHighlightSettings();

		[EditorFoldout("Affected Target Highlight", "Highlights the targets affected by an action.", "")]
		[EditorEndFoldout]
		public TargetHighlightSettings affectedTargetHighlight = new TargetHighlightSettings();

		[EditorFoldout("Available Player Target Highlight", "Highlights the player as an available target.", "")]
		[EditorEndFoldout]
		public TargetHighlightSettings availableTargetPlayerHighlight = new TargetHighlightSettings();

		[EditorFoldout("Available Ally Target Highlight", "Highlights allies as available targets.", "")]
		[EditorEndFoldout]
		public TargetHighlightSettings availableTargetAllyHighlight = new TargetHighlightSettings();

		[EditorFoldout("Available Enemy Target Highlight", "Highlights enemies as available targets.", "")]
		[EditorEndFoldout]
		public TargetHighlightSettings availableTargetEnemyHighlight = new TargetHighlightSettings();

		// target information
		[EditorFoldout("Target Information Layout", "The default layout of the target information.", "")]
		[EditorEndFoldout]
		public TargetInformationLayout targetInformationLayout = new TargetInformationLayout();

		[EditorFoldout("Target Information", "Shows information about the user and targets of an action.", "")]
		[EditorEndFoldout]
		public TargetInformationControl targetInformation = new TargetInformationControl();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleTargetSettings"/> class.
		/// </summary>
		public BattleTargetSettings()
		{

		}

		/// <summary>
		/// Gets a value indicating whether the target range is toggled, i.e. the toggle key is held.
		/// </summary>
		/// <value><c>true</c> if single and group targets are swapped.</value>
		public bool TargetRangeToggle
		{
			get { return this.useTargetRangeToggle && this.targetRangeToggleKey.GetButton(); }
		}

		/// <summary>
		/// Closes the target information.
		/// </summary>
		public void CloseTargetInformation()
		{
			this.targetInformation.Close();
		}
	}

	/// <summary>
	/// Highlights combatants as targets.
	/// </summary>
	public class TargetHighlightSettings : BaseData
	{
		[EditorHelp("Enabled", "The highlight is used.", "")]
		public bool enabled = false;

		[EditorCondition("enabled", true)]
		[EditorEndCondition]
		public HighlightCombatantSetting highlight = new HighlightCombatantSetting();

		/// <summary>
		/// Highlights a target.
		/// </summary>
		/// <param name="target">The target.</param>
		public void Highlight(Combatant target)
		{
			this.Highlight(null, target, null);
		}

		/// <summary>
		/// Highlights the target of a user's action.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <param name="shortcut">The action's shortcut.</param>
		public void Highlight(Combatant user, Combatant target, IShortcut shortcut)
		{
			if (this.enabled)
			{
				this.highlight.Highlight(user, target, shortcut);
			}
		}

		/// <summary>
		/// Stops highlighting a target.
		/// </summary>
		/// <param name="target">The target.</param>
		public void StopHighlight(Combatant target)
		{
			this.StopHighlight(null, target, null);
		}

		/// <summary>
		/// Stops highlighting the target of a user's action.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <param name="shortcut">The action's shortcut.</param>
		public void StopHighlight(Combatant user, Combatant target, IShortcut shortcut)
		{
			if (this.enabled)
			{
				this.highlight.StopHighlight(user, target, shortcut);
			}
		}
	}

	/// <summary>
	/// Selects a target of the player by keys: the next or previous enemy, or no target.
	/// </summary>
	public class SelectedTargetSelection : BaseData
	{
		[EditorHelp("Only Without UI", "Targets are only selected while no UI box is controlled.", "")]
		public bool onlyWithoutUI = true;

		[EditorHelp("Only Living", "Only living combatants can be selected.", "")]
		public bool onlyLiving = true;

		[EditorFoldout("Next Target Key", "The key to select the next target.", "")]
		[EditorEndFoldout]
		public AudioInputSelection nextKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		[EditorFoldout("Previous Target Key", "The key to select the previous target.", "")]
		[EditorEndFoldout]
		public AudioInputSelection previousKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		[EditorFoldout("Clear Target Key", "The key to clear the target.", "")]
		[EditorEndFoldout]
		public AudioInputSelection clearKey = new AudioInputSelection(UIBoxAudioType.Cancel);

		/// <summary>
		/// Checks if a combatant can be selected as target.
		/// </summary>
		/// <returns><c>true</c> if the combatant can be a target.</returns>
		/// <param name="target">The combatant.</param>
		public bool CheckTargetConditions(Combatant target)
		{
			return target != null && (!this.onlyLiving || !target.Status.IsDead);
		}

		/// <summary>
		/// Checks the keys and changes the selected target at the index.
		/// </summary>
		/// <param name="user">The combatant selecting.</param>
		/// <param name="uiControlled"><c>true</c> if a UI box is controlled.</param>
		/// <param name="index">The index of the selected target.</param>
		/// <param name="targets">The selected targets.</param>
		public void Tick(Combatant user, bool uiControlled, int index, SelectedTargets targets)
		{
			if (user == null || (this.onlyWithoutUI && uiControlled))
			{
				return;
			}
			Combatant selected = index < targets.Count ? targets[index] : null;
			if (this.clearKey.GetButton())
			{
				targets.Remove(selected);
			}
			else
			{
				int change = this.nextKey.GetButton() ? 1 : (this.previousKey.GetButton() ? -1 : 0);
				if (change != 0)
				{
					List<Combatant> list = ORK.Game.Combatants.Get(user, true, Battle.BattleRange,
						Consider.No, Consider.Ignore, Consider.Ignore, null);
					list.RemoveAll(c => !this.CheckTargetConditions(c));
					if (list.Count > 0)
					{
						int current = list.IndexOf(selected);
						current = current < 0 ? (change > 0 ? 0 : list.Count - 1) :
							(current + change + list.Count) % list.Count;
						targets.Remove(selected);
						targets.Select(list[current]);
					}
				}
			}
		}
	}
}

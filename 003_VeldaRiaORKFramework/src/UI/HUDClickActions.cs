using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	//================================================================================
	[EditorSettingInfo("Close Current Menu Screen", "Closes currently open menu screens.")]
	public class CloseCurrentMenuScreenHUDClickAction : 
		Makinom.UI.BaseHUDClickAction
	{
		/// <summary>
		/// If true, the menu screens will be cleared before closing it, 
		/// i.e. they won't notify other menu screens or schematics that opened the closing screen.
		/// </summary>
		[EditorHelp("Clear Screen", "The menu screens will be cleared before closing it, i.e. they won't notify other menu screens or schematics that opened the closing screen.", "")]
		public bool clear = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.UI.CloseCurrentMenuScreenHUDClickAction"/> class.
		/// </summary>
		public CloseCurrentMenuScreenHUDClickAction() : base()
		{
		}

		/// <summary>
		/// Runs the click action.
		/// </summary>
		/// <returns><c>true</c>, if a menu screen was open, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="call">DataCall instance.</param>
		public override bool Click(Makinom.UI.IUIBase origin, DataCall call)
		{
			if (ORK.Menu.AnyMenu)
			{
				// This returns true as long as any menu was open, whatever the close does.
				ORK.Menu.CloseAllMenus(this.clear, true);

				return true;
			}

			return false;
		}
	}

	//================================================================================
	[EditorSettingInfo("Toggle Quest Visible (HUD)", "Changes if a quest is visible or hidden in HUD quest lists " +
		"(requires a quest as HUD user/content).\nCan also be used to change all quests (doesn't require a quest in this case).")]
	public class ToggleQuestVisibleHUDClickAction : 
		Makinom.UI.BaseHUDClickAction
	{
		/// <summary>
		/// If true, changes all quests.
		/// </summary>
		[EditorHelp("Use All Quests", "Changes all quests.\nDoesn't require a quest as HUD user/content.")]
		public bool useAllQuests = false;

		/// <summary>
		/// The toggle type.
		/// </summary>
		[EditorHelp("Quest Visible", "Select how the quest's visible state will change:" +
			"\n- Toggle: Toggles on/off." +
			"\n- On: Shows the quest." +
			"\n- Off: Hides the quest." +
			"\nKeep in mind that a hidden quest is no longer displayed in HUD quest lists, possible making this HUD click action invisible as well.")]
		public ToggleType toggle = ToggleType.Toggle;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.UI.ToggleQuestVisibleHUDClickAction"/> class.
		/// </summary>
		public ToggleQuestVisibleHUDClickAction() : base()
		{
		}

		/// <summary>
		/// Runs the click action.
		/// </summary>
		/// <returns><c>true</c>, if user data is valid, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="call">DataCall instance.</param>
		public override bool Click(Makinom.UI.IUIBase origin, DataCall call)
		{
			// In all-quests mode the HUD user is not checked, so it works without a quest.
			if (this.useAllQuests)
			{
				ORK.Game.Quests.UnhideAllQuestsHUD(this.toggle);

				return true;
			}
			else
			{
				// A user that is not a Quest makes the click count as unhandled.
				Quest quest = call.User as Quest;

				if (quest != null)
				{
					quest.ToggleVisibilityHUD(this.toggle);

					return true;
				}
			}

			return false;
		}
	}

	//================================================================================
	[EditorSettingInfo("Toggle Quest's Tasks Visible (HUD)", "Changes if a quest's tasks are visible or hidden in HUD quest task lists " +
		"(requires a quest as HUD user/content).\nCan also be used to change all quests (doesn't require a quest in this case).")]
	public class ToggleQuestsTasksVisibleHUDClickAction : 
		Makinom.UI.BaseHUDClickAction
	{
		/// <summary>
		/// If true, changes all quests.
		/// </summary>
		[EditorHelp("Use All Quests", "Changes all quests.\nDoesn't require a quest as HUD user/content.")]
		public bool useAllQuests = false;

		/// <summary>
		/// The toggle type.
		/// </summary>
		[EditorHelp("Task Visible", "Select how the quest's tasks visible state will change:" +
			"\n- Toggle: Toggles on/off." +
			"\n- On: Shows the tasks." +
			"\n- Off: Hides the tasks.")]
		public ToggleType toggle = ToggleType.Toggle;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.UI.ToggleQuestsTasksVisibleHUDClickAction"/> class.
		/// </summary>
		public ToggleQuestsTasksVisibleHUDClickAction() : base()
		{
		}

		/// <summary>
		/// Runs the click action.
		/// </summary>
		/// <returns><c>true</c>, if user data is valid, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="call">DataCall instance.</param>
		public override bool Click(Makinom.UI.IUIBase origin, DataCall call)
		{
			// In all-quests mode the HUD user is not checked.
			if (this.useAllQuests)
			{
				ORK.Game.Quests.UnhideAllQuestsTasksHUD(this.toggle);

				return true;
			}
			else
			{
				Quest quest = call.User as Quest;

				if (quest != null)
				{
					quest.ToggleTasksVisibilityHUD(this.toggle);

					return true;
				}
			}

			return false;
		}
	}

	//================================================================================
	[EditorSettingInfo("Use Shortcut", "Uses the shortcut that's the HUD's content/user.")]
	public class UseShortcutHUDClickAction : 
		Makinom.UI.BaseHUDClickAction
	{
		/// <summary>
		/// If true, the shortcut will be used on the group target.
		/// </summary>
		[EditorHelp("Use Group Target", "The shortcut will be used on a group target (if possible).", "")]
		public bool useGroupTarget = false;

		/// <summary>
		/// If true, the shortcut will be used on the target.
		/// </summary>
		[EditorHelp("Use Individual Target", "The shortcut will be used on an individual target (if possible).", "")]
		public bool useIndividualTarget = false;

		/// <summary>
		/// If true, the shortcut will be used on an automatic target.
		/// </summary>
		[EditorHelp("Use Auto Target", "The shortcut will be used on an automatically selected target.\n" +
			"Abilities and items use their 'Auto Target' settings, the nearest target or a random target in range.\n" +
			"Equipment will be equipped on the combatant of the shortcut slots.", "")]
		public bool useAutoTarget = false;

		/// <summary>
		/// If true, only uses auto targets of skills that have it enabled.
		/// </summary>
		[EditorHelp("Auto Target Only", "Only use auto target for abilities/items that have 'Use Auto Target' enabled in their settings.", "")]
		[EditorIndent()] [EditorCondition("useAutoTarget", true)] [EditorEndCondition()]
		public bool autoTargetOnly = false;
		/// <summary>
		/// If true, the shortcut will be directly used on click.
		/// </summary>
		[EditorHelp("Use Click Use", "The shortcut will be used when clicking on it.\n" +
			"For items and abilities this will trigger the target selection if no group/individual/auto target is used or found.\n" +
			"Items/abilities with target 'Self' will be used on self without target selection.\n" +
			"Equipment will be equipped on the user.", "")]
		public bool useClickUse = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:VeldaRia.ORKFramework.UI.UseShortcutHUDClickAction"/> class.
		/// </summary>
		public UseShortcutHUDClickAction() : base()
		{
		}

		/// <summary>
		/// Runs the click action.
		/// </summary>
		/// <returns><c>true</c>, if user data is valid, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="call">DataCall instance.</param>
		public override bool Click(Makinom.UI.IUIBase origin, DataCall call)
		{
			DragShortcutWrapper drag = call.User as DragShortcutWrapper;

			// The shortcut, its user and the wrapper must all be present, or the click is not
			// handled.
			if (drag != null && drag.Shortcut != null && drag.User != null)
			{
				// The targets are tried in order: group, individual, auto, click use. The first
				// one that finds a target handles the click.
				if (this.useGroupTarget)
				{
					Combatant target = drag.User.Group.SelectedTargets.GetShortcutTarget(
						drag.User, drag.Shortcut);

					if (target != null)
					{
						if (drag.UseOn(target, true))
						{
							Makinom.Maki.UIBoxes.audio.PlayAccept();
						}
						else
						{
							Makinom.Maki.UIBoxes.audio.PlayFail();
						}

						// Once a target is found the click is handled, even if using the shortcut
						// failed. Only the sound differs.
						return true;
					}
				}

				if (this.useIndividualTarget)
				{
					Combatant target = drag.User.SelectedTargets.GetShortcutTarget(drag.User, drag.Shortcut);

					if (target != null)
					{
						if (drag.UseOn(target, true))
						{
							Makinom.Maki.UIBoxes.audio.PlayAccept();
						}
						else
						{
							Makinom.Maki.UIBoxes.audio.PlayFail();
						}

						return true;
					}
				}

				// Auto use falls through to click use when the user cannot choose an action or
				// AutoUse fails.
				if (this.IsAutoTarget(drag.Shortcut) && 
					(drag.User.Actions.CanChoose || drag.User.Actions.IsChoosing) && drag.AutoUse())
				{
					Makinom.Maki.UIBoxes.audio.PlayAccept();

					return true;
				}
				else if (this.useClickUse)
				{
					if ((drag.User.Actions.CanChoose || drag.User.Actions.IsChoosing) && drag.ClickUse(origin))
					{
						Makinom.Maki.UIBoxes.audio.PlayAccept();
					}
					else
					{
						Makinom.Maki.UIBoxes.audio.PlayFail();
					}

					return true;
				}

				// A valid shortcut counts as handled even when no target option applies.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether the shortcut will be used on an automatic target.
		/// </summary>
		/// <returns><c>true</c> if the shortcut uses an automatic target; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool IsAutoTarget(IShortcut shortcut)
		{
			if (this.useAutoTarget)
			{
				// With autoTargetOnly, only shortcuts that have auto target conditions qualify.
				if (this.autoTargetOnly)
				{
					return ShortcutHelper.HasAutoTargetConditions(shortcut);
				}
				else
				{
					return true;
				}
			}

			return false;
		}
	}
}

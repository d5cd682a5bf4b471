/*
 * Schematic nodes that start, end, finish, test and change battle actions and combatants' turns.
 * Most nodes take either the battle action that the running schematic belongs to, through
 * GetBattleAction, or actions read from selected data. They act on each non-null one and then pass
 * control on with NodeFinished. UseBattleActionNode does the most work: Execute collects the user
 * combatants and, when there are any, creates a Runtime. The Runtime handles one user per Continue
 * call, builds and checks an action, and hands it to the user, the battle or the parent action,
 * depending on addType. The Runtime keeps the position in the user list, counts the actions that
 * passed, and holds awaited sub actions until their finished callbacks arrive; only then does it
 * choose the 'Next' or 'Failed' slot.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
  /// <summary>
  /// Node that builds one battle action for each user combatant and tries it, queues it or nests
  /// it. The nested Runtime does the actual work, so the node itself only holds settings and the
  /// wiring for 'Next' and the optional 'Failed' slot.
  /// </summary>
  [EditorHelp("Use Battle Action", "Tries to use a battle action or adds it to a combatant's next action list.\nUsing the action depends on the current state of the combatant and battle system - it might not be used at all.\nAdding the action to a combatant's next action list will use the action the next time the combatant can perform an action (i.e. called through the battle system).", "")]
  [NodeInfo("Battle/Action")]
  public class UseBattleActionNode : BaseSchematicNode
  {
    /// <summary>
    /// Read only with the SelectedData origin. The shortcuts it holds are converted for each user
    /// in turn, and the first one that yields an action is the one used.
    /// </summary>
    [EditorCondition("origin", ActionOrigin.SelectedData), EditorEndCondition, EditorAutoInit]
    public SelectedData<SchematicObjectSelection> selectedData;

    /// <summary>
    /// Combatants are read again for every action while setTarget is on. They are applied only to
    /// ability, item and change member actions.
    /// </summary>
    [EditorEndCondition, EditorAutoInit]
    public SchematicObjectSelection targetObject;

    [EditorHelp("Use 'Failed' Next", "Use a 'Failed' next slot if not at least one action is used or tried to be used.\nNot waiting between actions will result in 'Failed', unless the first action could already be used or tried to be used.", "")]
    public bool useNextFail = false;
    /// <summary>
    /// Holds -1 until wired. It acts as slot index 1 only while useNextFail is on; otherwise
    /// GetNext and SetNext send index 1 to next.
    /// </summary>
    [EditorHide]
    public int nextFail = -1;

    [EditorHelp("Action Origin", "Select where the action comes from:\n- Define: A defined battle action is used.\n- Battle AI: The user's battle AI selects which action is used.\n- Selected Data: Uses an ability, item or base command shortcut (non-grid) stored in selected data.", "")]
    [EditorSeparator, EditorTitleLabel("Action Settings")]
    public ActionOrigin origin = ActionOrigin.Define;
    /// <summary>
    /// Builds the action for each user, passing checkTime, the inverse of noUseCosts, checkCanUse
    /// and blockBattleCamera.
    /// </summary>
    [EditorCondition("origin", ActionOrigin.Define), EditorEndCondition]
    public ActionSelection actionSettings = new ActionSelection();
    [EditorHelp("Only AI Outcome", "Only uses the action found by the combatant's battle AI and AI behaviours/rulesets, without further checks that happen usually when AI controlled combatants select an action.", "")]
    [EditorCondition("origin", ActionOrigin.BattleAI), EditorEndCondition]
    public bool onlyAIOutcome = true;

    /// <summary>
    /// Passed to the Define and Battle AI paths only. Converting selected data shortcuts takes no
    /// time check.
    /// </summary>
    [EditorHelp("Check Time", "Checks if the combatant can use the action due to timebar consume (in 'Active Time Battles') or if it's the combatant's turn ('Turn Based Battles' and 'Phase Battles').", "")]
    [EditorSeparator]
    public bool checkTime = true;

    /// <summary>
    /// Passed inverted to GetAction for the Define origin, and also marks ConsumeDone on the built
    /// action, so it holds for every origin.
    /// </summary>
    [EditorHelp("No Use Costs", "The action will not consume use costs, e.g. consume items or use cost status changes.", "")]
    public bool noUseCosts = false;
    [EditorHelp("No Time Consume", "The action will not consume time, i.e.:"
    + "In 'Active Time Battles', the timebar will not be reduced by the actions costs.\n"
    + "In 'Turn Based Battles', the action cost will not reduce the actions per turn.\n"
    + "In 'Turn Based Battles' using 'Multi Turns', the 'Turn Value' will not be reset after the action.",
    "")]
    public bool noTimeConsume = false;
    /// <summary>
    /// When on, PerformCheckTargets runs first and then CanUse decides whether the action is
    /// dropped; it also makes ignoreCanUse have no effect.
    /// </summary>
    [EditorHelp("Can Use", "The user must be able to use the action in this moment.\nIf disabled, this will only be checked when the user actually tries to use the action.", "")]
    public bool checkCanUse = false;
    [EditorHelp("Ignore Can Use", "The action will ignore use requirements completey.", "")]
    [EditorIndent, EditorCondition("checkCanUse", false), EditorEndCondition]
    public bool ignoreCanUse = false;
    [EditorHelp("In Range", "Targets must be in range in this moment.", "")]
    public bool checkInRange = false;
    [EditorHelp("Only Can Target", "Only use target combatants that can be targeted by the action.", "")]
    public bool onlyCanTarget = false;
    [EditorHelp("Block Battle Camera", "Block battle camera changes for this action.\nThe battle camera settings can be found in 'Battle System > Battle Settings'.", "")]
    public bool blockBattleCamera = false;

    /// <summary>
    /// Each value picks one branch in Runtime.Continue. Only Try reads newTurn, only NextAction
    /// reads nextActionChange, and only SubAction reads the share and wait options.
    /// </summary>
    [EditorHelp("Add Action", "Select how the action will be added to the system:\n- Try: Tries using the action immediately.\n- Next Action: Adds the action as the next action of the combatant (will be used in the combatant's next turn/action selection).\n- Sub Action: Adds the action as a sub action to the current action this schematic is part of (must be started by a battle action).\n- Outside Battle Order: Adds the action outside the battle order and can be used at all times. The action will not consume APT/timebar or change the action state of the user.", "")]
    [EditorSeparator]
    public BattleActionAddType addType = BattleActionAddType.Try;
    [EditorHelp("Init New Turn", "Initializes a new turn for the user combatant.\nThis will e.g. increase the turn counter, update status effects and reuse blocks.", "")]
    [EditorCondition("addType", BattleActionAddType.Try), EditorEndCondition]
    public bool newTurn = false;
    [EditorHelp("Next Action Change", "Select how the battle action will be added to the combatant's next action list:"
    + "\n- Add: The action will be added at the end of the list (i.e. it will be used after the previously added actions where used)."
    + "\n- Set: The combatant will remove all current actions on the list before adding the action (i.e. it will be used next, previously added actions will be gone)."
    + "\n- First: The action will be added at the start of the list (i.e. it will be used next).", "")]
    [EditorCondition("addType", BattleActionAddType.NextAction), EditorEndCondition]
    public NextBattleActionChange nextActionChange = NextBattleActionChange.Add;
    [EditorHelp("Share Variables", "Started sub actions will share the local variables with this schematic's action.", "")]
    [EditorCondition("addType", BattleActionAddType.SubAction)]
    public bool subActionShareVariables = false;
    [EditorHelp("Share Selected Data", "Started sub actions will share the found objects with this schematic's action.", "")]
    public bool subActionShareSelectedData = false;
    [EditorHelp("Wait For Action", "Wait for the sub actions to finish before executing the next node.", "")]
    public bool subActionWait = false;
    [EditorHelp("Wait Between Actions", "Wait for a sub action to finish before starting the next sub action.", "")]
    [EditorEndCondition]
    public bool subActionWaitBetween = false;

    [EditorSeparator, EditorTitleLabel("User (Combatant)")]
    public SchematicObjectSelection userObject = new SchematicObjectSelection();
    /// <summary>
    /// Read once when the Runtime starts. The delay is only scheduled after an action was added and
    /// while more users remain.
    /// </summary>
    [EditorHelp("Time Between (s)", "The time in seconds between using two actions.\nOnly used if greater than 0 and more than one object will be used.", "")]
    public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

    /// <summary>
    /// Copied into the Runtime's tmpWait, which is forced on whenever sub actions are awaited.
    /// </summary>
    [EditorHelp("Wait Between", "Wait for all actions to start before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
    [EditorCondition(new string[] { "addType", "subActionWait" }, new object[] { BattleActionAddType.SubAction, true }), EditorElseCondition, EditorEndCondition]
    public bool waitBetween = true;

    [EditorHelp("Set Target", "Set the target(s) of the action (only for ability and item actions).\nIf disabled, the action will use auto targeting.", "")]
    [EditorSeparator, EditorTitleLabel("Target (Combatant)")]
    public bool setTarget = false;
    [EditorHelp("Force Targets", "The action will only have the defined targets available.\nIt can't fall back to other targets based on the combatant's AI settings if none of the targets is in range.", "")]
    [EditorCondition("setTarget", true)]
    public bool forceTargets = false;

    /// <summary>
    /// Each value selects one action-building branch in Runtime.Continue and one text in
    /// GetNodeDetails.
    /// </summary>
    public enum ActionOrigin
    {
      Define,
      BattleAI,
      SelectedData
    }

    public UseBattleActionNode()
      : base()
    {
    }

    /// <summary>
    /// The users are read once here. An empty list skips the Runtime and goes straight to 'Failed'
    /// when that slot is on, otherwise to 'Next'.
    /// </summary>
    public override void Execute(Schematic schematic)
    {
      var userList = userObject.GetCombatants(schematic);
      
      if (userList.Count > 0)
      {
        // Without waiting, the runtime moves the node on once the first user has been handled,
        // while it keeps adding actions.
        new Runtime(this, schematic, userList);
      }
      else
      {
        schematic.NodeFinished(this.useNextFail ? this.nextFail : this.next);
      }
    }

    /// <summary>
    /// Editor text of the form "user: source"; an origin outside the three known ones shows only
    /// the user selection.
    /// </summary>
    public override string GetNodeDetails()
    {
      if (this.origin == ActionOrigin.Define)
      {
        return this.userObject + ": " + this.actionSettings;
      }
      else if (ActionOrigin.BattleAI == this.origin)
      {
        return this.userObject + ": Battle AI";
      }
      else if (ActionOrigin.SelectedData == this.origin)
      {
        return this.userObject + ": " + this.selectedData;
      }

      return this.userObject.ToString();
    }

    public override string GetNextName(int index)
    {
      if (this.useNextFail && index == 1)
      {
        return "Failed";
      }

      return "Next";
    }

    /// <summary>
    /// Slot 0 is always 'Next', and slot 1 exists only while useNextFail is on. GetNextName,
    /// GetNext and SetNext use the same test, so index 1 means nextFail only then; for example,
    /// with useNextFail off, SetNext(1, 7) writes next.
    /// </summary>
    public override int GetNextCount()
    {
      return this.useNextFail ? 2 : 1;
    }

    public override int GetNext(int index)
    {
      if (this.useNextFail && index == 1)
      {
        return this.nextFail;
      }

      return this.next;
    }

    public override void SetNext(int index, int next)
    {
      if (this.useNextFail && index == 1)
      {
        this.nextFail = next;
      }
      else
      {
        this.next = next;
      }
    }

    /// <summary>
    /// State of a single node run, kept alive by the callbacks and scheduled continues that
    /// reference it. index is the next user to handle and only grows, and firedCounter decides
    /// between 'Next' and 'Failed'.
    /// </summary>
    public class Runtime : SchematicRuntimeNode<UseBattleActionNode>
    {
      private List<Combatant> userList = null;
      private int index = 0;
      /// <summary>
      /// Counts actions that passed the optional CanUse and range checks. Example: with useNextFail
      /// on and three users whose actions all fail, the counter stays 0 and nextFail is used.
      /// </summary>
      private int firedCounter = 0;
      /// <summary>
      /// Created only for the SubAction add type with either wait option. It stays null otherwise,
      /// which the end-of-run test relies on to finish without waiting.
      /// </summary>
      private List<BaseAction> firedSubActions = null;
      private bool tmpWait = false;
      private float timeBetween = 0;

      public Runtime(UseBattleActionNode settings, Schematic schematic, List<Combatant> userList)
        : base(settings, schematic)
      {
        this.userList = userList;

        // Stored as a plain float, so the delay stays fixed for the whole run.
        this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);

        // Decides whether the node finishes at the end of the run, or once the first user has
        // been handled. Waiting on sub actions forces waiting.
        this.tmpWait = this.settings.waitBetween;

        if (BattleActionAddType.SubAction == this.settings.addType)
        {
          if (this.settings.subActionWait || this.settings.subActionWaitBetween)
          {
            this.firedSubActions = new List<BaseAction>();

            this.tmpWait = true;
          }
        }

        // Runs synchronously. With no delay it recurses through every user before returning; with
        // a delay it returns after the first added action, and StartContinue resumes the walk
        // later.
        this.Continue();

        if (!this.tmpWait)
        {
          // Example: with waitBetween off, a 1 s delay and three users, only the first user has
          // been handled at this point. If that user's action passed, firedCounter is 1 and 'Next'
          // is chosen now, whatever the later users do.
          schematic.NodeFinished(!this.settings.useNextFail || this.firedCounter != 0 ? this.settings.next : this.settings.nextFail);
        }
      }

      /// <summary>
      /// Handles the user at index and then moves on. Every path that adds an action increments
      /// index itself, and a skipped user is stepped over at the end, so each call advances index
      /// by exactly one.
      /// </summary>
      public override void Continue()
      {
        bool added = false;

        // A null user entry is skipped without building an action. userList becomes null only once
        // the run has finished.
        if (this.userList != null && this.userList[this.index] != null)
        {
          BaseAction action = null;

          if (this.settings.origin == ActionOrigin.Define)
          {
            action = this.settings.actionSettings.GetAction(this.userList[this.index], this.settings.checkTime, !this.settings.noUseCosts, this.settings.checkCanUse, this.settings.blockBattleCamera);
          }
          else if (ActionOrigin.BattleAI == this.settings.origin)
          {
            // New lists for each user, filled by Combatants.Get relative to that user and then
            // given to that user's AI.
            var cList = new List<Combatant>();
            var pList = new List<Combatant>();
            ORK.Game.Combatants.Get(ref cList, ref pList, this.userList[this.index], true, Battle.BattleRange, Consider.Ignore, Consider.Ignore, null);
            // onlyAIOutcome chooses GetBattleAIOutcome over GetAction. Both receive the node's
            // checkTime and checkCanUse.
            action = this.settings.onlyAIOutcome ? this.userList[this.index].AI.GetBattleAIOutcome(cList, pList, this.settings.checkTime, this.settings.checkCanUse) : this.userList[this.index].AI.GetAction(cList, pList, this.settings.checkTime, this.settings.checkCanUse);
          }
          else if (ActionOrigin.SelectedData == this.settings.origin)
          {
            // Read again for every user, so each user converts the same shortcut list.
            var shortcuts = this.settings.selectedData.GetSelectedData<IShortcut>(schematic, ORKSelectedDataHelper.GetShortcuts);

            // The first shortcut that converts to a non-null action wins. If none does, action
            // stays null and this user is skipped.
            for (int i = 0; i < shortcuts.Count; ++i)
            {
              action = ActionSelection.ToAction(this.userList[this.index], shortcuts[i]);
              if (action != null)
              {
                break;
              }
            }
          }

          if (action != null)
          {
            // These flags are set on the built action before any check, so they apply the same way
            // for every origin.
            if (this.settings.noUseCosts)
            {
              action.ConsumeDone = true;
            }
            if (this.settings.noTimeConsume)
            {
              action.ConsumeTime = false;
            }

            // Other action types keep their own targeting even when setTarget is on.
            if (this.settings.setTarget && (action is AbilityAction || action is ItemAction || action is ChangeMemberAction))
            {
              action.SetTargets(this.settings.targetObject.GetCombatants(schematic));
              action.forceFoundTargets = this.settings.forceTargets;
            }

            // Target filtering and, with checkCanUse, PerformCheckTargets both run before the
            // CanUse and InRange test below.
            if (this.settings.onlyCanTarget)
            {
              action.CheckCanTarget();
            }

            if (this.settings.checkCanUse)
            {
              action.PerformCheckTargets();
            }

            // Both checks are optional. An action that fails either one is dropped: the user is
            // skipped and firedCounter stays unchanged.
            if ((!this.settings.checkCanUse || action.CanUse())
            && (!this.settings.checkInRange || action.InRange()))
            {
              // ignoreCanUse takes effect only when the CanUse test above was skipped, the same
              // rule the editor condition applies when it hides the option.
              if (!this.settings.checkCanUse && this.settings.ignoreCanUse)
              {
                action.IgnoreCanUse = true;
              }

              // Counted before the add type is handled, so the count reflects actions that passed
              // the checks, including a sub action that then finds no parent below.
              ++this.firedCounter;

              if (settings.addType == BattleActionAddType.Try)
              {
                // Post-increment: the current user receives the action, then index moves to the
                // next user.
                this.userList[this.index++].Actions.AddAccess(action, settings.newTurn);
                added = true;
              }
              else if (BattleActionAddType.NextAction == settings.addType)
              {
                // nextActionChange decides whether the action goes at the end of the list,
                // replaces the whole list, or goes first.
                userList[index++].Actions.AddNextAction(action, settings.nextActionChange);
                added = true;
              }
              else if (BattleActionAddType.SubAction == settings.addType)
              {
                if (action != null)
                {
                  // Sub actions are attached to the battle action this schematic runs for. Without
                  // one, added stays false and index advances at the end of Continue.
                  BaseAction parent = schematic.GetBattleAction();

                  if (parent != null)
                  {
                    this.index++;

                    // SubActionFinished reacts only to actions listed in firedSubActions, so the
                    // callback and the list entry are set before the action is handed to the
                    // parent.
                    if (this.settings.subActionWait || this.settings.subActionWaitBetween)
                    {
                      action.subActionFinishedCallback = SubActionFinished;
                      this.firedSubActions.Add(action);
                    }

                    parent.AddSubAction(action, settings.subActionShareVariables, settings.subActionShareSelectedData);
                    added = true;
                  }
                }
              }
              else if (BattleActionAddType.OutsideBattleOrder == settings.addType)
              {
                ++this.index;
                // Flagged as outside the battle order and handed to the battle's action handling
                // rather than to the user's action list.
                action.outsideBattleOrder = true;
                ORK.Battle.Actions.AddAccess(action);
                added = true;
              }
            }
          }
        }

        // No action was added for this user, so index advances here instead.
        if (!added)
        {
          ++this.index;
        }

        if (this.userList != null && this.index < this.userList.Count)
        {
          // Moves on unless a sub action was just added with subActionWaitBetween; in that case
          // SubActionFinished resumes the walk. Example: with a 0.5 s delay, an added action
          // schedules the next user after 0.5 s, while a skipped user is followed immediately.
          if (!(BattleActionAddType.SubAction == this.settings.addType && this.settings.subActionWaitBetween) || !added)
          {
            if (added && this.timeBetween > 0)
            {
              schematic.StartContinue(this.timeBetween, this);
            }
            else
            {
              this.Continue();
            }
          }
        }
        else
        {
          // All users are handled. The node keeps waiting only when subActionWait is on and sub
          // actions are still listed; with only subActionWaitBetween set, it finishes as soon as
          // the last sub action has been added.
          if (!(BattleActionAddType.SubAction == settings.addType && settings.subActionWait && firedSubActions != null)
          || firedSubActions.Count == 0)
          {
            // Clearing userList also stops a later SubActionFinished call from resuming the walk,
            // because that path requires a non-null list.
            this.userList = null;
            this.index = 0;

            // Only a waiting node finishes here. A non-waiting node already called NodeFinished in
            // the constructor, and calling it again would advance the schematic twice.
            if (this.tmpWait)
            {
              schematic.NodeFinished(!this.settings.useNextFail || this.firedCounter != 0 ? this.settings.next : this.settings.nextFail);
            }
          }
        }
      }

      /// <summary>
      /// Callback from a finished sub action; actions this run did not list are ignored. With
      /// subActionWait, the last outstanding action finishes the node once every user is handled.
      /// With subActionWaitBetween and users left, it resumes the walk, after timeBetween if one is
      /// set.
      /// </summary>
      private void SubActionFinished(BaseAction action)
      {
        if (this.schematic != null && this.firedSubActions != null && this.firedSubActions.Contains(action))
        {
          this.firedSubActions.Remove(action);

          // Example: three users and subActionWait on. All three sub actions are added at once and
          // index reaches 3; the callbacks shrink the list from 3 to 0, and the last callback
          // finishes the node.
          if (this.settings.subActionWait && firedSubActions.Count == 0 && !(this.index < this.userList.Count))
          {
            this.userList = null;
            this.index = 0;

            this.schematic.NodeFinished(!this.settings.useNextFail || this.firedCounter != 0 ? this.settings.next : this.settings.nextFail);
          }
          else if (this.settings.subActionWaitBetween && this.userList != null && this.index < this.userList.Count)
          {
            if (timeBetween > 0)
            {
              schematic.StartContinue(timeBetween, this);
            }
            else
            {
              this.Continue();
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Clears the schematics of the chosen actions, then always continues with 'Next', even when no
  /// action was found.
  /// </summary>
  [EditorHelp("End Battle Action", "The battle action will end after this schematic.\nAll schematics of the action that would run after this schematic will be removed.\nThe schematic must be started by a battle action, or actions stored in selected data can be used.", "")]
  [NodeInfo("Battle/Action")]
  public class EndBattleActionNode : BaseSchematicNode
  {
    [EditorCondition("useSelectedData", true), EditorAutoInit]
    public SelectedData<SchematicObjectSelection> selectedData;

    [EditorHelp("Use Selected Data", "Use battle actions stored in selected data.\nIf disabled, uses the action this schematic animates.", "")]
    public bool useSelectedData = false;

    public EndBattleActionNode()
      : base()
    {
      // executeOnStop is set at construction, as in SetBattleActionFinishedNode; the check nodes
      // below do not set it.
      this.executeOnStop = true;
    }

    public override void Execute(Schematic schematic)
    {
      if (this.useSelectedData)
      {
        // Every non-null action in the selected data is cleared, not only the first.
        var actions = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);

        for (int i = 0; i < actions.Count; ++i)
        {
          if (actions[i] != null)
          {
            actions[i].ClearSchematics();
          }
        }
      }
      else
      {
        BaseAction action = schematic.GetBattleAction();

        if (action != null)
        {
          action.ClearSchematics();
        }
      }

      schematic.NodeFinished(this.next);
    }

    public override string GetNodeDetails()
    {
      return this.useSelectedData ? this.selectedData.ToString() : "Schematic's action";
    }
  }

  /// <summary>
  /// Marks the chosen actions as finished, then continues with 'Next' whether or not an action was
  /// found.
  /// </summary>
  [EditorHelp("Set Battle Action Finished", "The battle action will be set to be finished immediately, while the action's schematics continue (including schematics that would run after the current schematic).\nThis'll cause the action's end to be used (e.g. unblocking controls, ending turn, etc.) and releases the user from being in action (e.g. allowing a new action to be used).\nThe schematic must be started by a battle action, or actions stored in selected data can be used.", "")]
  [NodeInfo("Battle/Action")]
  public class SetBattleActionFinishedNode : BaseSchematicNode
  {
    [EditorCondition("useSelectedData", true), EditorAutoInit]
    public SelectedData<SchematicObjectSelection> selectedData;

    [EditorHelp("Use Selected Data", "Use battle actions stored in selected data.\nIf disabled, uses the action this schematic animates.", "")]
    public bool useSelectedData = false;

    public SetBattleActionFinishedNode()
      : base()
    {
      // Set at construction, the same way as in EndBattleActionNode.
      this.executeOnStop = true;
    }

    public override void Execute(Schematic schematic)
    {
      if (this.useSelectedData)
      {
        var actions = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);
        for (int i = 0; i < actions.Count; ++i)
        {
          if (actions[i] != null)
          {
            actions[i].SetActionFinished();
          }
        }
      }
      else
      {
        var action = schematic.GetBattleAction();
        if (action != null)
        {
          action.SetActionFinished();
        }
      }

      schematic.NodeFinished(this.next);
    }

    public override string GetNodeDetails()
    {
      return this.useSelectedData ? this.selectedData.ToString() : "Schematic's action";
    }
  }

  /// <summary>
  /// 'Success' if any listed action is finished. An empty list, or a schematic with no battle
  /// action, leads to 'Failed'.
  /// </summary>
  [EditorHelp("Is Battle Action Finished", "Checks if a battle action has already finished (either by finishing it's last schematic or via the 'Set Battle Action Finished' node).\nThe schematic must be started by a battle action, or actions stored in selected data can be used.\nIf the action is finished, 'Success' will be executed, otherwise 'Failed'.", "")]
  [NodeInfo("Battle/Action", "Check/Battle")]
  public class IsBattleActionFinishedNode : BaseSchematicCheckNode
  {
    [EditorCondition("useSelectedData", true), EditorAutoInit]
    public SelectedData<SchematicObjectSelection> selectedData;

    [EditorHelp("Use Selected Data", "Use battle actions stored in selected data.\nIf disabled, uses the action this schematic animates.", "")]
    public bool useSelectedData = false;

    public IsBattleActionFinishedNode()
      : base()
    {
    }

    public override void Execute(Schematic schematic)
    {
      var check = false;

      if (this.useSelectedData)
      {
        var actions = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);

        for (int i = 0; i < actions.Count; ++i)
        {
          // A single finished action is enough, so the loop stops at the first one.
          if (actions[i] != null && actions[i].IsActionFinished)
          {
            check = true;
            break;
          }
        }
      }
      else
      {
        BaseAction action = schematic.GetBattleAction();

        if (action != null)
        {
          check = action.IsActionFinished;
        }
      }

      if (check)
      {
        schematic.NodeFinished(this.next);
      }
      else
      {
        schematic.NodeFinished(this.nextFail);
      }
    }

    public override string GetNodeDetails()
    {
      return this.useSelectedData ? this.selectedData.ToString() : "Schematic's action";
    }
  }

  /// <summary>
  /// 'Success' when any listed combatant's current action is one of the chosen actions, otherwise
  /// 'Failed'.
  /// </summary>
  [EditorHelp("Is Current Battle Action", "Checks if a battle action is a combatant's current action.\nThe schematic must be started by a battle action, or actions stored in selected data can be used.\nIf the action is the current action, 'Success' will be executed, otherwise 'Failed'.", "")]
  [NodeInfo("Battle/Action", "Check/Battle")]
  public class IsCurrentBattleActionNode : BaseSchematicCheckNode
  {
    [EditorCondition("useSelectedData", true), EditorAutoInit]
    public SelectedData<SchematicObjectSelection> selectedData;

    [EditorTitleLabel("Combatant")]
    public SchematicObjectSelection usedObject = new SchematicObjectSelection();
    [EditorHelp("Use Selected Data", "Use battle actions stored in selected data.\nIf disabled, uses the action this schematic animates.", "")]
    [EditorSeparator]
    public bool useSelectedData = false;

    public IsCurrentBattleActionNode()
      : base()
    {
    }

    public override void Execute(Schematic schematic)
    {
      var userList = this.usedObject.GetCombatants(schematic);

      var check = false;

      if (this.useSelectedData)
      {
        var actions = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);

        for (int i = 0; i < userList.Count; ++i)
        {
          if (userList[i] != null)
          {
            for (int j = 0; j < actions.Count; ++j)
            {
              // The break only leaves the inner loop and the outer loop keeps going, but check is
              // never reset, so the result does not change.
              if (actions[j] != null && userList[i].Actions.Current == actions[j])
              {
                check = true;
                break;
              }
            }
          }
        }
      }
      else
      {
        // With no battle action on the schematic, check stays false and 'Failed' follows.
        BaseAction action = schematic.GetBattleAction();
        if (action != null)
        {
          for (int i = 0; i < userList.Count; ++i)
          {
            if (userList[i] != null && userList[i].Actions.Current == action)
            {
              check = true;
              break;
            }
          }
        }
      }

      if (check)
      {
        schematic.NodeFinished(this.next);
      }
      else
      {
        schematic.NodeFinished(this.nextFail);
      }
    }

    public override string GetNodeDetails()
    {
      return this.usedObject + ": " + (this.useSelectedData ? this.selectedData.ToString() : "Schematic's action");
    }
  }

  /// <summary>
  /// Cancels death only through death actions; every other action type is left alone, and 'Next'
  /// always follows.
  /// </summary>
  [EditorHelp("Cancel Death", "Cancels the death of the combatant.\nOnly used during death actions.\nPlease note that this doesn't change any 'Consumable' type status values.\nThe schematic must be started by a death battle action, or death actions stored in selected data can be used.", "")]
  [NodeInfo("Battle/Action")]
  public class CancelDeathNode : BaseSchematicNode
  {
    [EditorCondition("useSelectedData", true), EditorAutoInit]
    public SelectedData<SchematicObjectSelection> selectedData;

    [EditorHelp("Use Selected Data", "Use battle actions stored in selected data.\nIf disabled, uses the action this schematic animates.", "")]
    public bool useSelectedData = false;

    public CancelDeathNode()
      : base()
    {
    }

    public override void Execute(Schematic schematic)
    {
      if (this.useSelectedData)
      {
        var actions = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);

        // Each death action in the list is handled, and each one revives its own user and calls
        // CancelBattleEnd. Null entries and other action types fail the type test and are skipped.
        for (int i = 0; i < actions.Count; ++i)
        {
          if (actions[i] is DeathAction)
          {
            ((DeathAction)actions[i]).cancelDeath = true;
            actions[i].User.Status.DeathState = CombatantDeathState.Alive;
            ORK.Battle.CancelBattleEnd();
          }
        }
      }
      else
      {
        BaseAction action = schematic.GetBattleAction();
        // The schematic's own action must be a death action; otherwise nothing changes.
        if (action is DeathAction)
        {
          ((DeathAction)action).cancelDeath = true;
          action.User.Status.DeathState = CombatantDeathState.Alive;
          ORK.Battle.CancelBattleEnd();
        }
      }

      schematic.NodeFinished(this.next);
    }

    public override string GetNodeDetails()
    {
      return this.useSelectedData ? this.selectedData.ToString() : "Schematic's action";
    }
  }

  /// <summary>
  /// Ends a combatant's turn either later, through an action's endTurnFlag, or at once through
  /// EndTurnCommand.
  /// </summary>
  [EditorHelp("End Turn", "Ends the turn of a combatant.\nIf the schematic is animating a battle action and the combatant is the action's user, the combatant's turn will end after the action.", "")]
  [NodeInfo("Battle/Action")]
  public class EndTurnNode : BaseSchematicNode
  {
    [EditorCondition("useSelectedData", true), EditorAutoInit]
    public SelectedData<SchematicObjectSelection> selectedData;

    [EditorTitleLabel("Combatant")]
    public SchematicObjectSelection usedObject = new SchematicObjectSelection();
    [EditorHelp("Use Selected Data", "Use battle actions stored in selected data.\nIf disabled, uses the action this schematic animates.", "")]
    [EditorSeparator]
    public bool useSelectedData = false;

    public EndTurnNode()
      : base()
    {
    }

    public override void Execute(Schematic schematic)
    {
      if (this.useSelectedData)
      {
        var actions = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);

        var userList = this.usedObject.GetCombatants(schematic);
        // Walks the users from last to first. For each user, every selected action whose user is
        // that combatant gets endTurnFlag; a user with no matching action ends its turn
        // immediately.
        for (int index = userList.Count; index-- > 0;)
        {
          if (userList[index] != null)
          {
            var found = false;

            for (int j = 0; j < actions.Count; ++j)
            {
              if (actions[j] != null && actions[j].User == userList[index])
              {
                found = true;
                actions[j].endTurnFlag = true;
              }
            }

            if (!found)
            {
              userList[index].Battle.EndTurnCommand(true);
            }
          }
        }
      }
      else
      {
        // With no battle action on the schematic, every listed user ends its turn immediately.
        BaseAction action = schematic.GetBattleAction();

        var userList = this.usedObject.GetCombatants(schematic);
        for (int index = userList.Count; index-- > 0;)
        {
          if (userList[index] != null)
          {
            // Only the action's own user is deferred to the end of the action; other listed
            // combatants end their turns now.
            if (action != null && action.User == userList[index])
            {
              action.endTurnFlag = true;
            }
            else
            {
              userList[index].Battle.EndTurnCommand(true);
            }
          }
        }
      }

      schematic.NodeFinished(this.next);
    }

    public override string GetNodeDetails()
    {
      return this.usedObject + ": " + (this.useSelectedData ? this.selectedData.ToString() : "Schematic's action");
    }
  }
}

/*
 * Holds the editor-configured death settings of a combatant, such as revive, leaving the group,
 * keeping the prefab, removal from battle and a sympathy change, and applies the log and variable
 * parts of them in UseDeathChanges. That method first optionally learns either a whole log or a
 * single log text. If any variable changes are defined, it then chooses the variable handler and
 * selected data they apply to. These are the global ones by default, the combatant's own, or those
 * of an object variables component found on the spawner. UseDeathChanges reads only the log and
 * variable fields.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
  {
  using UnityObject = UnityEngine.Object;
  /// <summary>
  /// The combatant death settings.
  /// </summary>
  public class CombatantDeathSettings : BaseData
    {
    /// <summary>
    /// The combatant can't be revived.
    /// </summary>
    [EditorHelp("No Revive", "The combatant can't be revived when he is dead.")]
    public bool noRevive = false;

    /// <summary>
    /// Leave the group on death.
    /// </summary>
    [EditorHelp("Leave on Death", "The combatant leaves the group he belongs to if he dies.")]
    public bool leaveOnDeath = false;

    /// <summary>
    /// Keep the prefab on death.
    /// </summary>
    [EditorHelp("Keep Prefab", "The combatant's prefab won't be destroyed when the combatant dies.\nMembers of the player group will never be destroyed on death.")]
    public bool deathKeepPrefab = false;

    /// <summary>
    /// Remove the combatant from battle.
    /// </summary>
    [EditorHelp("Remove From Battle", "Remove the combatant from battle.\nDisable this setting to allow enemy combatants to be revived.\nMembers of the player group will never be removed from battle on death.")]
    [EditorIndent]
    [EditorCondition("deathKeepPrefab", true)]
    [EditorEndCondition]
    [EditorDefaultValue(true)]
    public bool removeFromBattle = true;

    /// <summary>
    /// The sympathy change.
    /// </summary>
    [EditorHelp("Sympathy Change", "Additional to the faction's kill member sympathy change, this value will be added to the change.\nThe sympathy for all factions participating in the attack on the combatant will be changed.\nUse negative values to decrease sympathy, positive values to increase.")]
    public float sympathyChange = 0.0f;

    /// <summary>
    /// Learn a log text.
    /// </summary>
    [EditorHelp("Learn Log Text", "The player learns a new log text or complete log.")]
    [EditorFoldout("Log Text", "Optionally learn a new log text or complete a log when this combatant dies.")]
    public bool learnLog = false;

    /// <summary>
    /// Learn the complete log.
    /// </summary>
    [EditorHelp("Complete Log", "Learn all log texts of a log.\nIf disabled, only a selected log text will be learned.")]
    [EditorCondition("learnLog", true)]
    public bool completeLog = false;

    /// <summary>
    /// The log text.
    /// </summary>
    [EditorHelp("Log Text", "Select the log text the player will learn.")]
    [EditorCondition("completeLog", false)]
    [EditorAutoInit]
    public AssetSelection<LogTextAsset> logText;

    /// <summary>
    /// The log.
    /// </summary>
    [EditorHelp("Log", "Select the log the player will learn completely.")]
    [EditorElseCondition]
    [EditorEndCondition]
    [EditorAutoInit]
    public AssetSelection<LogAsset> log;

    /// <summary>
    /// Show the notification.
    /// </summary>
    [EditorHelp("Show Notification", "Show the log's learning/update notification.")]
    public bool logShowNotification = true;

    /// <summary>
    /// Show the console text.
    /// </summary>
    [EditorHelp("Show Console", "Show the log's learning/update text in the console.")]
    [EditorEndFoldout]
    [EditorEndCondition]
    public bool logShowConsole = true;

    /// <summary>
    /// The origin of the variables.
    /// </summary>
    [EditorHelp("Local Origin", "Select the origin of the local variables/selected Data:\n- Global: Global variables/selected data will be used.\n- Combatant: Object variables/selected data on the combatant's game object will be used.\n- Spawner: Object variables/selected data on the combatant's spawner game object will be used.")]
    [EditorFoldout("Variable Changes", "Change variables when the combatant dies.")]
    public LootVariableOrigin variableOrigin = LootVariableOrigin.Combatant;

    /// <summary>
    /// The variable changes.
    /// </summary>
    [EditorEndFoldout]
    public VariableSetter<GameObjectSelection> variables = new VariableSetter<GameObjectSelection>();

    /// <summary>
    /// Handles changes caused by the combatanst's death.
    /// </summary>
    /// <param name="combatant">The combatant who died.</param>
    public void UseDeathChanges(Combatant combatant)
      {
      // Log learning is skipped entirely unless learnLog is set; completeLog then decides between
      // learning every text of the log or just the selected text.
      if (this.learnLog == true)
        {
        if (this.completeLog == true)
          {
          // A null stored asset means no log is selected or it can't be loaded; in that case
          // nothing is learned and the method continues with the variable changes.
          if (this.log.StoredAsset != null)
            {
            ORK.Game.Logs.Learn(this.log.StoredAsset.Settings,
                this.logShowNotification, this.logShowConsole);
            }
          }
        else if (this.logText.StoredAsset != null)
          {
          // Reached only when completeLog is false; the notification and console flags are passed
          // the same way as for a complete log.
          ORK.Game.Logs.LearnText(this.logText.StoredAsset.Settings,
              this.logShowNotification, this.logShowConsole);
          }
        }
      // variables
      if (this.variables.HasChanges == true)
        {
        // Start from the global handlers; they stay in use for the Global origin and whenever the
        // Spawner origin finds no spawner or component.
        VariableHandler variables = Maki.Game.Variables;
        SelectedDataHandler selectedData = Maki.Game.SelectedData;

        if (LootVariableOrigin.Combatant == this.variableOrigin)
          {
          // Both handlers are swapped together so variables and selected data always come from the
          // same source.
          variables = combatant.Variables;
          selectedData = combatant.SelectedData;
          }
        else if (LootVariableOrigin.Spawner == this.variableOrigin)
          {
          // Both the spawn origin and its spawner must exist; combatants without a spawner keep
          // the global handlers instead of failing.
          if (combatant.Group.SpawnOrigin != null &&
              combatant.Group.SpawnOrigin.Spawner != null)
            {
            // GetComponentInChildren looks on the spawner's own game object first, then its
            // children, and returns the first match.
            Makinom.Components.ObjectVariablesComponent component =
                combatant.Group.SpawnOrigin.Spawner.gameObject.GetComponentInChildren<
                    Makinom.Components.ObjectVariablesComponent>();

            // Without a component the global handlers stay selected, so the changes still apply,
            // but to global variables.
            if (component != null)
              {
              variables = component.Handler;
              selectedData = component.SelectedData;
              }
            }
          }

        // The DataCall bundles the combatant with the chosen handlers, so the setter writes there;
        // for example, with the Spawner origin and a component found, the changes land on the
        // spawner's object variables.
        this.variables.SetVariables(
            new DataCall(combatant, variables, selectedData));
        }
      }
    }
  }

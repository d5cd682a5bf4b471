using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Node used to change the status of a quest.
    /// </summary>
    [EditorHelp("Change Quest Status", "Changes the status of a quest in the player's quest list.\n" +
        "The quest has to be in the player's quest list.", "")]
    [NodeInfo("Game/Quest")]
    public class ChangeQuestStatusNode : BaseSchematicNode
    {
        /// <summary>
        /// The selected data.
        /// </summary>
        [EditorCondition("useSelectedData", true), EditorAutoInit]
        public SelectedData<SchematicObjectSelection> selectedData;

        /// <summary>
        /// Determines if the quests are taken from selected data.
        /// </summary>
        [EditorHelp("Use Selected Data", "Use quests stored in selected data.\n" +
            "Only uses quests that are already in the player's quest list.", "")]
        public bool useSelectedData = false;

        /// <summary>
        /// The quest.
        /// </summary>
        [EditorHelp("Quest", "Select the quest which's status will be changed.",
            ""), EditorElseCondition, EditorEndCondition]
        public AssetSelection<QuestAsset> quest = new AssetSelection<QuestAsset>();

        /// <summary>
        /// The quest status type.
        /// </summary>
        [EditorHelp("Status", "Select the status the quest will be changed to:\n" +
            "- Inactive: The quest will be set inactive (only possible if the quest is active).\n" +
            "- Active: The quest will be set active (only possible if the quest is inactive).\n" +
            "- Finished: The quest will be finished (only possible if the quest is active/inactive).\n" +
            "- Failed: The quest will fail (only possible if the quest is active/inactive).",
            "")]
        public QuestStatusType status = QuestStatusType.Finished;

        /// <summary>
        /// Determines if a notification is created.
        /// </summary>
        [EditorHelp("Show Notification", "Show the quest's status change notification.", "")]
        public bool showNotification = true;

        /// <summary>
        /// Determines if the console is shown.
        /// </summary>
        [EditorHelp("Show Console", "Show the quest's status change in the console.", "")]
        public bool showConsole = true;

        /// <summary>
        /// Determines whether the rewards are given.
        /// </summary>
        [EditorHelp("Get Rewards", "The quest's rewards will be collected.",
            ""), EditorSeparator, EditorCondition("status", QuestStatusType.Finished)]
        public bool getRewards = true;

        /// <summary>
        /// Determines if all tasks will be finished.
        /// </summary>
        [EditorHelp("Finish All Tasks", "All active quest tasks will be finished.", "")]
        public bool finishAllTasks = false;

        /// <summary>
        /// Determines whether the rewards are given for task that are finished.
        /// </summary>
        [EditorHelp("Get Task Rewards", "The finished task's rewards will be collected",
            ""), EditorCondition("finishAllTasks", true), EditorEndCondition(2)]
        public bool getTaskRewards = true;

        /// <summary>
        /// Executes the schematic node.
        /// </summary>
        /// <param name="schematic">Schematic.</param>
        public override void Execute(Schematic schematic)
        {
            if (this.useSelectedData)
            {
                // Only objects that are already Quest instances are used, so settings stored in
                // selected data are ignored.
                var quests = this.selectedData.GetSelectedData<Quest>(
                    schematic, SelectedDataHelper.Get<Quest>);
                for (int i = 0; i < quests.Count; i++)
                {
                    if (quests[i] != null)
                    {
                        this.Change(quests[i]);
                    }
                }
            }
            else if (this.quest.StoredAsset != null)
            {
                // GetQuest is looked up in the player's quest list; a quest that is not in the
                // list leaves Change with nothing to do.
                this.Change(ORK.Game.Quests.GetQuest(this.quest.StoredAsset.Settings));
            }
            // The node always continues with 'next', whether or not a status actually changed.
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Changes the quest.
        /// </summary>
        /// <param name="quest">Quest.</param>
        protected void Change(Quest quest)
        {
            // A null quest, such as one not found in the quest list, is skipped without an error.
            if (quest != null)
            {
                if (this.status == QuestStatusType.Inactive)
                {
                    // The active group's leader is passed to every status change.
                    quest.SetInactive(ORK.Game.ActiveGroup.Leader,
                        this.showNotification, this.showConsole);
                }
                else if (QuestStatusType.Active == this.status)
                {
                    quest.SetActive(ORK.Game.ActiveGroup.Leader,
                        this.showNotification, this.showConsole);
                }
                else if (QuestStatusType.Finished == this.status)
                {
                    // getRewards, finishAllTasks and getTaskRewards are only passed when
                    // finishing; the other status changes ignore these settings.
                    quest.SetFinished(ORK.Game.ActiveGroup.Leader,
                        this.showNotification, this.showConsole,
                        this.getRewards, this.finishAllTasks, this.getTaskRewards);
                }
                else if (QuestStatusType.Failed == this.status)
                {
                    quest.SetFailed(ORK.Game.ActiveGroup.Leader,
                        this.showNotification, this.showConsole);
                }
            }
        }

        /// <summary>
        /// Gets the node details.
        /// </summary>
        /// <returns>The details.</returns>
        public override string GetNodeDetails()
        {
            return
                (this.useSelectedData ? this.selectedData.ToString() : this.quest.ToString())
                + ": " + this.status.ToString();
        }
    }
}

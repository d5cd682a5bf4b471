/*
 * Removes quests from the player's quest list through ORK.Game.Quests, with type choosing the
 * source: one quest asset, a quest type with or without its sub-types, all quests, or the quests
 * found in selected data. Each branch passes showConsole on to its remove call. Missing selections
 * are not treated as errors: with no quest or quest type selected, nothing is removed. The node
 * always continues with next because it has no failure output, and GetNodeDetails mirrors the same
 * four-way choice for the editor label.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Node used to remove quests from the player's quest list.
    /// </summary>
    [EditorHelp("Remove Quest", "Removes a quest, all quests of a quest type " +
        "or all quests from the player's quest list.", "")]
    [NodeInfo("Game/Quest")]
    public class RemoveQuestNode : BaseSchematicNode
    {
        /// <summary>
        /// The type of the removement.
        /// </summary>
        [EditorHelp("Remove", "Select what will be removed:\n" +
            "- Quest: A single defined quest.\n" +
            "- Quest Type: All quests of a defined quest type.\n" +
            "- All: All quests.\n" +
            "- Selected Data: Quests stored in selected data.", "")]
        public QuestRemoveType type = QuestRemoveType.Quest;

        /// <summary>
        /// The quest.
        /// </summary>
        [EditorHelp("Quest", "Select the quest that will be removed.",
            ""), EditorCondition("type", QuestRemoveType.Quest),
            EditorEndCondition]
        public AssetSelection<QuestAsset> quest = new AssetSelection<QuestAsset>();

        /// <summary>
        /// The type of the quest.
        /// </summary>
        [EditorHelp("Quest Type", "Select the quest type that will be removed.",
            ""), EditorCondition("type", QuestRemoveType.QuestType), EditorAutoInit]
        public AssetSelection<QuestTypeAsset> questType;

        /// <summary>
        /// Determines whether the sub types of a quest type be removed.
        /// </summary>
        [EditorHelp("Remove Sub-Types", "The sub-types of the defined quest type will also be removed.",
            ""), EditorEndCondition]
        public bool removeSubTypes = true;

        /// <summary>
        /// The selected data.
        /// </summary>
        [EditorCondition("type", QuestRemoveType.SelectedData),
            EditorEndCondition, EditorAutoInit]
        public SelectedData<SchematicObjectSelection> selectedData;

        /// <summary>
        /// Determines if the console is shown.
        /// </summary>
        [EditorHelp("Show Console", "Show the quest's remove text in the console.", "")]
        public bool showConsole = true;

        /// <summary>
        /// Executes the schematic node.
        /// </summary>
        /// <param name="schematic">Schematic.</param>
        public override void Execute(Schematic schematic)
        {
            if (this.type == QuestRemoveType.Quest)
            {
                // With no quest asset selected, this branch does nothing.
                if (this.quest.StoredAsset != null)
                {
                    ORK.Game.Quests.RemoveQuest(
                        this.quest.StoredAsset.Settings, this.showConsole);
                }
            }
            else if (QuestRemoveType.QuestType == this.type)
            {
                // The asset selection is assigned to a QuestTypeAsset here, so asset is null when no
                // quest type is selected.
                QuestTypeAsset asset = this.questType;
                // removeSubTypes is passed ahead of the type's settings, so the sub-types go too
                // when that flag is set; without an asset, nothing is removed.
                if (asset != null)
                {
                    ORK.Game.Quests.RemoveQuestType(
                        this.removeSubTypes, asset.Settings, this.showConsole);
                }
            }
            else if (QuestRemoveType.All == this.type)
            {
                // No quest or quest type selection is read in this branch; only the console flag
                // is passed.
                ORK.Game.Quests.RemoveAllQuests(this.showConsole);
            }
            else if (QuestRemoveType.SelectedData == this.type)
            {
                // Objects from all handlers are gathered into this list through the ref parameter,
                // in handler order, before any removal happens.
                List<object> dataObjects = new List<object>();
                List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);
                for (int i = 0; i < handlers.Count; i++)
                {
                    if (handlers[i] != null)
                    {
                        // Null handlers are skipped, and the key is resolved from the schematic
                        // for each handler.
                        handlers[i].Get(this.selectedData.key.GetValue(schematic), ref dataObjects);
                    }
                }
                // The handler list is passed to Maki.Pooling.SelectedDataHandlerLists once
                // collection is done and is not read again; the removal loop works only on
                // dataObjects.
                Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
                for (int i = 0; i < dataObjects.Count; i++)
                {
                    // QuestSetting objects are removed directly and Quest objects through their
                    // Setting, so both forms reach the same RemoveQuest call; any other object
                    // type is ignored.
                    if (dataObjects[i] is QuestSetting)
                    {
                        ORK.Game.Quests.RemoveQuest(
                            dataObjects[i] as QuestSetting, this.showConsole);
                    }
                    else if (dataObjects[i] is Quest)
                    {
                        ORK.Game.Quests.RemoveQuest(
                            (dataObjects[i] as Quest).Setting, this.showConsole);
                    }
                }
            }
            // Reached by every branch, including a type value that matches none of them.
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node details.
        /// </summary>
        /// <returns>The details.</returns>
        public override string GetNodeDetails()
        {
            // Returns the label for the current type, and an unmatched type gives an empty string.
            if (this.type == QuestRemoveType.Quest)
            {
                return this.quest.ToString();
            }
            else if (QuestRemoveType.QuestType == type)
            {
                return this.questType.ToString();
            }
            else if (QuestRemoveType.All == type)
            {
                return "All";
            }
            else if (QuestRemoveType.SelectedData == type)
            {
                return this.selectedData.ToString();
            }
            return "";
        }
    }
}

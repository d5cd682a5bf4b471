/*
 * Adds one or more quests to the player's quest list through ORK.Game.Quests.AddQuest and branches
 * on the outcome. With useSelectedData on, quests come from the selected data handlers under the
 * resolved key, and both QuestSetting and Quest objects are accepted; otherwise the settings of
 * the single quest asset are used. The flags ignoreRequirements, showNotification and showConsole
 * are passed unchanged to each add call. The node finishes on next when at least one add call
 * returns true, and on nextFail in every other case.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Node used to add quests to a player's quest list.
    /// </summary>
    [EditorHelp("Add Quest", "A new quest will be added to the player's quest list.\n" +
        "If the quest is already added, it won't be added again.\n" +
        "If the quest was added, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Game/Quest")]
    public class AddQuestNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// The selected data.
        /// </summary>
        [EditorCondition("useSelectedData", true), EditorAutoInit]
        public SelectedData<SchematicObjectSelection> selectedData;

        /// <summary>
        /// Determines if the quests are taken from selected data.
        /// </summary>
        [EditorHelp("Use Selected Data", "Use quests stored in selected data.",
            "")]
        public bool useSelectedData = false;

        /// <summary>
        /// The quest.
        /// </summary>
        [EditorHelp("Quest", "Select the quest that will be added.",
            "")]
        [EditorElseCondition, EditorEndCondition]
        public AssetSelection<QuestAsset> quest = new AssetSelection<QuestAsset>();

        /// <summary>
        /// Determines if the requirements will be ignored.
        /// </summary>
        [EditorHelp("Ignore Requirements", "The quest's requirements will be ignored.", ""),
            EditorSeparator]
        public bool ignoreRequirements = false;

        /// <summary>
        /// Determines if a notification is created.
        /// </summary>
        [EditorHelp("Show Notification", "Show the quest's add notification.", "")]
        public bool showNotification = true;

        /// <summary>
        /// Determines if the console is shown.
        /// </summary>
        [EditorHelp("Show Console", "Show the quest's add text in the console.", "")]
        public bool showConsole = true;

        /// <summary>
        /// Executes the schematic node.
        /// </summary>
        /// <param name="schematic">TSchematic.</param>
        public override void Execute(Schematic schematic)
        {
            // Set once any add succeeds and never reset, so with three selected quests where only
            // the second one is added, the node still takes the success branch.
            bool ok = false;
            if (this.useSelectedData)
            {
                // Every handler appends into this one list through the ref parameter, so the
                // objects from all handlers end up merged in handler order.
                List<object> dataObjects = new List<object>();
                List<SelectedDataHandler> handlers = this.selectedData.GetHandlers(schematic);
                for (int i = 0; i < handlers.Count; i++)
                {
                    if (handlers[i] != null)
                    {
                        // Null handler entries are skipped, and the key is resolved again from the
                        // running schematic for each handler.
                        handlers[i].Get(this.selectedData.key.GetValue(schematic), ref dataObjects);
                    }
                }
                // The handler list is passed to Maki.Pooling.SelectedDataHandlerLists once
                // collection is done, and it is not read again below, since all later work uses
                // dataObjects.
                Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
                for (int i = 0; i < dataObjects.Count; i++)
                {
                    // Only QuestSetting and Quest objects count; anything else in the selected
                    // data is skipped without affecting the result, so a selection that holds no
                    // quests leads to nextFail.
                    if (dataObjects[i] is QuestSetting)
                    {
                        if (ORK.Game.Quests.AddQuest(
                            dataObjects[i] as QuestSetting,
                            this.ignoreRequirements,
                            this.showNotification,
                            this.showConsole) == true)
                        {
                            ok = true;
                        }
                    }
                    else if (dataObjects[i] is Quest)
                    {
                        // A Quest is added through its Setting, so the same quest definition
                        // reaches AddQuest whichever of the two forms was stored.
                        if (ORK.Game.Quests.AddQuest(
                            (dataObjects[i] as Quest).Setting,
                            this.ignoreRequirements,
                            this.showNotification,
                            this.showConsole) == true)
                        {
                            ok = true;
                        }
                    }
                }
            }
            else if (this.quest.StoredAsset != null
                && ORK.Game.Quests.AddQuest(
                this.quest.StoredAsset.Settings,
                this.ignoreRequirements,
                this.showNotification,
                this.showConsole) == true)
            {
                // Reached only when a quest asset is selected and AddQuest returns true; with no
                // asset selected, AddQuest is not called at all and the node fails.
                ok = true;
            }
            // next is the success output, and nextFail is the failure output that comes from the
            // check node base class.
            if (ok == true)
            {
                schematic.NodeFinished(this.next);
                return;
            }
            schematic.NodeFinished(this.nextFail);
        }
        
        /// <summary>
        /// Gets the node details.
        /// </summary>
        /// <returns>The details.</returns>
        public override string GetNodeDetails()
        {
            // Shows either the selected data description or the quest selection, matching
            // whichever source Execute reads for the current useSelectedData setting.
            return this.useSelectedData ? this.selectedData.ToString() : this.quest.ToString();
        }
    }
}

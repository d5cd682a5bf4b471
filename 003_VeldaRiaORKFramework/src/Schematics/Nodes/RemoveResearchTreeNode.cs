/*
 * Takes research trees away from each non-null combatant picked by the object selection, either
 * one chosen tree or the trees of a chosen research type. Execute resolves the combatants and the
 * optional type once. It passes either the type or the tree settings to each combatant's Research
 * together with removeAll and the message flags, then always continues on next. GetNodeDetails
 * summarises the same fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Remove Research Tree", "Removes a research tree from a combatant.", "")]
    [NodeInfo("Combatant/Research")]
    public class RemoveResearchTreeNode : BaseSchematicNode
    {
        [EditorHelp("Research Type", "Select the research type that will be used.", "")]
        [EditorAutoInit]
        public AssetSelection<ResearchTypeAsset> researchType;

        [EditorHelp("Use Research Type", "Remove all research trees of a defined research type.", "")]
        public bool useType = false;

        [EditorHelp("Use Sub-Types", "The sub-types of the defined research type will also be used.", "")]
        [EditorCondition("useType", true)]
        public bool useSubTypes = false;

        [EditorHelp("Research Tree", "Select the research tree that will be removed.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        public AssetSelection<ResearchTreeAsset> researchTree = new AssetSelection<ResearchTreeAsset>();

        /// <summary>
        /// Passed unchanged to RemoveType and RemoveTree on both paths.
        /// </summary>
        [EditorHelp("Remove All",
            "All research trees of the defined kind will be removed.\n" +
            "If disabled, only 1 research tree of the defined kind will be removed.", "")]
        public bool removeAll = true;

        [EditorHelp("Show Notification", "Removing a research tree will display a notification.", "")]
        [EditorSeparator]
        public bool showNotification = true;

        [EditorHelp("Show Console", "Removing a research tree will display a console text.", "")]
        public bool showConsole = true;

        [EditorSeparator]
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic)
        {
            List<Combatant> combatants = usedObject.GetCombatants(schematic);
            // Null when useType is off or no type asset is selected; shared by all combatants in
            // this run.
            ResearchType tmpResearchType = (useType && researchType.StoredAsset != null ? researchType.StoredAsset.Settings : null);

            for (int i = 0; i < combatants.Count; i++)
            {
                if (combatants[i] != null)
                {
                    // With useType on, researchTree is ignored; with it off and no tree asset, the
                    // combatant is left unchanged.
                    if (useType)
                    {
                        combatants[i].Research.RemoveType(tmpResearchType, useSubTypes, removeAll, showNotification, showConsole);
                    }
                    else if (researchTree.StoredAsset != null)
                    {
                        combatants[i].Research.RemoveTree(researchTree.StoredAsset.Settings, removeAll, showNotification, showConsole);
                    }
                }
            }

            // Runs even when nothing was removed, such as for an empty combatant list or missing
            // assets.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // For example, a type with removeAll on reads as the object selection, a colon, the
            // type text and " (all)".
            return usedObject + ": " + 
                (useType ? researchType.ToString() : researchTree.ToString()) + 
                (removeAll ? " (all)" : "");
        }
    }
}

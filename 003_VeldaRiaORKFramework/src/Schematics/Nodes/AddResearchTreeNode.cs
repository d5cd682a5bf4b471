/*
 * Gives research trees to each non-null combatant picked by the schematic's object selection. It
 * adds either one chosen tree or the trees of a chosen research type. Execute resolves the
 * combatants and takes the type or tree settings from the selected assets. It hands them to each
 * combatant's Research together with the duplicate and message flags, then always continues on the
 * single next slot. GetNodeDetails builds the editor summary from the same fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Add Research Tree", "Adds a research tree to a combatant.", "")]
    [NodeInfo("Combatant/Research")]
    public class AddResearchTreeNode : BaseSchematicNode
    {
        [EditorHelp("Research Type", "Select the research type that will be used.", "")]
        [EditorAutoInit]
        public AssetSelection<ResearchTypeAsset> researchType;

        [EditorHelp("Use Research Type", "Add all research trees of a defined research type.", "")]
        public bool useType = false;

        [EditorHelp("Use Sub-Types", "The sub-types of the defined research type will also be used.", "")]
        [EditorCondition("useType", true)]
        public bool useSubTypes = false;

        [EditorHelp("Research Tree", "Select the research tree that will be added.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        public AssetSelection<ResearchTreeAsset> researchTree = new AssetSelection<ResearchTreeAsset>();

        [EditorHelp("Allow Multiple Trees",
            "Allow adding the research tree multiple times.\n" +
            "If disabled, the research tree will only be added if it isn't yet known by the combatant.", "")]
        public bool multiAdd = true;

        [EditorHelp("Show Notification", "Adding a research tree will display a notification.", "")]
        [EditorSeparator]
        public bool showNotification = true;

        [EditorHelp("Show Console", "Adding a research tree will display a console text.", "")]
        public bool showConsole = true;

        [EditorSeparator]
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic)
        {
            List<Combatant> combatants = usedObject.GetCombatants(schematic);
            // Resolved once before the loop and shared by all combatants; it stays null when
            // useType is off or no type asset is selected.
            ResearchType tmpResearchType = (useType && researchType.StoredAsset != null ? researchType.StoredAsset.Settings : null);

            for (int i = 0; i < combatants.Count; i++)
            {
                if (combatants[i] != null)
                {
                    // useType decides the path: when it is on, researchTree is ignored, and when
                    // it is off, a missing tree asset leaves the combatant unchanged.
                    if (useType)
                    {
                        combatants[i].Research.AddType(tmpResearchType, useSubTypes, multiAdd, showNotification, showConsole);
                    }
                    else if (researchTree.StoredAsset != null)
                    {
                        combatants[i].Research.AddTree(researchTree.StoredAsset.Settings, multiAdd, showNotification, showConsole);
                    }
                }
            }

            // Reached whether or not anything was added, including for an empty combatant list.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // For example, a tree with multiAdd on reads as the object selection, a colon, the
            // tree text and " (multi)".
            return usedObject + ": " + 
                (useType ? researchType.ToString() : researchTree.ToString()) + 
                (multiAdd ? " (multi)" : "");
        }
    }
}

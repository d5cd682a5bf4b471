/*
 * Advances or resets the research progress of selected combatants at one of four scopes: all their
 * trees, the trees of a research type, one research tree, or one item of a tree. Execute resolves
 * the combatants and the optional research type once, then calls Progress for each combatant with
 * a value read from the progress field. Progress fetches the trees or items for the scope and
 * passes trees on to ProgressTree. Both paths make the same two choices: resetProgress picks reset
 * over progress, and duration picks the plain, manual or time variant of the call. The node always
 * ends on next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Progress Research", 
        "Progresses the research of a combatant's research items that are currently being researched.\n" +
        "Can also reset the progress of research items to be unresearched.", "")]
    [NodeInfo("Combatant/Research")]
    public class ProgressResearchNode : BaseSchematicNode
    {
        /// <summary>
        /// Only read when scope is ResearchType; in every other scope the type asset is ignored.
        /// </summary>
        [EditorHelp("Research Type", "Select the research type that will be used.", "")]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<ResearchTypeAsset> researchType;

        [EditorHelp("Research Scope",
            "Select what research will be progressed:\n" +
            "- All: All research.\n" +
            "- Research Type: The research of a defined research type.\n" +
            "- Research Tree: The research of a defined research tree.\n" +
            "- Research Item: The research of a defined research item.", "")]
        public ResearchSelection scope = ResearchSelection.All;

        [EditorHelp("Use Sub-Types", "The sub-types of the defined research type will also be used.", "")]
        [EditorCondition("scope", ResearchSelection.ResearchType)]
        public bool useSubTypes = false;

        [EditorHelp("Research Tree", "Select the research tree that will be used.", "")]
        [EditorCondition("scope", ResearchSelection.ResearchTree)]
        [EditorCondition("scope", ResearchSelection.ResearchItem)]
        [EditorEndCondition]
        public AssetSelection<ResearchTreeAsset> researchTree = new AssetSelection<ResearchTreeAsset>();

        /// <summary>
        /// Index of the item within researchTree, passed with the tree's settings to GetItem; it
        /// only matters for the ResearchItem scope.
        /// </summary>
        [EditorHelp("Research Item", "Select the research item that will be used.", "")]
        [EditorInfo("researchTree")]
        [EditorCondition("scope", ResearchSelection.ResearchItem)]
        [EditorEndCondition]
        public int researchItem = 0;

        /// <summary>
        /// None calls the general Progress or ResetProgress, while Manual and Time call the
        /// matching specific variant.
        /// </summary>
        [EditorHelp("Limit Progress",
            "Select if progress should be limited to a certain duration type:\n" +
            "- None: All research items will progress.\n" +
            "- Manual: Only 'Manual' research items will progress.\n" +
            "- Time: Only 'Time' research items will progress.", "")]
        public ResearchItemDuration duration = ResearchItemDuration.None;

        /// <summary>
        /// When this is on, the progress value is never passed to any call, because the reset
        /// variant is chosen instead.
        /// </summary>
        [EditorHelp("Reset Progress",
            "Reset the progress to being unresearched.\n" +
            "Not limited to research items currently in research.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Progress By")]
        public bool resetProgress = false;

        [EditorHelp("Progress", "Define the progress value that will be used.")]
        [EditorCondition("resetProgress", false)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> progress = new FloatValue<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic)
        {
            List<Combatant> combatants = usedObject.GetCombatants(schematic);
            // Null unless the scope is ResearchType and a type asset is selected; it is computed
            // once and shared by all combatants.
            ResearchType tmpResearchType = (ResearchSelection.ResearchType == scope && researchType.StoredAsset != null ? researchType.StoredAsset.Settings : null);

            for (int i = 0; i < combatants.Count; i++)
            {
                if (combatants[i] != null)
                {
                    // The progress value is read again for each combatant, even when resetProgress
                    // is on and the value goes unused.
                    this.Progress(combatants[i], progress.GetValue(schematic), tmpResearchType);
                }
            }

            schematic.NodeFinished(next);
        }

        private void Progress(Combatant combatant, float value, ResearchType tmpType)
        {
            // Scope decides which lookup on the combatant's Research supplies the targets. All,
            // ResearchType and ResearchTree end in ProgressTree, while ResearchItem handles its
            // items here.
            if (scope == ResearchSelection.All)
            {
                this.ProgressTree(combatant.Research.GetAllTrees(), value);
            }
            else if (ResearchSelection.ResearchType == scope)
            {
                // tmpType is passed even when it is null, which happens when no type asset is
                // selected.
                this.ProgressTree(combatant.Research.GetTreesByType(tmpType, useSubTypes), value);
            }
            else if (ResearchSelection.ResearchTree == scope)
            {
                // Without a tree asset, the ResearchTree and ResearchItem scopes do nothing for
                // this combatant.
                if (researchTree.StoredAsset != null)
                {
                    this.ProgressTree(combatant.Research.GetTree(researchTree.StoredAsset.Settings), value);
                }
            }
            else if (ResearchSelection.ResearchItem == scope)
            {
                if (researchTree.StoredAsset != null)
                {
                    // GetItem returns a list, so every item it gives back for this tree and index
                    // is handled, and null entries are skipped. For example, researchItem 2,
                    // duration Manual, resetProgress off and a progress value of 5 call
                    // ManualProgress(5) on each returned item.
                    List<ResearchItem> list = combatant.Research.GetItem(researchTree.StoredAsset.Settings, researchItem);

                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != null)
                        {
                            // This block repeats the choice made in ProgressTree per item instead
                            // of per tree, so the two must be kept in step for the scopes to
                            // behave alike.
                            if (resetProgress)
                            {
                                if (duration == ResearchItemDuration.None)
                                {
                                    list[i].ResetProgress();
                                }
                                else if (ResearchItemDuration.Manual == duration)
                                {
                                    list[i].ResetManualProgress();
                                }
                                else if (ResearchItemDuration.Time == duration)
                                {
                                    list[i].ResetTimeProgress();
                                }
                            }
                            else
                            {
                                if (duration == ResearchItemDuration.None)
                                {
                                    list[i].Progress(value);
                                }
                                else if (ResearchItemDuration.Manual == duration)
                                {
                                    list[i].ManualProgress(value);
                                }
                                else if (ResearchItemDuration.Time == duration)
                                {
                                    list[i].TimeProgress(value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the reset or progress choice to each non-null tree in the list; an empty list
        /// changes nothing.
        /// </summary>
        private void ProgressTree(List<ResearchTree> tree, float value)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i] != null)
                {
                    if (resetProgress)
                    {
                        if (duration == ResearchItemDuration.None)
                        {
                            tree[i].ResetProgress();
                        }
                        else if (ResearchItemDuration.Manual == duration)
                        {
                            tree[i].ResetManualProgress();
                        }
                        else if (ResearchItemDuration.Time == duration)
                        {
                            tree[i].ResetTimeProgress();
                        }
                    }
                    else
                    {
                        if (duration == ResearchItemDuration.None)
                        {
                            tree[i].Progress(value);
                        }
                        else if (ResearchItemDuration.Manual == duration)
                        {
                            tree[i].ManualProgress(value);
                        }
                        else if (ResearchItemDuration.Time == duration)
                        {
                            tree[i].TimeProgress(value);
                        }
                    }
                }
            }
        }

        public override string GetNodeDetails()
        {
            // Each scope adds its target to the summary, then either Reset or the progress text,
            // then the duration in brackets unless it is None. For example, scope All with reset
            // on and duration Time reads as the object selection followed by ": All Reset (Time)".
            if (scope == ResearchSelection.All)
            {
                return usedObject + 
                    (resetProgress ? ": All Reset" : ": All " + progress) + 
                    (duration != ResearchItemDuration.None ? " (" + duration + ")" : "");
            }
            else if (ResearchSelection.ResearchType == scope)
            {
                return usedObject + ": " + researchType + 
                    (resetProgress ? " Reset" : " " + progress) + 
                    (duration != ResearchItemDuration.None ? " (" + duration + ")" : "");
            }
            else if (ResearchSelection.ResearchTree == scope)
            {
                return usedObject + ": " + researchTree + 
                    (resetProgress ? " Reset" : " " + progress)+ 
                    (duration != ResearchItemDuration.None ? " (" + duration + ")" : "");
            }
            else if (ResearchSelection.ResearchItem == scope)
            {
                // No space separates the tree text from the bracketed item index here.
                return usedObject + ": " + researchTree + "(" + researchItem + ")" + 
                    (resetProgress ? " Reset" : " " + progress) + 
                    (duration != ResearchItemDuration.None ? " (" + duration + ")" : "");
            }
            // Only reached for a scope value outside the four handled above.
            return usedObject + ": " + progress;
        }
    }
}

/*
 * Branches a schematic on whether any selected combatant has research items in the chosen states.
 * Execute walks the combatants and stops at the first one that Check accepts, then finishes on
 * next for Success or on nextFail for Failed. Check either asks the combatant's Research about all
 * types at once by passing null as the type, or goes through the listed research types and accepts
 * on the first match. The six state flags are passed unchanged to every HasType call.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Has Research", 
        "Checks if a combatant has research available, depending on research item states.\n" +
        "If the combatant has research, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Combatant/Research", "Check/Combatant")]
    public class HasResearchNode : BaseSchematicCheckNode
    {
        [EditorHelp("Research Type", "Select the research type that will be available.", "")]
        [EditorArray("Add Research Type", "Adds a research type that will be checked.", "", 
            "Remove", "Removes this research type.", "", 
            isCopy = true, isMove = true, noRemoveCount = 1, 
            foldout = true, foldoutText = new string[] { 
                "Research Type", 
                "Select the research type that will be used.", ""
            }
        )]
        [EditorCondition("checkResearchType", true)]
        [EditorEndCondition]
        [EditorAutoInit(1)]
        public AssetSelection<ResearchTypeAsset>[] researchType;

        /// <summary>
        /// Only the researchable and in-research states start on for a new node; the other four
        /// start off.
        /// </summary>
        [EditorTitleLabel("Research Item State")]
        [EditorHelp("Researchable", "Checks for research items that can be researched.", "")]
        public bool addResearchable = true;

        [EditorHelp("Research Limit", "Checks for research items that can't be researched due to the research limit (but with valid costs and requirements).", "")]
        public bool addNotResearchableLimit = false;

        [EditorHelp("Costs Fail", "Checks for research items that can't be researched due to costs (but with valid requirements).", "")]
        public bool addNotResearchableCosts = false;

        [EditorHelp("Requirements Fail", "Checks for research items that can't be researched due to requirements.", "")]
        public bool addNotResearchableRequirements = false;

        [EditorHelp("In Research", "Checks for research items that are currently being researched.", "")]
        public bool addInResearch = true;

        [EditorHelp("Complete", "Checks for research items that are fully researched.", "")]
        public bool addComplete = false;

        [EditorSeparator]
        [EditorTitleLabel("Research Types")]
        [EditorHelp("Check Research Types", 
            "Check only defined research types.\n" +
            "If disabled, all research types will be checked.", "")]
        public bool checkResearchType = false;

        [EditorSeparator]
        [EditorTitleLabel("Combatant")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic)
        {
            // For example, with three combatants where only the second passes, the loop ends at i
            // = 1 and the third is never checked.
            bool hasResearch = false;

            List<Combatant> list = usedObject.GetCombatants(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (Check(list[i]))
                {
                    hasResearch = true;
                    break;
                }
            }

            // An empty combatant list leaves hasResearch false, so Failed runs.
            if (hasResearch)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// Returns false for a null combatant, so null entries never make the node succeed.
        /// </summary>
        private bool Check(Combatant combatant)
        {
            if (combatant != null)
            {
                if (checkResearchType)
                {
                    // Entries without a stored asset are skipped rather than ending the check. If
                    // none match, or the array is empty, control falls through to return false.
                    for (int i = 0; i < researchType.Length; i++)
                    {
                        if (researchType[i].StoredAsset != null &&
                            combatant.Research.HasType(false, researchType[i].StoredAsset.Settings,
                                addResearchable, addNotResearchableLimit, addNotResearchableCosts, addNotResearchableRequirements,
                                addInResearch, addComplete))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Unlike the loop above, this answer is returned directly, whether it is true
                    // or false.
                    return combatant.Research.HasType(false, null,
                        addResearchable, addNotResearchableLimit, addNotResearchableCosts, addNotResearchableRequirements,
                        addInResearch, addComplete);
                }
            }
            return false;
        }

        public override string GetNodeDetails()
        {
            // Only the object selection is shown; the types and states are left out of the
            // summary.
            return usedObject + "";
        }
    }
}

/*
 * Turns a selection of combatants into selected data holding either their body parts or, for body
 * parts, their parent combatants, filtered by general conditions and without duplicates. It can
 * also clear the selected data. One result is stored as a single combatant, several as a list, and
 * zero results leave the data unchanged.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Select Combatant Body Part", "Uses body parts of combatants or the parent combatant of body parts as selected data.", "")]
    [NodeInfo(new string[] { "Value/Selected Data", "Combatant/Body Part" })]
    public class SelectCombatantBodyPartNode : BaseSchematicNode
    {
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
        [EditorEndFoldout]
        public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
        [EditorFoldout("Combatant Settings", "Define the combatant and body parts that will be used.")]
        [EditorCondition("dataChange.changeType", ListChangeType.Clear)]
        [EditorElseCondition]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Get Parent Combatant", "Get the parent combatant of the defined combatants (body parts).\n" +
                                            "If disabled, body parts of the defined combatants will be used.")]
        [EditorSeparator]
        [EditorEndFoldout]
        public bool getParentCombatant = false;
        [EditorFoldout("Conditions", "Optionally check for defined conditions being valid to select a body part or parent combatant.")]
        [EditorEndFoldout]
        public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();

        public SelectCombatantBodyPartNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // Clearing skips the combatant selection and the conditions entirely.
            if ((ListChangeType.Clear == dataChange.changeType))
            {
                dataChange.Change(null, schematic, true);
            }
            else
            {
                // Collects unique results across all selected combatants before a single change is
                // applied.
                var combatants = new List<Combatant>();
                var list = usedObject.GetCombatants(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        if (getParentCombatant)
                        {
                            // Combatants that are not body parts add nothing in parent mode.
                            if (list[i].IsBodyPart)
                            {
                                CombatantBodyPart bodyPart = list[i] as CombatantBodyPart;
                                // Contains keeps a parent from being added once per body part.
                                // Example: two parts of the same parent add it once. The
                                // conditions are checked on the parent, not on the part.
                                if (bodyPart != null && !combatants.Contains(bodyPart.Parent) && conditions.Check(bodyPart.Parent))
                                {
                                    combatants.Add(bodyPart.Parent);
                                }
                            }
                        }
                        else
                        {
                            // Combatants without body parts add nothing in body part mode.
                            if (list[i].HasBodyParts)
                            {
                                var parts = list[i].GetBodyParts();
                                if (parts != null)
                                {
                                    for (int k = 0; k < parts.Count; k++)
                                    {
                                        // Null parts are skipped. Duplicates are also skipped,
                                        // which matters when the same combatant is selected twice.
                                        if (parts[k] != null && !combatants.Contains(parts[k]) && conditions.Check(parts[k]))
                                        {
                                            combatants.Add(parts[k]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Exactly one result is stored as a single combatant rather than a one-element
                // list.
                if (combatants.Count == 1)
                {
                    dataChange.Change(combatants[0], schematic, true);
                }
                else if (combatants.Count > 1)
                {
                    dataChange.Change(combatants, schematic, true);
                }
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return dataChange + (dataChange.IsClear ? "" : " " + usedObject + (getParentCombatant ? " (parent)" : " (body parts)"));
        }

        // Shows this node in the editor's value node colour.
        public override UnityEngine.Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.valueNodeColor;
            }
        }
    }
}

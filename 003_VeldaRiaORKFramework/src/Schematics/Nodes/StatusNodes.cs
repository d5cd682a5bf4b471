/*
 * Three schematic nodes act on combatant status: one regenerates status values, one revives
 * combatants and one changes a chosen status value. Each node resolves its combatants from an
 * object selection when it runs. The Current scope acts on each resolved combatant directly; any
 * other scope expands each combatant into members of its group. Each SetData converts the older
 * "wholeGroup"/"onlyBattle" flags into a combatant scope. Each Execute ends by handing control to
 * the next node through NodeFinished, so the schematic continues even when there is nothing to act
 * on.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics.Nodes {

    /// <summary>
    /// Node for regenerating a status value.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Combatant/Status")]
    [VeldaRia.Makinom.EditorHelpAttribute("Regenerate", "Regenerates all 'Consumable' type status values of a combatant or the combatant's group.",
        ""
        )]
    public class RegenerateNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {

        /// <summary>
        /// Selects the combatants to act on; Execute resolves it against the running schematic, and
        /// each non-null result is handled on its own.
        /// </summary>
        [VeldaRia.Makinom.EditorTitleLabelAttribute("Combatant")]
        public VeldaRia.Makinom.Schematics.SchematicObjectSelection usedObject = new VeldaRia.Makinom.Schematics.SchematicObjectSelection();
        
        /// <summary>
        /// Passed unchanged to both regenerate calls, so it applies to the single combatant and to
        /// group members alike.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Revive Dead", "Dead members will be revived.",
            ""
            )]
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        public bool reviveDead = false;

        /// <summary>
        /// With Current, the regenerate call targets each resolved combatant; any other value
        /// regenerates that combatant's group with this scope.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Combatant Scope", "Select the scope that will be used:\n" +
            "- Current: The combatant itself.\n" +
            "- Battle: The members of the combatant's battle group.\n" +
            "- Group: All members of the combatant's group (in the order they joined).\n" +
            "- Non Battle: The members not in the combatant's battle group.\n" +
            "- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
            "- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
            "- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.",
            ""
            )]
        public MenuCombatantScope combatantScope = MenuCombatantScope.Current;

        /// <summary>
        /// The constructor.
        /// </summary>
        public RegenerateNode() {
        }
        
        /// <summary>
        /// Sets the node's data.
        /// </summary>
        /// <param name="data">The node's data.</param>
        public override void SetData(VeldaRia.Makinom.DataObject data) {
            // The base call runs first, so the legacy conversion below can override the scope it
            // leaves behind.
            base.SetData(data);

            // Converts data that only has the old flags: wholeGroup true with onlyBattle true
            // gives Battle, wholeGroup true with onlyBattle false or missing gives Group. If
            // wholeGroup is missing or false, the scope stays as base.SetData left it.
            if (data.Contains<bool>("wholeGroup")) {
                bool temp = false;
                data.Get("wholeGroup", ref temp);
                if (temp) {
                    // Reset before reading onlyBattle, so a missing key reads as false and the
                    // scope falls to Group rather than keeping wholeGroup's true.
                    temp = false;
                    data.Get("onlyBattle", ref temp);
                    if (temp) {
                        this.combatantScope = MenuCombatantScope.Battle;
                    } else {
                        this.combatantScope = MenuCombatantScope.Group;
                    }
                }
            }
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {

            // Null entries in the list are skipped below, so a selection that finds nothing
            // regenerates no one.
            System.Collections.Generic.List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
            for (int i = 0; i < combatants.Count; i++) {
                if (combatants[i] != null) {
                    if (this.combatantScope == MenuCombatantScope.Current) {
                        ORK.Access.Combatant.Regenerate(combatants[i], this.reviveDead);
                    } else {
                        ORK.Access.Group.Regenerate(combatants[i].Group, this.combatantScope, this.reviveDead);
                    }
                }
            }

            // Reached in every case, so an empty selection still lets the schematic move on to the
            // next node.
            schematic.NodeFinished(this.next);
        }
    }

    /// <summary>
    /// Node for reviving a combatant.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Combatant/Status")]
    [VeldaRia.Makinom.EditorHelpAttribute("Revive", "Revives a combatant or the combatant's group.\n" +
        "This node doesn't change 'Consumable' type status values, i.e. the combatant will die again if the status value causing the death is still the same.",
        ""
        )]
    public class ReviveNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {

        /// <summary>
        /// With Current, each resolved combatant is revived directly; any other value revives the
        /// members GetMembers returns for that scope from each combatant's group.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Combatant Scope", "Select the scope that will be used:\n" +
            "- Current: The combatant itself.\n" +
            "- Battle: The members of the combatant's battle group.\n" +
            "- Group: All members of the combatant's group (in the order they joined).\n" +
            "- Non Battle: The members not in the combatant's battle group.\n" +
            "- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
            "- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
            "- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.",
            ""
            )]
        public MenuCombatantScope combatantScope = MenuCombatantScope.Current;

        /// <summary>
        /// Resolved against the schematic in Execute; null entries are skipped.
        /// </summary>
        [VeldaRia.Makinom.EditorTitleLabelAttribute("Combatant Object")]
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        public VeldaRia.Makinom.Schematics.SchematicObjectSelection useObject = new VeldaRia.Makinom.Schematics.SchematicObjectSelection();

        /// <summary>
        /// The constructor.
        /// </summary>
        public ReviveNode() {
        }
        
        /// <summary>
        /// Sets the node's data.
        /// </summary>
        /// <param name="data">The node's data.</param>
        public override void SetData(VeldaRia.Makinom.DataObject data) {
            // Same legacy conversion as the regenerate node: wholeGroup true maps to Battle or
            // Group by onlyBattle, and anything else keeps the scope left by the base call.
            base.SetData(data);

            if (data.Contains<bool>("wholeGroup")) {
                bool temp = false;
                data.Get("wholeGroup", ref temp);
                if (temp) {
                    temp = false;
                    data.Get("onlyBattle", ref temp);
                    if (temp) {
                        this.combatantScope = MenuCombatantScope.Battle;
                    } else {
                        this.combatantScope = MenuCombatantScope.Group;
                    }
                }
            }
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {
            
            System.Collections.Generic.List<Combatant> combatants = this.useObject.GetCombatants(schematic);
            for (int i = 0; i < combatants.Count; i++) {
                if (combatants[i] != null) {
                    if (this.combatantScope == MenuCombatantScope.Current) {
                        // Only the death state is set and MarkResetStatus is called; no status
                        // value is changed here, so a combatant whose values still meet a death
                        // condition can die again.
                        combatants[i].Status.DeathState = CombatantDeathState.Alive;
                        combatants[i].Status.MarkResetStatus();
                    } else {
                        // A fresh list is built for each selected combatant and filled by
                        // GetMembers for the chosen scope. A group shared by several selected
                        // combatants is therefore revived once per such combatant.
                        System.Collections.Generic.List<Combatant> lst = new System.Collections.Generic.List<Combatant>();
                        combatants[i].Group.GetMembers(this.combatantScope, ref lst);
                        for (int k = 0; k < lst.Count; k++) {
                            lst[k].Status.DeathState = CombatantDeathState.Alive;
                            lst[k].Status.MarkResetStatus();
                        }
                    }
                }
            }

            // Called after all combatants are handled, including when the selection is empty.
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails() {
            // Adds the scope only when it is not Current. For example, a Battle scope gives the
            // selection text followed by ": Battle".
            return this.useObject.ToString() + (this.combatantScope != MenuCombatantScope.Current ? ": " + this.combatantScope : "");
        }
    }

    /// <summary>
    /// Node for changing a status value.
    /// </summary>
    [VeldaRia.Makinom.NodeInfoAttribute("Combatant/Status")]
    [VeldaRia.Makinom.EditorHelpAttribute("Change Status Value", "Changes the status value of a combatant or the combatant's group.",
        ""
        )]
    public class ChangeStatusValueNode : VeldaRia.Makinom.Schematics.Nodes.BaseSchematicNode {

        /// <summary>
        /// Has no initializer and is shown in the editor only when useSource is on. Change reads it
        /// only when useSource is true, and then once for each target combatant.
        /// </summary>
        [VeldaRia.Makinom.EditorConditionAttribute("useSource", true)]
        [VeldaRia.Makinom.EditorEndConditionAttribute]
        [VeldaRia.Makinom.EditorAutoInitAttribute]
        public VeldaRia.Makinom.Schematics.SchematicObjectSelection sourceObject;

        /// <summary>
        /// The target combatants; each non-null one is changed directly or expanded to its group
        /// members, depending on the scope.
        /// </summary>
        [VeldaRia.Makinom.EditorTitleLabelAttribute("Combatant")]
        public VeldaRia.Makinom.Schematics.SchematicObjectSelection usedObject = new VeldaRia.Makinom.Schematics.SchematicObjectSelection();

        /// <summary>
        /// With Current, Change runs for each resolved combatant; any other value runs it for every
        /// member GetMembers returns from that combatant's group.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Combatant Scope", "Select the scope that will be used:\n" +
            "- Current: The combatant itself.\n" +
            "- Battle: The members of the combatant's battle group.\n" +
            "- Group: All members of the combatant's group (in the order they joined).\n" +
            "- Non Battle: The members not in the combatant's battle group.\n" +
            "- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
            "- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
            "- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.",
            ""
            )]
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        public MenuCombatantScope combatantScope = MenuCombatantScope.Current;

        /// <summary>
        /// If no asset is stored, Execute changes nothing and only moves on to the next node.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Status Value", "Select the status value that will be changed.",
            ""
            )]
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        [VeldaRia.Makinom.EditorTitleLabelAttribute("Status Value Changes")]
        public VeldaRia.Makinom.AssetSelection<StatusValueAsset> statusValue = new VeldaRia.Makinom.AssetSelection<StatusValueAsset>();

        /// <summary>
        /// When true, Change calls InitValue with the value truncated to int and skips the percent,
        /// operator and source steps entirely.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Initialize", "Initializes the status value with the defined value.\n" +
            "The status value's base and current value will be set to the defined value.",
            ""
            )]
        public bool init = false;

        /// <summary>
        /// Shown only when init is off, because the init path never passes it on.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Ignore Limit", "Ignore the damage/refresh limits of 'Consumable' type status values.",
            ""
            )]
        [VeldaRia.Makinom.EditorConditionAttribute("init", false)]
        public bool ignoreLimit = false;

        [VeldaRia.Makinom.EditorHelpAttribute("Ignore Barrier", "Ignore the barrier values of 'Consumable' type status values and target the status value directly.\n" +
            "If disabled, any barrier status values will first try to consume damage.",
            ""
            )]
        public bool ignoreBarrier = false;

        [VeldaRia.Makinom.EditorHelpAttribute("Show Flying Text", "The status value's change flying text and HUD flash will be displayed.",
            ""
            )]
        public bool notify = false;

        [VeldaRia.Makinom.EditorHelpAttribute("Show Critical", "The notification will use the critical notification settings of the status value (if defined).",
            ""
            )]
        [VeldaRia.Makinom.EditorConditionAttribute("notify", true)]
        [VeldaRia.Makinom.EditorEndConditionAttribute]
        [VeldaRia.Makinom.EditorDefaultValueAttribute(false)]
        public bool notifyCritical = false;

        [VeldaRia.Makinom.EditorHelpAttribute("Show Console", "The status value's change will be displayed in the console.",
            ""
            )]
        public bool console = false;

        /// <summary>
        /// Percent scales the value by the status value's maximum before the operator is applied;
        /// Value uses the number as given, truncated to int.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Set In", "Either set the value in Percent or the given Value.\n" +
            "'Consumable' type status values use their maximum status value to calculate the Percent value.",
            ""
            )]
        public ValueSetter setIn = ValueSetter.Value;

        /// <summary>
        /// Used only in the percent path; the rounded float is then cast to int.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Rounding", "Round the percent change value:\n" +
            "- Default: Uses the default rounding defined in 'Game > Game Settings'.\n" +
            "- None: No rounding.\n" +
            "- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n" +
            "- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n" +
            "- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).",
            ""
            )]
        [VeldaRia.Makinom.EditorIndentAttribute]
        [VeldaRia.Makinom.EditorConditionAttribute("setIn", ValueSetter.Percent)]
        [VeldaRia.Makinom.EditorEndConditionAttribute]
        public VeldaRia.Makinom.Rounding rounding = VeldaRia.Makinom.Rounding.Default;

        /// <summary>
        /// Sub is carried out as an addition of the negated value, so Add and Sub share the same
        /// call with opposite signs.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Operator", "Define how the status value will be changed:\n" +
            "- Add: The value will be added to the status value.\n" +
            "- Sub: The value will be subtracted from the status value.\n" +
            "- Set: The status value will be set to the value.",
            ""
            )]
        [VeldaRia.Makinom.EditorEndConditionAttribute]
        public VeldaRia.Makinom.SimpleOperator op = VeldaRia.Makinom.SimpleOperator.Add;

        /// <summary>
        /// Evaluated against the schematic on each Change call, once per target combatant.
        /// </summary>
        [VeldaRia.Makinom.EditorHelpAttribute("Value", "Define the value that will be used.")]
        public VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection> value = new VeldaRia.Makinom.FloatValue<VeldaRia.Makinom.Schematics.SchematicObjectSelection>();

        [VeldaRia.Makinom.EditorHelpAttribute("Use Source Combatant", "Use a combatant as a source for the status value change.\n" +
            "Using a source will contribute to the both combatants' battle statistics.",
            ""
            )]
        [VeldaRia.Makinom.EditorSeparatorAttribute]
        [VeldaRia.Makinom.EditorTitleLabelAttribute("Source Combatant")]
        public bool useSource = false;

        /// <summary>
        /// The constructor.
        /// </summary>
        public ChangeStatusValueNode() {
        }

        /// <summary>
        /// Sets the node's data.
        /// </summary>
        /// <param name="data">The node's data.</param>
        public override void SetData(VeldaRia.Makinom.DataObject data) {
            // Same legacy conversion as the other nodes: wholeGroup true sets Battle or Group by
            // onlyBattle; otherwise the scope is left as loaded.
            base.SetData(data);

            if (data.Contains<bool>("wholeGroup")) {
                bool temp = false;
                data.Get("wholeGroup", ref temp);
                if (temp) {
                    temp = false;
                    data.Get("onlyBattle", ref temp);
                    if (temp) {
                        this.combatantScope = MenuCombatantScope.Battle;
                    } else {
                        this.combatantScope = MenuCombatantScope.Group;
                    }
                }
            }
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">The schematic that holds the node.</param>
        public override void Execute(VeldaRia.Makinom.Schematics.Schematic schematic) {
            
            // Guards every use of the asset in Change, which reads StoredAsset.Settings without a
            // null check.
            if (this.statusValue.StoredAsset != null) {

                var combatants = this.usedObject.GetCombatants(schematic);
                for (int i = 0; i < combatants.Count; i++) {
                    if (combatants[i] != null) {
                        if (this.combatantScope == MenuCombatantScope.Current) {
                            Change(combatants[i], schematic);
                        } else {
                            // A new list per selected combatant. With Add or Sub, members of a
                            // group shared by several selected combatants receive the change once
                            // per such combatant.
                            System.Collections.Generic.List<Combatant> lst = new System.Collections.Generic.List<Combatant>();
                            combatants[i].Group.GetMembers(this.combatantScope, ref lst);
                            for (int k = 0; k < lst.Count; k++) {
                                Change(lst[k], schematic);
                            }
                        }
                    }
                }
            }

            // Runs whether or not an asset was selected or any combatant was changed.
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Changes the status value of a combatant.
        /// </summary>
        /// <param name="c">The combatant.</param>
        /// <param name="schematic">The schematic that holds the node.</param>
        private void Change(Combatant c, VeldaRia.Makinom.Schematics.Schematic schematic) {

            // Looks up the combatant's own status value for the selected asset's settings; every
            // step below works on that instance.
            StatusValue value = c.Status.Get(this.statusValue.StoredAsset.Settings);

            if (this.init) {
                // The float value is truncated toward zero, so 7.9 initializes to 7 and -7.9 to
                // -7.
                value.InitValue((int)this.value.GetValue(schematic));
            } else {

                int calcValue = 0;
                // Percent of maximum: with a maximum of 200 and a value of 15, 200 × 15 / 100 =
                // 30. With a maximum of 150 and a value of 7 the result is 10.5, which Ceil makes
                // 11 and Floor makes 10. Multiplying before dividing keeps the fraction until
                // rounding.
                if (this.setIn == ValueSetter.Percent) {
                    float max = value.GetMaxValue();
                    max *= this.value.GetValue(schematic);
                    max /= 100.0f;
                    // After GetRounded the int cast truncates toward zero, so an unrounded 10.5
                    // becomes 10 and -10.5 becomes -10.
                    calcValue = (int)VeldaRia.Makinom.ValueHelper.GetRounded(max, this.rounding);
                } else {
                    // A plain cast with no rounding setting, so 14.8 becomes 14 whichever rounding
                    // is selected.
                    calcValue = (int)this.value.GetValue(schematic);
                }

                // The source combatant is set only when useSource is on; otherwise null is passed.
                // The schematic's variables and selected data travel with the change.
                StatusValueChangeSource source = new StatusValueChangeSource(
                    schematic,
                    this.useSource ? this.sourceObject.GetCombatant(schematic) : null, 
                    null,
                    schematic.Variables, 
                    schematic.SelectedData
                    );

                if (this.op == VeldaRia.Makinom.SimpleOperator.Add) {
                    // For values where IsNormal is true, the base value moves by the same amount
                    // before the current value does. Other value types change only their current
                    // value.
                    if (value.IsNormal()) {
                        value.AddBaseValueAccess(calcValue);
                    }
                    // notify and notifyCritical are passed through as given; notifyCritical is
                    // shown in the editor only when notify is on.
                    value.AddValueAccess(calcValue, this.notifyCritical, false, false, this.ignoreLimit, this.ignoreBarrier, this.notify, this.console, source);
                } else if (VeldaRia.Makinom.SimpleOperator.Sub == this.op) {
                    if (value.IsNormal()) {
                        // The negated amount gives Sub its effect: a calcValue of 30 moves both
                        // base and current value by -30.
                        value.AddBaseValueAccess(-calcValue);
                    }
                    value.AddValueAccess(-calcValue, this.notifyCritical, false, false, this.ignoreLimit, this.ignoreBarrier, this.notify, this.console, source);
                } else if (VeldaRia.Makinom.SimpleOperator.Set == this.op) {
                    // Set replaces rather than adds, so for a value where IsNormal is true, both
                    // base and current value end at calcValue.
                    if (value.IsNormal()) {
                        value.SetBaseValueAccess(calcValue);
                    }
                    // This overload takes no equivalent of the two false flags passed in the Add
                    // and Sub calls.
                    value.SetValueAccess(calcValue, this.notifyCritical, this.ignoreLimit, this.ignoreBarrier, this.notify, this.console, source);
                }
            }

            // Called after every change, including the init path and an operator that matches no
            // branch.
            c.Status.MarkStatusBoundsCheck();
        }

        /// <summary>
        /// Gets the node's details.
        /// </summary>
        /// <returns>The node's details.</returns>
        public override string GetNodeDetails() {
            // Joins the asset, operator and value with spaces and adds " %" when setIn is Percent.
            return this.statusValue.ToString() + " " + this.op + " " + this.value.ToString() + (this.setIn == ValueSetter.Percent ? " %" : "");
        }
    }
}

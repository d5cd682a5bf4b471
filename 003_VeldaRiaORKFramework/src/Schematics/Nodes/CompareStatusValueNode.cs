/*
 * Compares a status value of every user combatant against status values of every target combatant,
 * and branches to next on a match or to nextFail otherwise. Execute resolves both combatant lists
 * and hands them to DoCheck, which walks every non-null user/target pair and applies the needed
 * rule. Check handles one pair: it first applies the bestiary knowledge limit, then calls
 * ValueHelper.CheckValue with the target's value as the tested value and user-derived values as
 * the bounds. The comparison can use raw values, the Percent of each value, or a percentage of the
 * user's raw value, and checkOther lets the target side read a different status value than the
 * user side.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Node used to check the status values of combatants against each other.
    /// </summary>
    [EditorHelp("Compare Status Value", "Checks the status values of combatants against each other.\n" +
        "E.g. check if a combatant has less HP than another.\n" +
        "If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Combatant/Status")]
    public class CompareStatusValueNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// The first object selection.
        /// </summary>
        [EditorTitleLabel("User Combatant")]
        public SchematicObjectSelection userObject;

        /// <summary>
        /// The second object selection.
        /// </summary>
        [EditorTitleLabel("Target Combatant")]
        public SchematicObjectSelection targetObject;

        /// <summary>
        /// The status value that will be checked.
        /// </summary>
        [EditorHelp("Status Value", "Select the status value that will be checked.",
            "")]
        [EditorSeparator, EditorTitleLabel("Status Value Settings")]
        public AssetSelection<StatusValueAsset> status;

        /// <summary>
        /// The check type.
        /// </summary>
        [EditorHelp("Check Type", "Checks if the target's status value is equal, " +
            "not equal, less or greater than the user's status value.\n" +
            "Range inclusive checks if the target's status value is between two " +
            "defined status values, including them.\nRange exclusive checks if the " +
            "target's status value is between two defined status values, excluding them.\n" +
            "Approximately checks if the target's status value is equal to the defined " +
            "status value.", "")]
        public ValueCheckType checkType;

        /// <summary>
        /// The second status value that will be used.
        /// </summary>
        [EditorHelp("Status Value 2", "Select the status value used for the check (upper limit).",
            ""), EditorEndCondition]
        public AssetSelection<StatusValueAsset> status2;

        /// <summary>
        /// Determines if the check is forced to ignore the bestiary.
        /// </summary>
        [EditorHelp("Force Knowledge", "Force the check to have all status information " +
            "instead of checking bestiary entries.\nOnly used when a player combatant user checks " +
            "an enemy target.", "")]
        public bool forceKnowledge;

        /// <summary>
        /// The needed selection.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the checked combatants must match.", "")]
        public Needed needed;

        /// <summary>
        /// The value setter.
        /// </summary>
        [EditorHelp("Check In", "Check either in percent of the maximum status value or the actual value.",
            ""), EditorSeparator]
        public ValueSetter checkIn;

        /// <summary>
        /// Determines if a percent value is used.
        /// </summary>
        [EditorHelp("Use Percent Value", "Define a percent value that will be checked.\nE.g. 50 " +
            "to check the target's status value against 50 % of the user's status value.", ""),
            EditorCondition("checkIn", ValueSetter.Percent)]
        public bool usePercentValue;

        /// <summary>
        /// The percent value.
        /// </summary>
        [EditorHelp("Percent Value", "Define the percent value that will be used.", ""),
            EditorCondition("usePercentValue", true), EditorEndCondition(2),
            EditorAutoInit]
        public FloatValue<SchematicObjectSelection> percentValue;

        /// <summary>
        /// Determines if the status will be checked against.
        /// </summary>
        [EditorHelp("Check Other SV", "Check a different status value on the targets.\nE.g. " +
            "comparing the user's HP ('Status Value' setting) to the target's MP " +
            "('Target Status Value' setting).",
            ""), EditorSeparator]
        public bool checkOther;

        /// <summary>
        /// The status value that will be checked against.
        /// </summary>
        [EditorHelp("Target Status Value", "Select the status value that will be checked.",
            ""), EditorCondition("checkOther", true), EditorEndCondition]
        public AssetSelection<StatusValueAsset> targetStatus;

        /// <summary>
        ///  Initializes a new instance of the
        ///  <see cref="VeldaRia.ORKFramework.Schematics.Nodes.CompareStatusValueNode"/> class.
        /// </summary>
        public CompareStatusValueNode()
        {
            // Defaults are an equality check on actual values, all pairs must match, bestiary
            // knowledge is respected, and the same status value is read on both sides.
            this.userObject = new SchematicObjectSelection();
            this.targetObject = new SchematicObjectSelection();
            this.status = new AssetSelection<StatusValueAsset>();
            this.checkType = ValueCheckType.IsEqual;
            this.status2 = new AssetSelection<StatusValueAsset>();
            this.forceKnowledge = false;
            this.needed = Needed.All;
            this.checkIn = ValueSetter.Value;
            this.usePercentValue = false;
            this.checkOther = false;
            this.targetStatus = new AssetSelection<StatusValueAsset>();
        }

        /// <summary>
        /// Executes the schematic node.
        /// </summary>
        /// <param name="schematic">Corresponding schematic.</param>
        public override void Execute(Schematic schematic)
        {
            // If no status value is selected, the && short-circuits, so the combatant lists are
            // never fetched and the node fails directly.
            if (this.status.StoredAsset != null && this.DoCheck(
                this.userObject.GetCombatants(schematic), this.targetObject.GetCombatants(schematic),
                schematic))
            {
                schematic.NodeFinished(this.next);
                return;
            }
            schematic.NodeFinished(this.nextFail);
        }

        /// <summary>
        /// Does the value check.
        /// </summary>
        /// <returns><c>true</c>, if the check was valid, <c>false</c> otherwise.</returns>
        /// <param name="user">Users.</param>
        /// <param name="target">Targets.</param>
        /// <param name="schematic">Schematic.</param>
        private bool DoCheck(List<Combatant> user, List<Combatant> target, Schematic schematic)
        {
            // Pairs every user with every target, so 2 users and 3 targets give up to 6 Check
            // calls. ok starts false, so empty lists, or lists holding only null entries, make the
            // check fail under either needed setting.
            bool ok = false;
            for (int u = 0; u < user.Count; u++)
            {
                if (user[u] != null)
                {
                    for (int t = 0; t < target.Count; t++)
                    {
                        if (target[t] != null)
                        {
                            if (this.Check(user[u], target[t], schematic))
                            {
                                // With Needed.One, the first matching pair settles the result as
                                // true.
                                if (Needed.One == this.needed)
                                {
                                    return true;
                                }
                                else
                                {
                                    // With Needed.All, a match only records that at least one pair
                                    // passed, and the loop keeps going to look for a failing pair.
                                    ok = true;
                                }
                            }
                            else if (Needed.All == this.needed)
                            {
                                // Under Needed.All, any single failing pair ends the check; under
                                // Needed.One, a failing pair is simply passed over.
                                return false;
                            }
                        }
                    }
                }
            }
            // Under Needed.All this is true only when every non-null pair passed and at least one
            // such pair existed; under Needed.One, reaching this line means no pair matched, so ok
            // is still false.
            return ok;
        }

        /// <summary>
        /// Does the check.
        /// </summary>
        /// <returns><c>true</c>, if check was done, <c>false</c> otherwise.</returns>
        /// <param name="user">User.</param>
        /// <param name="target">Target.</param>
        /// <param name="schematic">Schematic.</param>
        private bool Check(Combatant user, Combatant target, Schematic schematic)
        {
            // ok here means the user may see the target's status values; it starts true and is
            // only limited in the bestiary case below.
            bool ok = true;
            // The knowledge limit applies only when forceKnowledge is off, the bestiary is used in
            // battle AI, the user is player controlled and the target is its enemy; all four
            // conditions must hold.
            if (this.forceKnowledge == false
                && ORK.Game.Bestiary.UseInBattleAI == true
                && user.IsPlayerControlled() == true
                && user.IsEnemy(target) == true)
            {
                ok = false;
                // Access is granted again when the target has a bestiary entry that is either
                // complete or has its status values known; with no entry at all, the pair fails.
                if (target.Bestiary != null
                    && (target.Bestiary.IsComplete == true
                        || target.Bestiary.status.statusValues)
                        == true)
                {
                    ok = true;
                }
            }
            // When knowledge is denied, every comparison is skipped and the pair counts as not
            // matching.
            if (ok)
            {
                if (this.checkIn == ValueSetter.Percent)

                {
                    // Percent value mode: the user's actual value is scaled by percentValue, so
                    // user HP 200 with a percent value of 50 gives 100, and the target's actual
                    // value is tested against that.
                    if (this.usePercentValue)
                    {
                        float userValue =
                            user.Status.Get(this.status.StoredAsset.Settings).GetValue()
                            * (this.percentValue.GetValue(schematic) / 100f);
                        // The upper bound stays 0 unless status2 is set and the check type is one
                        // of the two range types; the same percent scales it, so a user status2
                        // value of 80 at 50 percent gives an upper bound of 40.
                        float userValue2 = 0;
                        if (this.status2.StoredAsset != null
                            && (ValueCheckType.RangeInclusive == this.checkType
                                || ValueCheckType.RangeExclusive == this.checkType))
                        {
                            userValue2 =
                                user.Status.Get(this.status2.StoredAsset.Settings).GetValue()
                                * (this.percentValue.GetValue(schematic) / 100f);
                        }
                        // The target side reads targetStatus when checkOther is on and that asset
                        // is set; otherwise it falls back to the same status value as the user
                        // side.
                        if (ValueHelper.CheckValue(
                            target.Status.Get((this.checkOther && this.targetStatus.StoredAsset != null
                            ? this.targetStatus.StoredAsset.Settings
                            : this.status.StoredAsset.Settings)).GetValue(),
                            userValue,
                            userValue2,
                            this.checkType) == true)
                        {
                            return true;
                        }
                    }
                    else if (ValueHelper.CheckValue(
                        target.Status.Get((this.checkOther && this.targetStatus.StoredAsset != null
                        ? this.targetStatus.StoredAsset.Settings
                        : this.status.StoredAsset.Settings)).Percent,
                        user.Status.Get(this.status.StoredAsset.Settings).Percent,
                        this.status2.StoredAsset != null
                        && (ValueCheckType.RangeInclusive == this.checkType
                            || ValueCheckType.RangeExclusive == this.checkType)
                                ? user.Status.Get(this.status2.StoredAsset.Settings).Percent
                                : 0,
                        this.checkType) == true)
                    {
                        // Reached in percent mode without a percent value, where the target's
                        // Percent was tested against the user's Percent and, for range checks with
                        // status2 set, against the user's status2 Percent as the upper bound, so
                        // values such as 30 against 45 are compared.
                        return true;
                    }
                }
                else
                {
                    // Value mode compares actual values directly: a target HP of 80 under a
                    // less-than check against a user HP of 120 passes, and the upper bound again
                    // follows the status2 and range-type rule.
                    if (ValueHelper.CheckValue(
                        target.Status.Get((this.checkOther && this.targetStatus.StoredAsset != null
                        ? this.targetStatus.StoredAsset.Settings
                        : this.status.StoredAsset.Settings)).GetValue(),
                        user.Status.Get(this.status.StoredAsset.Settings).GetValue(),
                        this.status2.StoredAsset != null
                        && (ValueCheckType.RangeInclusive == this.checkType
                            || ValueCheckType.RangeExclusive == this.checkType)
                                ? user.Status.Get(this.status2.StoredAsset.Settings).GetValue()
                                : 0,
                        this.checkType) == true)
                    {
                        return true;
                    }
                }
            }
            // Reached when knowledge was denied or the selected comparison did not pass.
            return false;
        }

        /// <summary>
        /// Gets the node details.
        /// </summary>
        /// <returns>The node details.</returns>
        public override string GetNodeDetails()
        {
            // Lists only the two combatant selections, not the status values or the check type.
            return this.userObject.ToString() + ": " + this.targetObject.ToString();
        }
    }
}

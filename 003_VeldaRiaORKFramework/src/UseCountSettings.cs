/*
 * Holds the settings for a limited use counter and refreshes a caller-owned use count and maximum
 * through ref parameters. ResetUseCount re-evaluates the maximum and refills the count when the
 * reset type matches an enabled trigger. It writes -1 to both counts when counting is disabled.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// The use count settings class.
    /// </summary>
    public class UseCountSettings : BaseData
    {
        #region public fields

        [EditorHelp("Use Count", "Using is limited to a defined number of uses.\n"
                    + "The use count can be auto reset and also changed using schematics.\n"
                    + "Each use reduces the available uses by 1.", "")]
        public bool use = false;

        /// <summary>
        /// Evaluated on every matching reset and truncated to an int, so 3.7 gives a maximum of 3.
        /// </summary>
        [EditorHelp("Maximum Uses", "The maximum number of uses.")]
        [EditorAutoInit]
        public FloatValue<GameObjectSelection> maxUses;

        [EditorHelp("Only In Battle", "Uses are only consumed when the combatant is in battle.", "")]
        [EditorCondition("use", true)]
        [EditorAutoInit]
        public bool onlyInBattle = false;

        /// <summary>
        /// Read at reset time: a count already above the newly evaluated maximum is kept instead of
        /// being lowered.
        /// </summary>
        [EditorHelp("Allow Overcount", "The available use count can exceed the maximum use count (e.g. through schematics).", "")]
        public bool allowOvercount = false;

        [EditorHelp("Battle Start", "Resets to the max use count when starting a battle.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Auto Reset")]
        public bool resetOnBattleStart = false;

        [EditorHelp("Battle End", "Resets to the max use count when ending a battle.", "")]
        public bool resetOnBattleEnd = false;

        [EditorHelp("Turn Start", "Resets to the max use count when starting the combatant's turn.", "")]
        public bool resetOnTurnStart = false;

        [EditorHelp("Turn End", "Resets to the max use count when ending the combatant's turn.", "")]
        [EditorEndCondition]
        public bool resetOnTurnEnd = false;

        #endregion

        #region public methods

        /// <summary>
        /// Resets the use count.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="resetType">The type of the reset.</param>
        /// <param name="useCount">Use count.</param>
        /// <param name="maxUseCount">Max use count.</param>
        /// <param name="localVariables">The local variables.</param>
        /// <param name="selectedData">The selected data.</param>
        public void ResetUseCount(Combatant user, UseCountResetType resetType, ref int useCount, ref int maxUseCount, VariableHandler localVariables, SelectedDataHandler selectedData)
        {
            // With use off, both refs are overwritten with -1 whatever the reset type.
            if (this.use)
            {
                // All always resets, Ignore never; any other type resets only when its own toggle is on.
                if (UseCountResetType.All == resetType
                    || ((this.resetOnBattleStart && UseCountResetType.BattleStart == resetType)
                        || (this.resetOnBattleEnd && UseCountResetType.BattleEnd == resetType)
                        || (this.resetOnTurnStart && UseCountResetType.TurnStart == resetType)
                        || (this.resetOnTurnEnd && UseCountResetType.TurnEnd == resetType)))
                {
                    // The maximum is recomputed at each reset, so a changing value takes effect
                    // from the next reset; a DataCall is built only when maxUses needs one.
                    maxUseCount = (int)this.maxUses.GetValue(this.maxUses.NeedsCall ? new DataCall(user, localVariables, selectedData) : null);
                    // Without overcount the count always becomes the maximum. With it, only a
                    // lower count is raised; e.g. with a maximum of 5, a count of 2 becomes 5 and
                    // a count of 7 stays 7.
                    if (!this.allowOvercount || useCount < maxUseCount)
                    {
                        useCount = maxUseCount;
                    }
                }
            }
            else
            {
                // Both the count and the maximum become -1.
                useCount = -1;
                maxUseCount = -1;
            }
        }

        #endregion
    }
}

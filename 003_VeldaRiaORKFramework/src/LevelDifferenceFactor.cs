/*
 * Holds one level-difference entry: an integer level gap, the experience multiplier to apply for
 * that gap, and a rounding mode. GetExperience reads only the factor and the rounding. Which entry
 * applies to a given gap is left to the caller, so levelDifference serves only to identify the
 * entry.
 */
namespace VeldaRia.ORKFramework
{
    using Makinom;
    /// <summary>
    /// Level difference factor.
    /// </summary>
    public class LevelDifferenceFactor : BaseData
    {
        /// <summary>
        /// Level difference.
        /// </summary>
        [EditorHelp("Level Difference", "Set the difference between the levels to use the defined factor."
            + "\nNegative values define the player having a lower level, positive values define the player having a higher level."
            + "\nE.g.: 0 is equal level, -1 is one level below, 5 is five level above.", "")]
        public int levelDifference = 0;
        /// <summary>
        /// The factor.
        /// </summary>
        [EditorHelp("Factor", "Set the factor that will be used for the defined level difference."
            + "\nE.g. 1 is 100 %, 1.5 is 150 %, 0.75 is 75 %."
            , "")]
        [EditorLimit(0, false)]
        public float factor = 1;
        /// <summary>
        /// The rounding mode.
        /// </summary>
        [EditorHelp("Rounding", "Rounds the experience value after multiplying with the level difference factor."
            + "\n- Default: Uses the default rounding defined in 'Game > Game Settings'."
            + "\n- None: No rounding (same as 'Floor')."
            + "\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15)."
            + "\n- Floor: The value will be rounded down (e.g. 14.8 will become 14)."
            + "\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15)."
            , "")]
        public Rounding rounding = Rounding.Default;

        /// <summary>
        /// Gets the experience.
        /// </summary>
        /// <returns>The experience.</returns>
        /// <param name="exp">Exp.</param>
        public int GetExperience(int exp)
        {
            // Multiplies in float, rounds through ValueHelper with the chosen mode, then casts to
            // int. For example, 19 exp with factor 0.75 gives 14.25, which Ceil turns into 15 and
            // Floor into 14. A factor of 1 returns the exp unchanged.
            return (int)ValueHelper.GetRounded(exp * this.factor, this.rounding);
        }
    }
}

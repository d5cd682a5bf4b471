/*
 * Describes a random number range with a rounding mode: GetValue draws a value between min and max
 * and rounds it, and ToString shows the range as text.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class RandomFloat : BaseData
	{
		[EditorHelp("Minimum Random", "The minimum random value (inclusive).")]
		public float min = 0f;
		[EditorHelp("Maximum Random", "The maximum random value (inclusive).")]
		[EditorLimit("min", false)]
		public float max = 0f;
		
		[EditorHelp("Rounding", "Rounds the random value.\n" +
                                        "- Default: Uses the default rounding defined in 'Game > Game Settings'.\n" +
                                        "- None: No rounding.\n" +
                                        "- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n" +
                                        "- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n" +
                                        "- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).")]
		public Rounding rounding = Rounding.Default;

		public RandomFloat()
		{
		}

		public RandomFloat(float min, float max)
		{
			this.min = min;
			this.max = max;
		}

		/// <summary>
		/// For example, new RandomFloat(1.5f, 3f) prints as 1.5~3.
		/// </summary>
		public override string ToString()
		{
			return min + "~" + max;
		}

		public float GetValue()
		{
			// Rounding is applied after the draw, so with Floor a draw of 14.8 returns 14 and with
			// Ceil a draw of 14.2 returns 15.
			return ValueHelper.GetRounded(UnityWrapper.Range(min, max), rounding);
		}
	}
}

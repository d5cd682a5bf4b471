using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Level check class.
	/// </summary>
	public class LevelValueCheck : BaseValueCheck
	{
		#region Values

		/// <summary>
		/// The value check type.
		/// </summary>
		[EditorHelp("Check Type", "Select the used level check:\n" +
			"- Is Equal: The level is equal to the defined check value (==).\n" +
			"- Not Equal: The level is not equal to the defined check value (!=).\n" +
			"- Is Less: The level is less (smaller) than the defined check value (<).\n" +
			"- Is Less Equal: The level is equal or less (smaller) than the defined check value (<=).\n" +
			"- Is Greater: The level is greater (bigger) than the defined check value (>).\n" +
			"- Is Greater Equal: The level is equal or greater (bigger) than the defined check value (>=).\n" +
			"- Range Inclusive: The level is between the two defined check values, including the values (>= v1, <= v2).\n" +
			"- Range Exclusive: The level is between the two defined check values, excluding the values (> v1, < v2).\n" +
			"- Range Inclusive Lower: The level is between the two defined check values, including value 1, excluding value 2 (>= v1, < v2).\n" +
			"- Range Inclusive Upper: The level is between the two defined check values, excluding value 1, including value 2 (> v1, <= v2).\n" +
			"- Approximately: The level is approximately equal to the defined check value, best used for float value equality checks (==).\n" +
			"- Not Approximately: The level is not approximately equal to the defined check value, best used for float value inequality checks (!=).", "")]
		[EditorHide]
		public ValueCheckType type = ValueCheckType.IsEqual;
		
		/// <summary>
		/// The check value.
		/// </summary>
		[EditorHelp("Check Value", "The value used for the check.\nIn range inclusive/exclusive checks, this is the lower limit.", "")]
		[EditorLimit (1f, false)]
		[EditorIndent]
		public int value = 0;
		
		/// <summary>
		/// The upper check value.
		/// </summary>
		[EditorHelp("Check Value 2", "The value used for the check (upper limit).", "")]
		[EditorLimit ("value", false)]
		[EditorCondition ("type", ValueCheckType.RangeInclusive)]
		[EditorCondition ("type", ValueCheckType.RangeExclusive)]
		[EditorCondition ("type", ValueCheckType.RangeInclusiveLower)]
		[EditorCondition ("type", ValueCheckType.RangeInclusiveUpper)]
		[EditorEndCondition]
		[EditorIndent]
		public int value2 = 1;
		#endregion

		#region Constructors & Destructor
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public LevelValueCheck() : base()
		{

		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="value">Level value.</param>
		public LevelValueCheck (int value)
        {
            this.value = value;
        }

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="type">Value check type.</param>
		/// <param name="value">Level value.</param>
		/// <param name="value2">Check value 2.</param>
		public LevelValueCheck(ValueCheckType type, int value, int value2 = 0) : base()
		{
			this.type = type;
			this.value = value;
			this.value2 = value2;
		}
        #endregion

        #region Check Type
		/// <summary>
		/// Gets or sets the check type.
		/// </summary>
		/// <value>The check type.</value>
		public override ValueCheckType CheckType
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }
        #endregion

        #region Functions + Misc

        #region GetLevels
		/// <summary>
		/// Gets the minimum level, related to the check.
		/// </summary>
		/// <returns>The min level.</returns>
		public virtual int GetMinLevel()
		{
			// Level 1 is the fallback for check types not listed here.
			int level = 1;
			if (this.type == ValueCheckType.IsEqual ||
			    ValueCheckType.Approximately == this.type)
			{
				level = this.value;
			}
			else if (ValueCheckType.IsLess == this.type)
			{
				// Unity's integer Random.Range excludes its upper bound, so this picks from 1 to
				// value - 1. For example, value 5 gives 1 to 4.
				level = UnityEngine.Random.Range(1, this.value);
			}
			else if (ValueCheckType.IsLessEqual == this.type)
			{
				level = UnityEngine.Random.Range(1, this.value + 1);
			}
			else if (ValueCheckType.IsGreater == this.type)
			{
				level = this.value + 1;
			}
			else if (ValueCheckType.IsGreaterEqual == this.type)
			{
				level = this.value;
			}
			else if (ValueCheckType.NotEqual == this.type ||
				ValueCheckType.NotApproximately == this.type)
			{
				// For value 1 this gives 2. Any higher value keeps the default 1, which already
				// differs from it.
				if (this.value <= 1)
				{
					level = this.value + 1;
				}
			}
			else if (ValueCheckType.RangeInclusive == this.type)
			{
				level = UnityEngine.Random.Range(this.value, this.value2 + 1);
			}
			else if (ValueCheckType.RangeExclusive == this.type)
			{
				// The range from value + 1 up to value2 - 1 must not be empty. For example, value
				// 3 and value2 5 always give 4.
				level = UnityEngine.Random.Range(this.value + 1, this.value2);
			}
			else if (ValueCheckType.RangeInclusiveLower == this.type)
			{
				level = UnityEngine.Random.Range(this.value, this.value2);
			}
			else if (ValueCheckType.RangeInclusiveUpper == this.type)
			{
				level = UnityEngine.Random.Range(this.value + 1, this.value2 + 1);
			}
			return level;
		}
		
		/// <summary>
		/// Gets the level, related to the check.
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="max">Max level.</param>
		public virtual int GetLevel(int max)
		{
			// The result is capped at max at the end, so ranges above max collapse to max.
			int level = 1;
			if (this.type == ValueCheckType.IsEqual ||
				ValueCheckType.Approximately == this.type)
			{
				level = this.value;
			}
			else if (ValueCheckType.IsLess == this.type)
			{
				level = UnityEngine.Random.Range(1, this.value);
			}
			else if (ValueCheckType.IsLessEqual == this.type)
			{
				level = UnityEngine.Random.Range(1, this.value + 1);
			}
			else if (ValueCheckType.IsGreater == this.type)
			{
				// This draws from value + 1 up to max inclusive. If value is at least max, the cap
				// below returns max.
				level = UnityEngine.Random.Range(this.value + 1, max + 1);
			}
			else if (ValueCheckType.IsGreaterEqual == this.type)
			{
				level = UnityEngine.Random.Range(this.value, max + 1);
			}
			else if (ValueCheckType.NotEqual == this.type ||
				ValueCheckType.NotApproximately == this.type)
			{
				// A draw that hits the excluded value is moved one step away: up when at 1,
				// otherwise down. For example, max 5 and value 3 turn a draw of 3 into 2.
				level = UnityEngine.Random.Range(1, max + 1);
				if (level == this.value)
				{
					if (level <= 1)
					{
						return level + 1;
					}
					return level - 1;
				}
			}
			else if (ValueCheckType.RangeInclusive == this.type)
			{
				level = UnityEngine.Random.Range(this.value, this.value2 + 1);
			}
			else if (ValueCheckType.RangeExclusive == this.type)
			{
				level = UnityEngine.Random.Range(this.value + 1, this.value2);
			}
			else if (ValueCheckType.RangeInclusiveLower == this.type)
			{
				level = UnityEngine.Random.Range(this.value, this.value2);
			}
			else if (ValueCheckType.RangeInclusiveUpper == this.type)
			{
				level = UnityEngine.Random.Range(this.value + 1, this.value2 + 1);
			}

			// The cap applies to every check type, including an exact equal value above max.
			return Mathf.Min(level, max);
		}
		#endregion

		/// <summary>
		/// Performs the check.
		/// </summary>
		/// <returns><c>true</c>, if the level meets the check, <c>false</c> otherwise.</returns>
		/// <param name="checkValue">Level.</param>
		public virtual bool Check(int checkValue)
		{
			return ValueHelper.CheckValue (checkValue, this.value, this.value2,
				this.type);
		}

		/// <summary>
		/// Performs the check.
		/// </summary>
		/// <returns><c>true</c>, if the level meets the check, <c>false</c> otherwise.</returns>
		/// <param name="checkValue">Level.</param>
		/// <param name="offset">Offset value.</param>
		/// <param name="call">Data call.</param>
		public virtual bool Check(int checkValue, int offset, IDataCall call)
		{
			// The offset shifts both bounds, so a range of 2 to 4 with offset 1 checks 3 to 5. The
			// call parameter is not used.
			return ValueHelper.CheckValue (checkValue, this.value + offset, this.value2 + offset,
				this.type);
		}
		#endregion
		
		#region ISetting implementation

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.LevelValueCheck"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.LevelValueCheck"/>.</returns>
		public override string ToString()
        {
            // Only the two plain range types show the second value. The lower and upper variants
            // print just the first.
            return this.type.ToString() + " " + this.value +
                ((ValueCheckType.RangeInclusive == this.type || ValueCheckType.RangeExclusive == this.type) ?
                    " ~ " + this.value2 : "");
        }
        #endregion
	}
}

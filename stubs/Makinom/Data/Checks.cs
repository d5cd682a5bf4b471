// Stand-in for the base framework (VeldaRia.Makinom): value checks (is equal, less, greater, ranges...).
using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Base of value checks: the check type and the comparison of a value with check values.
	/// </summary>
	public abstract class BaseValueCheck : BaseData
	{
		/// <summary>
		/// The used check type.
		/// </summary>
		public abstract ValueCheckType CheckType
		{
			get;
			set;
		}

		/// <summary>
		/// True if the check type uses two check values (a range).
		/// </summary>
		public virtual bool IsRangeCheck
		{
			get
			{
				return this.CheckType == ValueCheckType.RangeInclusive ||
					this.CheckType == ValueCheckType.RangeExclusive ||
					this.CheckType == ValueCheckType.RangeInclusiveLower ||
					this.CheckType == ValueCheckType.RangeInclusiveUpper;
			}
		}

		/// <summary>
		/// Compares a value with the check values using the check type.
		/// </summary>
		public static bool Check(ValueCheckType type, float value, float check, float check2)
		{
			switch(type)
			{
				case ValueCheckType.IsEqual: return value == check;
				case ValueCheckType.NotEqual: return value != check;
				case ValueCheckType.IsLess: return value < check;
				case ValueCheckType.IsLessEqual: return value <= check;
				case ValueCheckType.IsGreater: return value > check;
				case ValueCheckType.IsGreaterEqual: return value >= check;
				case ValueCheckType.RangeInclusive: return value >= check && value <= check2;
				case ValueCheckType.RangeExclusive: return value > check && value < check2;
				case ValueCheckType.RangeInclusiveLower: return value >= check && value < check2;
				case ValueCheckType.RangeInclusiveUpper: return value > check && value <= check2;
				case ValueCheckType.Approximately: return Math.Abs(value - check) < 0.0001f;
				case ValueCheckType.NotApproximately: return Math.Abs(value - check) >= 0.0001f;
			}
			return false;
		}

		/// <summary>
		/// Text of a check, e.g. "IsLess 5" or "RangeInclusive 1 - 3".
		/// </summary>
		public static string GetText(ValueCheckType type, string check, string check2)
		{
			if(type == ValueCheckType.RangeInclusive || type == ValueCheckType.RangeExclusive ||
				type == ValueCheckType.RangeInclusiveLower || type == ValueCheckType.RangeInclusiveUpper)
			{
				return type + " " + check + " - " + check2;
			}
			return type + " " + check;
		}
	}

	/// <summary>
	/// A check against fixed float values.
	/// </summary>
	public class ValueCheck : BaseValueCheck
	{
		[EditorHelp("Check Type", "Select the used check.", "")]
		public ValueCheckType type = ValueCheckType.IsEqual;

		[EditorHelp("Check Value", "The value used for the check.\nIn range checks, this is the lower limit.", "")]
		public float value = 0;

		[EditorHelp("Check Value 2", "The value used for the check (upper limit).", "")]
		public float value2 = 0;

		public ValueCheck()
		{
		}

		public ValueCheck(ValueCheckType type, float value, float value2)
		{
			this.type = type;
			this.value = value;
			this.value2 = value2;
		}

		public override ValueCheckType CheckType
		{
			get { return this.type; }
			set { this.type = value; }
		}

		/// <summary>
		/// Checks a value.
		/// </summary>
		public virtual bool Check(float value)
		{
			return BaseValueCheck.Check(this.type, value, this.value, this.value2);
		}

		public override string ToString()
		{
			return BaseValueCheck.GetText(this.type, this.value.ToString(), this.value2.ToString());
		}
	}

	/// <summary>
	/// A check against float values that can come from value types.
	/// </summary>
	public class ValueCheck<T> : BaseValueCheck
	{
		[EditorHelp("Check Type", "Select the used check.", "")]
		public ValueCheckType type = ValueCheckType.IsEqual;

		[EditorHelp("Check Value", "The value used for the check.\nIn range checks, this is the lower limit.", "")]
		public FloatValue<T> value = new FloatValue<T>();

		[EditorHelp("Check Value 2", "The value used for the check (upper limit).", "")]
		public FloatValue<T> value2 = new FloatValue<T>();

		public ValueCheck()
		{
		}

		public ValueCheck(ValueCheckType type, float value, float value2)
		{
			this.type = type;
			this.value = new FloatValue<T>(value);
			this.value2 = new FloatValue<T>(value2);
		}

		public override ValueCheckType CheckType
		{
			get { return this.type; }
			set { this.type = value; }
		}

		/// <summary>
		/// True if a check value needs a call.
		/// </summary>
		public virtual bool NeedsCall
		{
			get
			{
				return this.value.NeedsCall ||
					(this.IsRangeCheck && this.value2 != null && this.value2.NeedsCall);
			}
		}

		/// <summary>
		/// Checks a value, the check values are taken from the call.
		/// </summary>
		public virtual bool Check(float value, IDataCall call)
		{
			return BaseValueCheck.Check(this.type, value, this.value.GetValue(call),
				this.IsRangeCheck && this.value2 != null ? this.value2.GetValue(call) : 0);
		}

		public override string ToString()
		{
			return BaseValueCheck.GetText(this.type, this.value.ToString(),
				this.value2 != null ? this.value2.ToString() : "");
		}
	}

	/// <summary>
	/// A value check that leads to a next node when it is valid.
	/// </summary>
	public class ValueCheckNextNode<T> : ValueCheck<T>
	{
		[EditorHide]
		public int next = -1;

		public ValueCheckNextNode()
		{
		}
	}

	/// <summary>
	/// Check of a text.
	/// </summary>
	public enum StringValueCheck
	{
		IsEqual,
		NotEqual,
		Contains,
		NotContains,
		StartsWith,
		EndsWith
	}
}

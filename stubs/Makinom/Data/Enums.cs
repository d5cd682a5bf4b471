// Stand-in for the base framework (VeldaRia.Makinom): the enumerations of the data layer
// (checks, operators, list and variable changes, rounding, number formats).

namespace VeldaRia.Makinom
{
	/// <summary>
	/// How many of a list of conditions must be valid.
	/// </summary>
	public enum Needed
	{
		All,
		One
	}

	/// <summary>
	/// Simple operator of a value change.
	/// </summary>
	public enum SimpleOperator
	{
		Add,
		Sub,
		Set
	}

	/// <summary>
	/// Set a value directly or as percent.
	/// </summary>
	public enum ValueSetter
	{
		Value,
		Percent
	}

	/// <summary>
	/// Rounding of a float value.
	/// </summary>
	public enum Rounding
	{
		Default,
		None,
		Ceil,
		Floor,
		Round
	}

	/// <summary>
	/// Number type of a number format.
	/// </summary>
	public enum NumberFormatType
	{
		Int,
		Float
	}

	/// <summary>
	/// How a formatted number is changed before it is displayed.
	/// </summary>
	public enum NumberFormatManipulator
	{
		None,
		Operator,
		Formula
	}

	/// <summary>
	/// Add or remove.
	/// </summary>
	public enum SimpleChangeType
	{
		Add,
		Remove
	}

	/// <summary>
	/// Change of a list (e.g. selected data).
	/// </summary>
	public enum ListChangeType
	{
		Add,
		Remove,
		Set,
		Clear
	}

	/// <summary>
	/// Include a kind of entry, exclude it, or use only it.
	/// </summary>
	public enum IncludeCheckType
	{
		Yes,
		No,
		Only
	}

	/// <summary>
	/// Comparison of a value check.
	/// </summary>
	public enum ValueCheckType
	{
		IsEqual,
		NotEqual,
		IsLess,
		IsLessEqual,
		IsGreater,
		IsGreaterEqual,
		RangeInclusive,
		RangeExclusive,
		RangeInclusiveLower,
		RangeInclusiveUpper,
		Approximately,
		NotApproximately
	}

	/// <summary>
	/// Range check of a value.
	/// </summary>
	public enum RangeCheckType
	{
		None,
		InRange,
		OutOfRange
	}

	/// <summary>
	/// Type of variables that are removed or watched.
	/// </summary>
	public enum VariableRemoveType
	{
		All,
		String,
		Bool,
		Int,
		Float,
		Vector3
	}

	/// <summary>
	/// Type of a variable.
	/// </summary>
	public enum VariableType
	{
		String,
		Bool,
		Int,
		Float,
		Vector3,
		Vector3Axis
	}

	/// <summary>
	/// How multiple float values are combined.
	/// </summary>
	public enum MultiFloatValueUse
	{
		Add,
		Average
	}
}

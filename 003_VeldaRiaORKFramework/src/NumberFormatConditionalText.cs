/*
 * Pairs a value check with a number format; a value that passes the check is formatted with this
 * format. The default check is "greater than 1000".
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Number format conditional text.
	/// </summary>
	public class NumberFormatConditionalText : BaseData
	{

		[EditorHelp("Value Check", "This format is used when the displayed value is valid for this check.")]
		public ValueCheck valueCheck = new ValueCheck(ValueCheckType.IsGreater, 1000f, 0f);
		
		[EditorSeparator]
		public NumberFormatText format = new NumberFormatText();
	}
}

using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Advanced number format that uses the default format or a conditional format, based on value checks.
	/// </summary>
	public class AdvancedNumberFormat : BaseData
	{
		/// <summary>
		/// Used when no conditional format matches, including when the array is empty.
		/// </summary>
		public NumberFormatText defaultFormat = new NumberFormatText();

		[EditorArray("Add Conditional Format", "Adds a conditional format for values matching a defined value check.\n"
			+ "Checks in defined order, using first found match.", "",
			"Remove", "Removes this conditional format.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Conditional Format",
				"A conditional format defines a separate format to be used for values matching a defined value check.\n"
					+ "E.g. use separate formats for values above 1000, above 1000000, etc.",
			"" })]
		public NumberFormatConditionalText[] conditionalFormat = new NumberFormatConditionalText[0];


		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedNumberFormat"/> class.
		/// </summary>
		public AdvancedNumberFormat()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedNumberFormat"/> class.
		/// </summary>
		/// <param name="type">Type.</param>
		public AdvancedNumberFormat(NumberFormatType type)
		{
			// A float type also switches the default format to one decimal place.
			this.defaultFormat = new NumberFormatText(type);
		}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// compatibility
			if (data.Contains<int>("type"))
			{
				// Data holding an int "type" key uses the older flat layout, so the same data is
				// also loaded into the default format.
				this.defaultFormat.SetData(data);
			}
		}
		#region GET
		/// <summary>
		/// Formats the given int data.
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="value">Value.</param>
		public virtual string FormatInt(int value)
		{
			// The first matching check wins, so narrower conditions must come before broader ones,
			// e.g. "above 1000000" before "above 1000".
			for (int i = 0; i < this.conditionalFormat.Length; i++)
			{
				if (this.conditionalFormat[i].valueCheck.Check(value))
				{
					return this.conditionalFormat[i].format.FormatInt(value);
				}
			}
			
			return this.defaultFormat.FormatInt(value);
		}
		
		/// <summary>
		/// Formats the given float data.
		/// </summary>
		/// <returns>The float.</returns>
		/// <param name="value">Value.</param>
		public virtual string FormatFloat(float value)
		{
			// Same first-match order as FormatInt, with the value checked as a float.
			for (int i = 0; i < this.conditionalFormat.Length; i++)
			{
				if (this.conditionalFormat[i].valueCheck.Check(value))
				{
					return this.conditionalFormat[i].format.FormatFloat(value);
				}
			}
			
			return this.defaultFormat.FormatFloat(value);
		}
		#endregion
	}
}

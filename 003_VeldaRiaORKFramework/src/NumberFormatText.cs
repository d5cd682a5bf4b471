/*
 * Turns an int or float into display text. An optional manipulation is applied first, either a
 * float operator with a value or a formula asset. The result is then formatted as an int or a
 * float with a .NET format string and inserted for <value> in formatText. FormatInt and
 * FormatFloat only do that outer replacement, while DoFormatInt and DoFormatFloat pick the branch
 * from type and manipulator. For the Int type, manipulated results are cast with (int), which
 * truncates toward zero, but unmanipulated floats go through Convert.ToInt32, which rounds.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Number format text.
	/// </summary>
	public class NumberFormatText : BaseData
	{
		/// <summary>
		/// Only read when manipulator is Operator; the EditorCondition shows it in the editor only
		/// in that case.
		/// </summary>
		[EditorCondition("manipulator", NumberFormatManipulator.Operator)]
		[EditorAutoInit]
		public FloatOperator floatOperator;

		[EditorHelp("Value", "The value used to change the formatting value.")]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> operatorValue;

		[EditorHelp("Formula", "Select the formula that will be used.\n"
			+ "The value that will be formatted is used as initial value, the player is used as user and target.")]
		[EditorCondition("manipulator", NumberFormatManipulator.Formula)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<FormulaAsset> formula;

		/// <summary>
		/// string.Replace substitutes every occurrence of &lt;value&gt;. For example, a template of
		/// "x&lt;value&gt;" with the value 5 and format "0" gives "x5".
		/// </summary>
		[EditorHelp("Format Text", "The text used to display the value.", "")]
		[EditorLabel("<value> = the formatted value")]
		[EditorWidth(true)]
		public string formatText = "<value>";
		
		[EditorHelp("Format Type", "Select which number formatting should be used:\n"
			+ "- Int: Format as an integer value (whole number, e.g. '0').\n"
			+ "- Float: Format as a float value (e.g. '0.0')")]
		public NumberFormatType type = NumberFormatType.Int;

		/// <summary>
		/// A .NET numeric format string passed to ToString. "0" writes whole numbers and "0.0"
		/// writes one decimal, so 2.46 becomes "2.5".
		/// </summary>
		[EditorHelp("Value Format", "The format used to display the value ('<value>' text code).", "")]
		[EditorWidth(true)]
		public string format = "0";

		/// <summary>
		/// Selects the branch in DoFormatInt and DoFormatFloat. Choosing Formula with no stored
		/// asset falls back to plain formatting of the unmanipulated value.
		/// </summary>
		[EditorHelp("Manipulator", "Select if and how the displayed value will be manipulated before formatting:\n"
			+ "- None: No manipulation.\n"
			+ "- Operator: Uses a simple operation with a defined value (e.g. divide by 10).\n"
			+ "- Formula: Uses a defined formula with the value used as initial value.")]
		public NumberFormatManipulator manipulator = NumberFormatManipulator.None;


		/// <summary>
		/// Initializes a new instance of the <see cref="NumberFormatText"/> class.
		/// </summary>
		public NumberFormatText()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="NumberFormatText"/> class.
		/// </summary>
		/// <param name="type">Type.</param>
		public NumberFormatText(NumberFormatType type)
		{
			this.type = type;
			
			// Float types get a one-decimal default, so a float format does not start out showing
			// whole numbers only.
			if (NumberFormatType.Float == this.type)
			{
				this.format = "0.0";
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
			return this.formatText.Replace("<value>", this.DoFormatInt(value));
		}
		
		/// <summary>
		/// Formats the given int data.
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="value">Value.</param>
		protected virtual string DoFormatInt(int value)
		{
			if (this.type == NumberFormatType.Int)
			{
				if (NumberFormatManipulator.None == this.manipulator)
				{
					return value.ToString(this.format);
				}
				else if (NumberFormatManipulator.Operator == this.manipulator)
				{
					// The operator result is cast to int, which truncates. If the operator divides
					// by 10, the value 15 gives 1.5 and is shown as "1". A new DataCall is created
					// only when operatorValue.NeedsCall is true; otherwise null is passed.
					return ((int)this.floatOperator.Use(value,
						this.operatorValue.GetValue(this.operatorValue.NeedsCall ? new DataCall() : null)))
						.ToString(this.format);
				}
				else if (NumberFormatManipulator.Formula == this.manipulator)
				{
					if (this.formula.StoredAsset != null)
					{
						// The formula receives the value as its initial value and the active
						// group's leader as both user and target.
						return ((int)this.formula.StoredAsset.Settings.Calculate(
							new FormulaCall(value,
								ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader))).ToString(this.format);
					}
				}
				
				// Reached when no branch above returned, such as Formula with no stored asset, and
				// formats the raw value.
				return value.ToString(this.format);
			}
			else // NumberFormatType.Float
			{
				if (NumberFormatManipulator.None == this.manipulator)
				{
					// The int is widened to float so that a float format such as "0.0" applies; 3
					// becomes "3.0".
					return ((float)value).ToString(this.format);
				}
				else if (NumberFormatManipulator.Operator == this.manipulator)
				{
					return this.floatOperator.Use(value,
						this.operatorValue.GetValue(this.operatorValue.NeedsCall ? new DataCall() : null))
						.ToString(this.format);
				}
				else if (NumberFormatManipulator.Formula == this.manipulator)
				{
					if (this.formula.StoredAsset != null)
					{
						return this.formula.StoredAsset.Settings.Calculate(
							new FormulaCall(value,
								ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader)).ToString(this.format);
					}
				}
				
				return ((float)value).ToString(this.format);
			}
		}
		
		/// <summary>
		/// Formats the given float data.
		/// </summary>
		/// <returns>The float.</returns>
		/// <param name="value">Value.</param>
		public virtual string FormatFloat(float value)
		{
			return this.formatText.Replace("<value>", this.DoFormatFloat(value));
		}
		
		/// <summary>
		/// Formats the given float data.
		/// </summary>
		/// <returns>The float.</returns>
		/// <param name="value">Value.</param>
		protected virtual string DoFormatFloat(float value)
		{
			if (this.type == NumberFormatType.Int)
			{
				if (NumberFormatManipulator.None == this.manipulator)
				{
					// Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4. The
					// manipulated branches below truncate instead, so 2.7 there would show as 2.
					return Convert.ToInt32(value).ToString(this.format);
				}
				else if (NumberFormatManipulator.Operator == this.manipulator)
				{
					return ((int)this.floatOperator.Use(value,
						this.operatorValue.GetValue(this.operatorValue.NeedsCall ? new DataCall() : null)))
						.ToString(this.format);
				}
				else if (NumberFormatManipulator.Formula == this.manipulator)
				{
					if (this.formula.StoredAsset != null)
					{
						return ((int)this.formula.StoredAsset.Settings.Calculate(
							new FormulaCall(value,
								ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader))).ToString(this.format);
					}
				}
				
				return Convert.ToInt32(value).ToString(this.format);
			}
			else // NumberFormatType.Float
			{
				if (NumberFormatManipulator.None == this.manipulator)
				{
					return value.ToString(this.format);
				}
				else if (NumberFormatManipulator.Operator == this.manipulator)
				{
					return this.floatOperator.Use(value,
						this.operatorValue.GetValue(this.operatorValue.NeedsCall ? new DataCall() : null))
						.ToString(this.format);
				}
				else if (NumberFormatManipulator.Formula == this.manipulator)
				{
					if (this.formula.StoredAsset != null)
					{
						return this.formula.StoredAsset.Settings.Calculate(
							new FormulaCall(value,
								ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader)).ToString(this.format);
					}
				}
				
				return value.ToString(this.format);
			}
		}
		#endregion
	}
}

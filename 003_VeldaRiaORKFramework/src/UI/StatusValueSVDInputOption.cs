using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Status value type. Gives points based on that status value.
	/// Key or manual input of a value (non-negative number).
	/// </summary>
	[EditorSettingInfo(
		"Status Value",
		"Changes a status value.")]
	public class StatusValueSVDInputOption<T> : BaseSVDInputOption<T>
		where T : IObjectSelection, new()
	{
		/// <summary>
		/// Use a minimum?
		/// </summary>
		[EditorHelp("Use Minimum",
			"Use a minimum value for the input."
			+ "\nThe minimum value can't exceed the status value's minimum value."
			+ "\nIf disabled, the status value's minimum value is used.",
			"")]
		[EditorSeparator]
		[EditorTitleLabel("Minimum Value")]
		public bool useMinimum = false;

		/// <summary>
		/// The minimum value that will be used.
		/// </summary>
		[EditorHelp("Minimum Value",
			"The minimum value that will be used.")]
		[EditorCondition("useMinimum", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<T> minValue;

		/// <summary>
		/// Use a maximum?
		/// </summary>
		[EditorHelp("Use Maximum",
			"Use a maximum value for the input."
			+ "\nThe maximum value can't exceed the status value's maximum value."
			+ "\nIf disabled, the status value's maximum value is used.",
			"")]
		[EditorSeparator]
		[EditorTitleLabel("Maximum Value")]
		public bool useMaximum = false;

		/// <summary>
		/// The maximum value that will be used.
		/// </summary>
		[EditorHelp("Maximum Value",
			"The maximum value that will be used.")]
		[EditorCondition("useMaximum", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<T> maxValue;

		/// <summary>
		/// The status value.
		/// </summary>
		[EditorHelp("Status Value",
			"Select the status value that will be changed by this input." 
			+ "\nOnly 'Normal' type status values can be used.",
			"")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status
			= new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// Can the stats be decreased further than its current value.
		/// </summary>
		[EditorHelp("Can Decrease",
			"The status value can be decreased further than its current value,"
			+ " adding additional distribution points."
			+ "\nIf disabled, the status value can only be decreased until it"
			+ " reaches its current value.",
			"")]
		public bool canDecrease = false;

		/// <summary>
		/// The value changed per distribution point spent.
		/// </summary>
		[EditorHelp("Change Per Point",
			"Defines how much the status value changes when spending a distribution point on it.")]
		[EditorSeparator]
		public FloatValue<T> changeValue = new FloatValue<T>(1.0f);

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public StatusValueSVDInputOption() : base()
		{
			
		}

		/// <summary>
		/// Decreasing is allowed; allows to make a distribution point available again.
		/// </summary>
		public override bool CanDecrease
		{
			get
			{
				return canDecrease;
			}
		}

		/// <summary>
		/// Gets the preview as preview info.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="input">The input content.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="info">The status preview info.</param>
		public override void GetPreview(
			IDataCall call,
			UIInputContent input,
			Combatant combatant,
			StatusPreviewInformation info)
		{
			if(this.status.StoredAsset != null
				&& input is UIStatusValueInputContent)
			{
				// The type was already checked, so the cast itself can't fail.
				UIStatusValueInputContent uiValue = input as UIStatusValueInputContent;
				if(uiValue != null)
				{
					StatusValue value = combatant.Status.Get(this.status.StoredAsset.Settings);
					// Adds only the pending change over the base value; for example, base 10 and
					// input 13 add 3 to the preview.
					info.statusValue[value.Setting.ID].value += uiValue.Value - value.GetBaseValue();
				}
			}
		}

		/// <summary>
		/// Gets the input content.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="enableTooltip">Enable the tooltip (if the content supports it)?</param>
		/// <param name="canDecrease">Can the option be decreased (-1)?</param>
		/// <param name="canIncrease">Can the option be increased (+1)?</param>
		/// <param name="availablePoints">Is there any available points?</param>
		/// <param name="canAccept">Can accept the dialogue?</param>
		/// <param name="canCancel">Can cancel the dialogue?</param>
		/// <returns>The input content.</returns>
		public override UIInputContent GetContent(
			IDataCall call,
			Combatant combatant,
			bool enableTooltip,
			bool canDecrease,
			bool canIncrease,
			int availablePoints,
			bool canAccept,
			bool canCancel)
		{
			if(this.status.StoredAsset != null)
			{
				StatusValue value = combatant.Status.Get(this.status.StoredAsset.Settings);
				// The status value setting is the called content, so the name and icon
				// placeholders resolve to that status value.
				UIStatusValueInputContent inputContent = this.CreateContent<UIStatusValueInputContent>(value.Setting, false);
				if(this.addTooltip == true && enableTooltip == true)
				{
					// The tooltip shows the status value itself instead of the generic input
					// tooltip.
					inputContent.Tooltip = value.Setting;
				}
				int baseValue = value.GetBaseValue();
				// A custom minimum can only raise the status minimum; for example, custom 2 with a
				// status minimum of 5 gives 5.
				int min = this.useMinimum
					? Mathf.Max((int)(this.minValue.GetValue(call)), value.GetMinValue())
					: value.GetMinValue();
				// A custom maximum can only lower the status maximum.
				int max = this.useMaximum
					? Mathf.Min((int)(this.maxValue.GetValue(call)), value.GetMaxValue())
					: value.GetMaxValue();
				// The change per point is cut to a whole number, so 1.9 gives 1; zero would make
				// later point divisions fail.
				int change = (int)(this.changeValue.GetValue(call));

				// The real minimum is the base value unless decreasing is allowed, so points
				// already spent can't be taken back.
				inputContent.InitValue(
					baseValue,
					min,
					this.canDecrease ? min : baseValue,
					max,
					canIncrease ? Mathf.Min(max, baseValue + availablePoints * change) : baseValue,
					change);
				// The initial value is the current base, used to count points back to where the
				// value started.
				inputContent.InitialValue = value.GetBaseValue();

				return inputContent;
			}

			// With no status value set there is no input, so callers must handle null.
			return null;
		}

		/// <summary>
		/// Updates the content after changing the input.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="input">The input content.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="canDecrease">Can the option be decreased (-1)?</param>
		/// <param name="canIncrease">Can the option be increased (+1)?</param>
		/// <param name="availablePoints">Is there any available points?</param>
		/// <param name="canAccept">Can accept the dialogue?</param>
		/// <param name="canCancel">Can cancel the dialogue?</param>
		public override void UpdateInput(
			IDataCall call,
			UIInputContent input,
			Combatant combatant,
			bool canDecrease,
			bool canIncrease,
			int availablePoints,
			bool canAccept,
			bool canCancel)
		{
			if(this.status.StoredAsset != null
				&& input is UIStatusValueInputContent)
			{
				UIStatusValueInputContent uiValue = input as UIStatusValueInputContent;
				StatusValue value = combatant.Status.Get(this.status.StoredAsset.Settings);
				
				int min = this.useMinimum
					? Mathf.Max((int)(this.minValue.GetValue(call)), value.GetMinValue())
					: value.GetMinValue();
				int max = this.useMaximum
					? Mathf.Min((int)(this.maxValue.GetValue(call)), value.GetMaxValue())
					: value.GetMaxValue();
				int change = (int)(this.changeValue.GetValue(call));

				// Unlike the first setup, the range is rebuilt from the current input value, so
				// points still left are added on top of what is already chosen.
				uiValue.InitValue(
					uiValue.Value,
					min,
					this.canDecrease ? min : value.GetBaseValue(),
					max,
					canIncrease ? Mathf.Min(max, uiValue.Value + availablePoints * change) : uiValue.Value,
					change);
				uiValue.InitialValue = value.GetBaseValue();
			}
		}

		/// <summary>
		/// Sets the new value.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="input">The input content.</param>
		/// <param name="combatant">The combatant.</param>
		public override void SetNewValue(IDataCall call, UIInputContent input, Combatant combatant)
		{
			if(this.status.StoredAsset != null
				&& input is UIStatusValueInputContent)
			{
				StatusValue value = combatant.Status.Get(this.status.StoredAsset.Settings);
				int finalValue = ((UIStatusValueInputContent)input).Value;
				// The base value is set first, then the current value is set to the same number,
				// so both agree after accepting.
				value.SetBaseValueAccess(finalValue);
				value.SetValueAccess(
					finalValue, false, false, false, true, true, null);
			}
		}
	}

	/// <summary>
	/// Content used for input in status value distribution dialogues.
	/// </summary>
	public class UIStatusValueInputContent
		: UIIntInputContent
	{
		/// <summary>
		/// The last change value.
		/// </summary>
		protected int lastChangeValue = 0;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public UIStatusValueInputContent()
			: base()
		{
			
		}

		/// <summary>
		/// Creates a new instance with the given contents.
		/// </summary>
		/// <param name="value">The base value.</param>
		/// <param name="mainContent">The main content.</param>
		/// <param name="description">The description.</param>
		public UIStatusValueInputContent(int value, UIText mainContent, UIText description)
			: base(value, mainContent, description)
		{
			this.lastChangeValue = value;
		}

		/// <summary>
		/// Initializes the input values.
		/// </summary>
		/// <param name="value">The start value.</param>
		/// <param name="minimumValue">The minimum value.</param>
		/// <param name="maximumValue">The maximum value.</param>
		/// <param name="change">The change of the value per point difference.</param>
		public override void InitValue(int value, int minimumValue, int maximumValue, int change)
		{
			base.InitValue(value, minimumValue, maximumValue, change);
			// Resetting the last change value means the next point count starts from this value.
			this.lastChangeValue = value;
		}

		/// <summary>
		/// Initializes the input values.
		/// </summary>
		/// <param name="value">The start value.</param>
		/// <param name="minimumValue">The minimum value.</param>
		/// <param name="realMinimumValue">The real minimum value, which is the lowest value, lower than the minimum value, available
		/// at a certain cost.</param>
		/// <param name="maximumValue">The maximum value.</param>
		/// <param name="realMaximumValue">The real maximum value, which is the highest value, higher than the maximum value, available
		/// at a certain cost.</param>
		/// <param name="change">The change of the value per point difference.</param>
		public override void InitValue(int value, int minimumValue, int realMinimumValue, int maximumValue, int realMaximumValue, int change)
		{
			base.InitValue(value, minimumValue, realMinimumValue, maximumValue, realMaximumValue, change);
			this.lastChangeValue = value;
		}

		/// <summary>
		/// Returns the change in points; costs when negative, gain when positive; and in <paramref name="pointsToInitial"/>
		/// the points that are required to reach the initial value.
		/// </summary>
		/// <param name="pointsToInitial">The points to the initial value.</param>
		/// <returns>The overall change in points.</returns>
		public virtual int GetChangeInPoints(ref int pointsToInitial)
		{
			// Integer division drops partial steps; for example, value 15, last 10 and change 2
			// give 2 points.
			int pointsChange = (this.value - this.lastChangeValue) / this.changeHorizontal;
			// When decreasing below the initial value, only the part below the lower of the
			// initial and last values is counted towards the initial value.
			if(pointsChange < 0 && this.value < this.initialValue)
			{
				pointsToInitial = (this.value - Mathf.Min(this.initialValue, this.lastChangeValue)) / this.changeHorizontal;
			}
			else if(pointsChange > 0 && this.lastChangeValue < this.initialValue)
			{
				pointsToInitial = (Mathf.Min(this.initialValue, this.value) - this.lastChangeValue) / this.changeHorizontal;
			}
			// The last change value isn't advanced here, so repeated calls return the same
			// difference.
			return pointsChange;
		}

		/// <summary>
		/// Gets the last changed value.
		/// </summary>
		public virtual int LastChangeValue
		{
			get
			{
				return this.lastChangeValue;
			}
		}

		/// <summary>
		/// Resets the value to the initial value.
		/// </summary>
		public override void ResetValue()
		{
			// The last change value is set too, so no point change stays pending after a reset.
			this.value = this.initialValue;
			this.lastChangeValue = this.value;
		}
	}
}

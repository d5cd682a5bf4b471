/*
 * Changes a combatant's consumable status value by adding, subtracting or setting an amount that
 * is either a plain value or a percent of the status value's maximum. Change looks up the target's
 * status value for the selected asset and turns the configured float into an integer amount. It
 * then passes that amount, with the limit, barrier, flying text and console flags, to
 * AddValueAccess or SetValueAccess. SetData loads the fields and turns a stored integer "value"
 * into a float value, and GetFoldoutInfo gives a one-line summary of the settings.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value change.
	/// </summary>
	[Serializable]
	public class StatusValueChange : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// Status value to change.
		/// </summary>
		[EditorHelp ("Status Value", 
			"Select the status value that will be changed.\n" +
			"Only 'Consumable' type status values are allowed.", "")]
		[EditorAssetSelectionCondition ("type", StatusValueType.Consumable, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset> ();
		
		/// <summary>
		/// Operator.
		/// </summary>
		[EditorHelp ("Operator", "Either Add the value, subtract (Sub) it or Set the status value to the defined value.", "")]
		public SimpleOperator simpleOperator = SimpleOperator.Add;
		
		/// <summary>
		/// The value.
		/// </summary>
		[EditorHelp ("Value", "The value used to change the status value.", "")]
		public FloatValue<GameObjectSelection> value = new FloatValue<GameObjectSelection> ();
		
		/// <summary>
		/// Set in.
		/// </summary>
		[EditorHelp ("Set In",
			"Either set the value in Percent or the given Value.\n" +
			"'Consumable' type status values use their maximum status value to calculate the Percent value.", "")]
		public ValueSetter setIn = ValueSetter.Value;
		
		/// <summary>
		/// The rounding.
		/// </summary>
		[EditorHelp ("Rounding", 
			"Round the percent change value:\n" +
			"- Default: Uses the default rounding defined in 'Game > Game Settings'.\n" +
			"- None: No rounding.\n" +
			"- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n" +
			"- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n" +
			"- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorIndent]
		[EditorCondition ("setIn", ValueSetter.Percent)]
		[EditorEndCondition]
		public Rounding rounding = Rounding.Default;
		
		/// <summary>
		/// Ignore limit.
		/// </summary>
		[EditorHelp ("Ignore Limit", "Ignore the damage/refresh limits of 'Consumable' type status values.", "")]
		public bool ignoreLimit = false;

		/// <summary>
		/// Ignore barrier.
		/// </summary>
		[EditorHelp ("Ignore Barrier", 
			"Ignore the barrier values of 'Consumable' type status values and target the status value directly.\n" +
			"If disabled, any barrier status values will first try to consume damage.", "")]
		public bool ignoreBarrier = false;
		
		/// <summary>
		/// The status value's refresh/damage flying text will be 
		/// displayed.
		/// </summary>
		[EditorHelp ("Show Flying Text",
			"The status value's refresh/damage flying text will be displayed.", "")]
		public bool showText = true;
		
		/// <summary>
		/// The status value's change will be displayed in the console.
		/// </summary>
		[EditorHelp ("Show Console", 
			"The status value's change will be displayed in the console.", "")]
		public bool showConsole = true;


		/// <summary>
		/// Initializes a new instance of the <see cref="StatusValueChange"/> class.
		/// </summary>
		public StatusValueChange ()
		{

		}
			
		/// <summary>
		/// Joins status, operator and value with spaces and appends " %" only in Percent mode, so
		/// percent changes read differently from plain values.
		/// </summary>
		public virtual string GetFoldoutInfo ()
		{
			return this.status.ToString () + " " + this.simpleOperator + " " + this.value.ToString () + 
				(this.setIn == ValueSetter.Percent ? " %" : "");
		}

		public override void SetData (DataObject data)
		{
			base.SetData (data);

			// After the base load, an integer stored under "value" replaces the loaded value with
			// a FloatValue built from it; any other stored form leaves the base result in place.
			if (data.Contains<int> ("value")) {
				int v = 0; 
				data.Get ("value", ref v);
				this.value = new FloatValue<GameObjectSelection> (v);
			}
		}

		/// <summary>
		/// Change the specified target.
		/// </summary>
		public void Change (Combatant target)
		{
			// With no asset selected the call does nothing; otherwise target is dereferenced
			// straight away, so it must not be null.
			if (this.status.StoredAsset != null)
			{
				StatusValue statusValue = target.Status.Get (this.status.StoredAsset.Settings);
				// Non-consumable status values are left unchanged.
				if (statusValue.IsConsumable ())
				{
					// The value keeps its fraction for the percent math, so 12.9 percent is used
					// as 12.9.
					float changeValue = this.value.GetValue (target.Call);
					// In Value mode the amount is cut toward zero, so 12.9 becomes 12 and -3.7
					// becomes -3.
					int newValue = (int)changeValue;
					// Example: with a maximum of 200 and a value of 12.5, 200 * 12.5 / 100 gives
					// 25, and the chosen rounding is applied before the integer cast.
					if (this.setIn == ValueSetter.Percent)
					{
						float fPer = (float)statusValue.GetMaxValue ();
						fPer *= changeValue;
						fPer /= 100f;
						newValue = (int)ValueHelper.GetRounded (fPer, this.rounding);
					}
					if (this.simpleOperator == SimpleOperator.Add)
					{
						statusValue.AddValueAccess (newValue, false, false, false,
							this.ignoreLimit, this.ignoreBarrier, this.showText, this.showConsole, null);
					}
					else if (SimpleOperator.Sub == this.simpleOperator)
					{
						// Sub goes through the same add path with the amount negated, so Sub 10
						// behaves exactly like Add -10.
						statusValue.AddValueAccess (-newValue, false, false, false,
							this.ignoreLimit, this.ignoreBarrier, this.showText, this.showConsole, null);
					}
					else if (SimpleOperator.Set == this.simpleOperator)
					{
						// Set makes the computed amount the new current value, so Percent mode
						// sets the value to that share of the maximum.
						statusValue.SetValueAccess (newValue, false,
							this.ignoreLimit, this.ignoreBarrier, this.showText, this.showConsole, null);
					}
				}
			}
		}
	}
}

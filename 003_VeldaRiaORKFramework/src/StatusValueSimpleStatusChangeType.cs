using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// -HTML- <summary>
	/// <para>Changes a status value.</para>
	/// </summary>
	[EditorSettingInfo("Status Value", "Changes a status value.")]
	public class StatusValueSimpleStatusChangeType : BaseSimpleStatusChangeType
	{//InternalDoc: Base Type BaseStatusChangeType #######################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//variables/constructor


		//Inspector Variables
		//---------------------------Change Status------------------
		//***EditorHelpVideo: Status Change-Simple#Status_Value
		/// -HTML- <summary>
		/// <para>Select the status value that will be changed.</para>
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be changed.", "")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		/// -HTML- <summary>
		/// <para>Ignore the damage/refresh limits of 'Consumable' type status values.</para>
		/// </summary>
		[EditorHelp("Ignore Limit", "Ignore the damage/refresh limits of 'Consumable' type status values.", "")]
		[EditorSeparator]
		public bool ignoreLimit = false;

		/// -HTML- <summary>
		/// <para>Ignore the barrier values of 'Consumable' type status values and target the status value directly.</para>
		/// <para>If disabled, any barrier status values will first try to consume damage.</para>
		/// </summary>
		[EditorHelp("Ignore Barrier", "Ignore the barrier values of 'Consumable' type status values and target the status value directly.\nIf disabled, any barrier status values will first try to consume damage.", "")]
		public bool ignoreBarrier = false;

		/// -HTML- <summary>
		/// <para>Ignore the status change modifier of the combatant's status value (i.e. uses 100 % modifier).</para>
		/// <para>If disabled, status change modifier bonuses will be used.</para>
		/// </summary>
		[EditorHelp("Ignore Change Modifier", "Ignore the status change modifier of the combatant's status value (i.e. uses 100 % modifier).\nIf disabled, status change modifier bonuses will be used.", "")]
		public bool ignoreStatusChangeModifier = false;

		/// -HTML- <summary>
		/// <para>The status value's change flying text will be displayed (if defined).</para>
		/// <para>If disabled, the no flying text will appear (e.g. use this for 'Use Costs' of abilities).</para>
		/// </summary>
		[EditorHelp("Show Flying Text", "The status value's change flying text will be displayed (if defined).\nIf disabled, the no flying text will appear (e.g. use this for 'Use Costs' of abilities).", "")]
		public bool showFlyingText = true;

		/// -HTML- <summary>
		/// <para>The status value's change will be displayed in the console (if used).</para>
		/// <para>If disabled, no notification will appear (e.g. use this for 'Use Costs' of abilities).</para>
		/// </summary>
		[EditorHelp("Show Console", "The status value's change will be displayed in the console (if used).\nIf disabled, no notification will appear (e.g. use this for 'Use Costs' of abilities).", "")]
		public bool showConsole = true;

		/// -HTML- <summary>
		/// <para>Decides how the status value will be changed.</para>
		/// <para>Add: The value will be added to the status value.</para>
		/// <para>Sub: The value will be subtracted from the status value.</para>
		/// <para>Set: The status value will be set to the value.</para>
		/// </summary>
		[EditorHelp("Operator", "Decides how the status value will be changed.\n- Add: The value will be added to the status value.\n- Sub: The value will be subtracted from the status value.\n- Set: The status value will be set to the value.", "")]
		[EditorSeparator]
		public SimpleOperator simpleOperator = SimpleOperator.Add;


		/// -HTML- <summary>
		/// <para>Either use the value in percent or the defined value.</para>
		/// <para>'Consumable' type status values use their maximum status value to calculate the percent value.</para>
		/// </summary>
		[EditorHelp("Change In", "Either use the value in percent or the defined value.\n'Consumable' type status values use their maximum status value to calculate the percent value.", "")]
		public ValueSetter changeIn = ValueSetter.Value;
		//***EditorHelpImage: StatusChange-Simple_Value.bmp
		//***EditorHelpVideo: Status Change-Simple#Value
		/// -HTML- <summary>
		/// <para>The value used to change the status value.</para>
		/// <para>For 'Percent', this value defines the percent of the status value's maximum value that will be used.</para>
		/// </summary>
		[EditorHelp("Change Value", "The value used to change the status value.\nFor 'Percent', this value defines the percent of the status value's maximum value that will be used.")]
		public FloatValue<GameObjectSelection> changeValue = new FloatValue<GameObjectSelection>();


		/// -HTML- <summary>
		/// <para>Rounds the change value:</para>
		/// <para>- Default: Uses the default rounding defined in 'Game > Game Settings'.</para>
		/// <para>- None: No rounding.</para>
		/// <para>- Ceil: The value will be rounded up (e.g. 14.2 will become 15).</para>
		/// <para>- Floor: The value will be rounded down (e.g. 14.8 will become 14).</para>
		/// <para>- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).</para>
		/// </summary>
		[EditorHelp("Rounding", "Rounds the change value:\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		public Rounding rounding = Rounding.Default;


		//--------------------------------Conditions----------------
		//***EditorHelpVideo: Status Change-Simple#Conditions
		/// -HTML- <summary>
		/// <para>Define the conditions that must be valid to use this status change on the battle menu's user.</para>
		/// <para>The user of the battle menu will be checked.</para>
		/// </summary>
		[EditorFoldout("Conditions", "Define the conditions that must be valid to use this status change on the battle menu's user.\nThe user of the battle menu will be checked.", "")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		//---------------------------------------------------------------------------------------------------------------
		//status value constructor
		public StatusValueSimpleStatusChangeType()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//use
		public override void Use(Combatant combatant)
		{
			// Nothing happens when no status value asset is selected or the conditions fail on the
			// combatant; the check on the asset comes first, so the conditions are never evaluated
			// without one.
			if(this.status.StoredAsset != null  &&  this.conditions.Check(combatant))
			{
				// The status value is looked up by the asset's settings on this combatant, so the
				// same change type can be reused on any combatant.
				StatusValue statusValue = combatant.Status.Get(
					this.status.StoredAsset.Settings);
				//value
				float val = this.changeValue.GetValue(
					combatant.Call);
				// In percent mode the change value is a share of the maximum, e.g. a change value
				// of 25 on a maximum of 200 gives 50 before rounding.
				if(changeIn == ValueSetter.Percent)
				{
					float maxValue =
						statusValue.GetMaxValue();
					// Dividing by 100 turns the percent into a factor, so 25 becomes 0.25 and 200
					// * 0.25 = 50.
					maxValue *= val / 100f;
					val = maxValue;
				}
				// Rounding happens once on the final float and the result is cast to int, so with
				// 'None' rounding any fraction is cut off by the cast, e.g. 14.8 becomes 14.
				int value = (int) ValueHelper.GetRounded(val,
					this.rounding);
				//operator
				if(this.simpleOperator == SimpleOperator.Add)
				{
					//base value
					if(statusValue.IsNormal())
					{
						// For 'Normal' status values the base value is changed as well as the
						// current value, so the change persists in the base and not only in the
						// current value.
						statusValue.AddBaseValueAccess(value);
					}
					//value
					statusValue.AddValueAccess(
						value,
						ignoreStatusChangeModifier: this.ignoreStatusChangeModifier,
						onlyBaseValue: false,
						notSource: false,
						ignoreLimit: this.ignoreLimit,
						ignoreBarrier: this.ignoreBarrier,
						showFlyingText: this.showFlyingText,
						showConsole: this.showConsole,
						changeSource: null);
				}
				else if(SimpleOperator.Sub == this.simpleOperator)
				{
					//base value
					if(statusValue.IsNormal())
					{
						// Subtraction reuses the add calls with a negated value, so a value of 10
						// removes 10 from both the base and the current value.
						statusValue.AddBaseValueAccess(-value);
					}
					//value
					statusValue.AddValueAccess(
						-value,
						ignoreStatusChangeModifier: this.ignoreStatusChangeModifier,
						onlyBaseValue: false,
						notSource: false,
						ignoreLimit: this.ignoreLimit,
						ignoreBarrier: this.ignoreBarrier,
						showFlyingText: this.showFlyingText,
						showConsole: this.showConsole,
						changeSource: null);
				}
				else if(SimpleOperator.Set == this.simpleOperator)
				{
					//base value
					if(statusValue.IsNormal())
					{
						// Set writes the same rounded value to the base value first, then to the
						// current value, keeping both equal for 'Normal' status values.
						statusValue.SetBaseValueAccess(value);
					}
					//value
					statusValue.SetValueAccess(
						value,
						onlyBaseValue: false,
						ignoreLimit: this.ignoreLimit,
						ignoreBarrier: this.ignoreBarrier,
						showFlyingText: this.showFlyingText,
						showConsole: this.showConsole,
						changeSource: null);
				}
				// Marks the combatant's status for a bounds check after any of the three
				// operators, including when none of them matched.
				combatant.Status.MarkStatusBoundsCheck();
			}
		}
	}
	//InternalDoc: Base type (see BaseSimpleStatusChangeType for further information) ############################
}

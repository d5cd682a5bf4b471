namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	
	/// <summary>
	/// Move range status effect change.
	/// </summary>
	[EditorSettingInfo("Move Range", "Changes the grid move range.")]
	public class MoveRangeEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region Variables
		
		/// <summary>
		/// Move range operator.
		/// </summary>
		[EditorFoldout("Move Range", "Define the move range changes.")]
		public FloatOperator op = new FloatOperator(new SetFloatOperator());
		
		/// <summary>
		/// The value.
		/// </summary>
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<Makinom.Schematics.SchematicObjectSelection> value =
			new FloatValue<Makinom.Schematics.SchematicObjectSelection>();
		
		/// <summary>
		/// The rounding of the result.
		/// </summary>
		[EditorHelp("Result Rounding", "Rounds the result of the move range change.\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		public Rounding rounding = Rounding.Default;
		
		/// <summary>
		/// If the maximum move range can be exceeded.
		/// </summary>
		[EditorHelp("Exceed Max Range", "The new value can exceed the maximum grid move range of the combatant.\nThe maximum grid move range will be adjusted to the new value.\nIf disabled, the grid move range can only reach the current maximum value.", "")]
		[EditorEndFoldout]
		public bool exceedMaxRange = false;
		
		#endregion
		
		#region Functions
		
		/// <summary>
		/// Get the name of the change type.
		/// </summary>
		/// <returns>Name of the change type.</returns>
		public override string ToString()
		{
			return "Move Range";
		}
		
		/// <summary>
		/// Create an instance of the change type.
		/// </summary>
		/// <returns>The instance of the change.</returns>
		/// <param name="effect">Status effect.</param>
		/// <param name="settings">Effect status change settings.</param>
		public override Instance CreateInstance(StatusEffect effect, EffectStatusChange settings)
		{
			return new MoveRangeInstance(effect, settings, this);
		}
		
		#endregion
		
		#region Classes
		
		/// <summary>
		/// Instance.
		/// </summary>
		public class MoveRangeInstance : Instance<MoveRangeEffectStatusChangeType>
		{
			#region Constructors
			
			/// <summary>
			/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.MoveRangeEffectStatusChangeType.MoveRangeInstance"/> class.
			/// </summary>
			/// <param name="effect">Status effect.</param>
			/// <param name="settings">Effect status change settings.</param>
			/// <param name="typeSettings">Type settings.</param>
			public MoveRangeInstance(StatusEffect effect, EffectStatusChange settings, MoveRangeEffectStatusChangeType typeSettings) : base(effect, settings, typeSettings)
			{
			}
			
			#endregion
			
			#region Functions
			
			/// <summary>
			/// Use the change.
			/// </summary>
			public override void UseChange()
			{
				// With switched user/target the change applies to the user of the effect instead
				// of the combatant carrying it; the value below is read from the matching call.
				var target = this.settings.switchUserTarget ? this.effect.User : this.effect.Target;
				var value = target.Battle.GridMoveRange;
				// The operator works on the current range in place, so a Set replaces it while
				// other operators combine it with the configured value.
				this.typeSettings.op.Use(ref value, this.typeSettings.value.GetValue(this.settings.switchUserTarget ? effect.CallSwitched : effect.Call));
				// Rounding happens before the max check, so the cap compares against the final
				// value; e.g. 4.6 rounded up to 5 is what gets clamped or raises the max.
				value = ValueHelper.GetRounded(value, typeSettings.rounding);
				// When exceeding is allowed, the maximum only grows to fit the new value and is
				// never lowered, e.g. range 7 with max 5 sets max to 7.
				if (typeSettings.exceedMaxRange)
				{
					if (target.Battle.GridMoveRangeMax < value)
					{
						target.Battle.GridMoveRangeMax = value;
					}
				}
				else if (value > target.Battle.GridMoveRangeMax)
				{
					// Without exceeding, the result is clamped down to the current maximum; no
					// lower bound is applied, so a negative result passes through unchanged.
					value = target.Battle.GridMoveRangeMax;
				}
				target.Battle.GridMoveRange = value;
			}
			
			#endregion
		}
		
		#endregion
	}
}

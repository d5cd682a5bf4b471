namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	
	/// <summary>
	/// Status effect status effect change.
	/// </summary>
	[EditorSettingInfo("Status Effect", "Changes status effects.")]
	public class StatusEffectEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region Variables
		
		/// <summary>
		/// Status effect change.
		/// </summary>
		[EditorFoldout("Status Effect", "Define the status effect change that'll be used.")]
		[EditorEndFoldout]
		public StatusEffectChangeSimple effect = new StatusEffectChangeSimple();
		
		#endregion
		
		#region Functions
		
		/// <summary>
		/// Get the name of the change type.
		/// </summary>
		/// <returns>Name of the change type.</returns>
		public override string ToString()
		{
			return this.effect.ToString();
		}
		
		/// <summary>
		/// Create an instance of the change type.
		/// </summary>
		/// <returns>The instance of the change.</returns>
		/// <param name="effect">Status effect.</param>
		/// <param name="settings">Effect status change settings.</param>
		public override Instance CreateInstance(StatusEffect effect, EffectStatusChange settings)
		{
			return new StatusEffectInstance(effect, settings, this);
		}
		
		#endregion
		
		#region Classes
		
		/// <summary>
		/// Instance.
		/// </summary>
		public class StatusEffectInstance : Instance<StatusEffectEffectStatusChangeType>
		{
			#region Constructors
			
			/// <summary>
			/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusEffectEffectStatusChangeType.StatusEffectInstance"/> class.
			/// </summary>
			/// <param name="effect">Status effect.</param>
			/// <param name="settings">Effect status change settings.</param>
			/// <param name="typeSettings">Type settings.</param>
			public StatusEffectInstance(StatusEffect effect, EffectStatusChange settings, StatusEffectEffectStatusChangeType typeSettings) : base(effect, settings, typeSettings)
			{
			}
			
			#endregion
			
			#region Functions
			
			/// <summary>
			/// Use the change.
			/// </summary>
			public override void UseChange()
			{
				// Switched user/target swaps which combatant counts as the user and which receives
				// the status effect change.
				if (this.settings.switchUserTarget)
				{
					this.typeSettings.effect.ChangeEffect(
						this.effect.Target, this.effect.User, false, this.effect, this.effect.Variables, this.effect.SelectedData);
				}
				else
				{
					// The current status effect is passed along with its variables and selected
					// data, so the resulting change can refer back to the effect that caused it.
					this.typeSettings.effect.ChangeEffect(
						this.effect.User, this.effect.Target, false, this.effect, this.effect.Variables, this.effect.SelectedData);
				}
			}
			
			#endregion
		}
		
		#endregion
	}
}

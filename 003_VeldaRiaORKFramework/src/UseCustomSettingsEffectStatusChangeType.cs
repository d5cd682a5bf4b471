using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <edit-settinginfo>
	/// <title>Use Custom Settings</title>
	/// <description>Uses custom settings of this status effect,
	/// the user or target.
	/// Forwards the user, target, variables and selected data of the status effect to the 'Use' function.</description>
	/// </edit-settinginfo>
	[EditorSettingInfo("Use Custom Settings", "Uses custom settings of this status effect, the user or target.\nForwards the user, target, variables and selected data of the status effect to the 'Use' function.")]
	public class UseCustomSettingsEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region --- SUB ---

		/// <summary>
		/// Instance.
		/// </summary>
		public class UCSInstance : Instance<UseCustomSettingsEffectStatusChangeType>
		{
			/// <summary>
			/// Create.
			/// </summary>
			public UCSInstance(
				StatusEffect effect, EffectStatusChange settings,
				UseCustomSettingsEffectStatusChangeType typeSettings) :
				base(effect, settings, typeSettings)
			{
				
			}
			
			/// <summary>
			/// Use change.
			/// </summary>
			public override void UseChange()
			{
				// With the roles switched, User and Target choose the swapped combatants. The
				// effect's target is also passed first as user, and the switched call is used to
				// resolve key and info.
				if (this.settings.switchUserTarget)
				{
					// source
					ICustomSettings customSettings = null;
					
					if (CustomSettingsUseSource.Source == this.typeSettings.useSource)
					{
						// Source always means the status effect itself, whether or not the roles
						// are switched.
						customSettings = this.effect;
					}
					else if (CustomSettingsUseSource.User == this.typeSettings.useSource)
					{
						customSettings = this.effect.Target;
					}
					else if (CustomSettingsUseSource.Target == this.typeSettings.useSource)
					{
						customSettings = this.effect.User;
					}
					
					// An unmatched useSource leaves this null, and nothing is used.
					if (null != customSettings)
					{
						customSettings.UseCustomSettings(
							this.typeSettings.key.GetValue(this.effect.CallSwitched),
							this.effect.Target,
							this.effect.User,
							this.typeSettings.info.GetValue(this.effect.CallSwitched),
							this.effect.Variables,
							this.effect.SelectedData
						);
					}
				}
				else
				{
					ICustomSettings customSettings = null;
					
					if (CustomSettingsUseSource.Source == this.typeSettings.useSource)
					{
						customSettings = this.effect;
					}
					else if (CustomSettingsUseSource.User == this.typeSettings.useSource)
					{
						customSettings = this.effect.User;
					}
					else if (CustomSettingsUseSource.Target == this.typeSettings.useSource)
					{
						customSettings = this.effect.Target;
					}

					if (null != customSettings)
					{
						customSettings.UseCustomSettings(
							this.typeSettings.key.GetValue(this.effect.Call),
							this.effect.User,
							this.effect.Target,
							this.typeSettings.info.GetValue(this.effect.Call),
							this.effect.Variables,
							this.effect.SelectedData
						);
					}
				}
			}
		}

		#endregion --- SUB ---

		/// <edit-help>
		/// <title>Use Source</title>
		/// <description>Select the source of the custom settings that will be used:
		/// - Source: This status effect's custom settings.
		/// - User: The user combatant's custom settings.
		/// - Target: The target combatant's custom settings.</description>
		/// </edit-help>
		[EditorHelp("Use Source", "Select the source of the custom settings that will be used:\n- Source: This status effect's custom settings.\n- User: The user combatant's custom settings.\n- Target: The target combatant's custom settings.")]
		public CustomSettingsUseSource useSource = CustomSettingsUseSource.Source;
		
		/// <edit-help>
		/// <title>Settings Key</title>
		/// <description>Define the settings key that will be used.
		/// Only custom settings of a matching key will be used.</description>
		/// </edit-help>
		[EditorHelp("Settings Key", "Define the settings key that will be used.\nOnly custom settings of a matching key will be used.")]
		public StringValue<GameObjectSelection> key = new StringValue<GameObjectSelection>();
		
		/// <edit-help>
		/// <title>Info</title>
		/// <description>Define the info text that will be passed to the custom setting's 'Use' function.
		/// This can e.g. be used to perform different tasks in the function
		/// based on the passed on value.</description>
		/// </edit-help>
		[EditorHelp("Info", "Define the info text that will be passed to the custom setting's 'Use' function.\nThis can e.g. be used to perform different tasks in the function based on the passed on value.")]
		public StringValue<GameObjectSelection> info = new StringValue<GameObjectSelection>();

		#region [Creation]

		/// <summary>
		/// Create.
		/// </summary>
		public UseCustomSettingsEffectStatusChangeType()
		{
		}

		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			return "Custom Settings (" + this.key + ")";
		}

		/// <summary>
		/// Create instance.
		/// </summary>
		public override BaseEffectStatusChangeType.Instance CreateInstance(
			StatusEffect effect, EffectStatusChange settings)
		{
			return new UCSInstance(effect, settings, this);
		}
		
		#endregion [Creation]
	}
}

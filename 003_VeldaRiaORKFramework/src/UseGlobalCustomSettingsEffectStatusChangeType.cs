using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <edit-settinginfo>
	/// <title>Use Global Custom Settings</title>
	/// <description>Uses defined global custom settings.
	/// Forwards the user, target, variables and selected data of the status effect to the 'Use' function.</description>
	/// </edit-settinginfo>
	[EditorSettingInfo("Use Global Custom Settings", "Uses defined global custom settings.\nForwards the user, target, variables and selected data of the status effect to the 'Use' function.")]
	public class UseGlobalCustomSettingsEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region --- SUB ---

		/// <summary>
		/// Instance.
		/// </summary>
		public class UGCSInstance : Instance<UseGlobalCustomSettingsEffectStatusChangeType>
		{
			/// <summary>
			/// Create.
			/// </summary>
			public UGCSInstance(
				StatusEffect effect, EffectStatusChange settings,
				UseGlobalCustomSettingsEffectStatusChangeType typeSettings) : 
				base(effect, settings, typeSettings)
			{
				
			}
			
			/// <summary>
			/// Use change.
			/// </summary>
			public override void UseChange()
			{
				// Without a selected asset nothing happens.
				if (null != this.typeSettings.customSettings.StoredAsset)
				{
					// The swapped order of user and target, together with the switched call, makes
					// the target the user for the custom settings.
					if (this.settings.switchUserTarget)
					{
						this.typeSettings.customSettings.StoredAsset.Settings.Instance.Use(
							this.effect.Target,
							this.effect.User,
							this.typeSettings.info.GetValue(this.effect.CallSwitched),
							this.effect.Variables,
							this.effect.SelectedData
						);
					}
					else
					{
						this.typeSettings.customSettings.StoredAsset.Settings.Instance.Use(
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
		/// <title>Global Custom Settings</title>
		/// <description>Select the global custom settings that will be used.</description>
		/// </edit-help>
		/// <edit-foldout>
		/// <foldout>Global Custom Settings</foldout>
		/// <description>Define the global custom settings and informatoin that will be changed.</description>
		/// </edit-foldout>
		[EditorHelp("Global Custom Settings", "Select the global custom settings that will be used.")]
		[EditorFoldout("Global Custom Settings", "Define the global custom settings and informatoin that will be changed.")]
		public AssetSelection<GlobalCustomSettingsAsset> customSettings = new AssetSelection<GlobalCustomSettingsAsset>();
		
		/// <edit-help>
		/// <title>Info</title>
		/// <description>Define the info text that will be passed to the custom setting's 'Use' function.
		/// This can e.g. be used to perform different tasks in the function
		/// based on the passed on value.</description>
		/// </edit-help>
		/// <edit-endfoldout />
		[EditorHelp("Info", "Define the info text that will be passed to the custom setting's 'Use' function.\nThis can e.g. be used to perform different tasks in the function based on the passed on value.")]
		[EditorEndFoldout]
		public StringValue<GameObjectSelection> info = new StringValue<GameObjectSelection>();


		#region [Creation]

		/// <summary>
		/// Create.
		/// </summary>
		public UseGlobalCustomSettingsEffectStatusChangeType()
		{
		}
			
		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			return "Global Custom Settings (" + this.customSettings + ")";
		}
		
		/// <summary>
		/// Create instance.
		/// </summary>
		public override BaseEffectStatusChangeType.Instance CreateInstance(
			StatusEffect effect, EffectStatusChange settings)
		{
			return new UGCSInstance(effect, settings, this);
		}
		
		#endregion [Creation]
	}
}

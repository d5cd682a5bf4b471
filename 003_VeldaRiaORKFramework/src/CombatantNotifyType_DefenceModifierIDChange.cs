using UnityEngine;
using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Subscribes the caller's notify directly with no per-combatant dictionary, so the same notify
	/// instance must be passed to Unregister.
	/// </summary>
	[EditorSettingInfo("Defence Modifier ID Change", "Get notified by defence modifier ID changes of the combatant.")]
	public class CombatantNotifyType_DefenceModifierIDChange : BaseCombatantNotifyType
	{
		
		//--------------------------------------------------
		// variables
		//--------------------------------------------------
		
		/// <summary>If true, will notify for any defence modifier ID.</summary>
		[EditorHelp("Any Defence Modifier", "Notifies of any defence modifier ID change.\nIf disabled, only notifies for a defined defence modifier's change.")]
		public bool any = true;
		
		/// <summary>The defence modifier.</summary>
		[EditorHelp("Defence Modifier", "Select the defence modifier that will be used.",
			"")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<DefenceModifierAsset> modifier;
		
		
		//--------------------------------------------------
		// init functions
		//--------------------------------------------------
		
		/// <summary>
		/// Registers the notify with the combatant.
		/// </summary>
		/// <param name="combatant">The combatant whose notify setting is registered.</param>
		/// <param name="notify">The target of the notify.</param>
		public override void Register(Combatant combatant, VeldaRia.Makinom.Notify notify)
		{
			if(combatant != null)
			{
				// Unregister repeats this branch on the current settings. Changing any or the
				// selected modifier in between leaves the old subscriptions in place.
				if(this.any == true)
				{
					for(int i = 0; i < ORK.DefenceModifiers.Count; i++)
					{
						combatant.Status.GetDefenceModifierID(i).SimpleChanged += notify;
					}
				}
				else if(this.modifier.StoredAsset != null)
				{
					combatant.Status.GetDefenceModifierID(this.modifier.StoredAsset.Settings).SimpleChanged += notify;
				}
			}
		}
		
		/// <summary>
		/// Unregisters the notify from the combatant.
		/// </summary>
		/// <param name="combatant">The combatant whose notify setting is registered.</param>
		/// <param name="notify">The target of the notify.</param>
		public override void Unregister(Combatant combatant, VeldaRia.Makinom.Notify notify)
		{
			if(combatant != null)
			{
				if(this.any == true)
				{
					for(int i = 0; i < ORK.DefenceModifiers.Count; i++)
					{
						combatant.Status.GetDefenceModifierID(i).SimpleChanged -= notify;
					}
				}
				else if(this.modifier.StoredAsset != null)
				{
					combatant.Status.GetDefenceModifierID(this.modifier.StoredAsset.Settings).SimpleChanged -= notify;
				}
			}
		}
	}
}

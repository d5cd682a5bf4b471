/*
 * Passes the state of one selected attack modifier of the parent provider's combatant on as
 * content. When there is a parent provider, a selected asset and a combatant user, the modifier is
 * looked up in the combatant's status and used to initialise with the parent's input ID. Otherwise
 * Init is skipped.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Attack Modifier (Content Provider)")]
	public class HUDAttackModifierContentProviderComponent : HUDSubContentProviderComponent<HUDAttackModifierContentProviderComponent.Settings>
	{
		// MARK: HUDSubContentProviderComponent
		public override void UpdateContent()
		{
			if(this.contentProvider != null
				&& this.settings.modifier.StoredAsset != null)
			{
				var combatant = ORKComponentHelper.ToCombatant(this.contentProvider.User);
				if(combatant != null)
				{
					// The lookup key is the asset's Settings object, which is why StoredAsset is
					// checked for null before this point.
					base.Init(combatant.Status.GetAttackModifier(this.settings.modifier.StoredAsset.Settings), this.contentProvider.InputID);
				}
			}
		}
		
		
		[Serializable]
		public class Settings : BaseData
		{
			[EditorLabel("Requires a combatant as the content provider's user.\nThis game object will be disabled when no combatant is found.")]
			[EditorHelp("Attack Modifier", "Select the attack modifier that will be used as content.\nThe parent content provider's user must be a combatant.")]
			public AssetSelection<AttackModifierAsset> modifier = new AssetSelection<AttackModifierAsset>();
		}
	}
}

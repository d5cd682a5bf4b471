/*
 * Passes one attack modifier attribute of the parent provider's combatant on as content.
 * UpdateContent needs a parent provider, a selected modifier asset and a combatant user. It then
 * wraps the combatant's modifier and the selection's index in a HUDAttackModifierAttributeWrapper
 * and initialises with the parent's input ID. If any of these is missing, Init is skipped and the
 * content is left as it was.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Attack Modifier Attribute (Content Provider)")]
	public class HUDAttackModifierAttributeContentProviderComponent : HUDSubContentProviderComponent<HUDAttackModifierAttributeContentProviderComponent.Settings>
	{
		// MARK: HUDSubContentProviderComponent
		public override void UpdateContent()
		{
			if(this.contentProvider != null
				&& this.settings.selection.modifier.StoredAsset != null)
			{
				var combatant = ORKComponentHelper.ToCombatant(this.contentProvider.User);
				if(combatant != null)
				{
					base.Init(new HUDAttackModifierAttributeWrapper(this.settings.selection.GetModifier(combatant), this.settings.selection.index), this.contentProvider.InputID);
				}
			}
		}
		
		
		/// <summary>
		/// Holds the attribute selection, which supplies both the modifier lookup and the index
		/// passed to the wrapper.
		/// </summary>
		[Serializable]
		public class Settings : BaseData
		{
			[EditorLabel("Requires a combatant as the content provider's user.\nThis game object will be disabled when no combatant is found.")]
			public AttackModifierAttributeSelection selection = new AttackModifierAttributeSelection();
		}
	}
}

/*
 * Gives a child HUD element one attribute of a defence modifier, taken from the parent content
 * provider's combatant. Unlike its sibling providers, it never changes the game object's active
 * state. Without a provider, a selected modifier asset or a combatant, it skips Init and the
 * earlier content stays in place.
 */
using UnityEngine;
using System;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD defence modifier attribute content provider component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Defence Modifier Attribute (Content Provider)")]
	public class HUDDefenceModifierAttributeContentProviderComponent : HUDSubContentProviderComponent
	<
		HUDDefenceModifierAttributeContentProviderComponent.Settings
	>
	{
		#region methods
		public override void UpdateContent()
		{
			// Both a provider and a chosen modifier asset must exist before the combatant is
			// looked up.
			if(this.contentProvider != null &&
				this.settings.selection.modifier.StoredAsset != null)
			{
				var combatant = ORKComponentHelper.ToCombatant(
					this.contentProvider.User);
				if(combatant != null)
				{
					// The wrapper holds the modifier the selection resolves for this combatant,
					// together with the selection's index.
					var wrapper = new HUDDefenceModifierAttributeWrapper(
						this.settings.selection.GetModifier(combatant),
						this.settings.selection.index);
					
					this.Init(
						wrapper,
						this.contentProvider.InputID);
				}
			}
		}
		#endregion
		
		#region classes
		/// <summary>
		/// Editor-set data holding the defence modifier and index used by UpdateContent.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorLabel(
				"Requires a combatant as the content provider's user.\n"
				+"This game object will be disabled when no combatant is found.")]
			public DefenceModifierAttributeSelection selection =
				new DefenceModifierAttributeSelection();
		}
		#endregion
	}
}

/*
 * Hands a child HUD element the ID that the parent content provider's combatant holds for one
 * chosen defence modifier. When the provider, the selected asset or the combatant is missing,
 * nothing is updated and the game object's active state is left unchanged.
 */
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD defence modifier ID content provider component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Defence Modifier ID (Content Provider)")]
	public class HUDDefenceModifierIDContentProviderComponent : HUDSubContentProviderComponent
	<
		HUDDefenceModifierIDContentProviderComponent.Settings
	>
	{
		#region methods
		public override void UpdateContent()
		{
			if(this.contentProvider != null &&
			this.settings.modifier.StoredAsset != null)
			{
				var combatant = ORKComponentHelper.ToCombatant(
					this.contentProvider.User);
				if(combatant != null)
				{
					// The ID is read from the combatant's status using the selected asset's
					// settings, and is passed to Init directly without a wrapper.
					var id = combatant.Status.GetDefenceModifierID(
						this.settings.modifier.StoredAsset.Settings);
					this.Init(
						id,
						this.contentProvider.InputID);
				}
			}
		}
		#endregion
		
		#region classes
		/// <summary>
		/// Editor-set data naming the defence modifier asset. UpdateContent skips all work while no
		/// asset is stored.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorLabel(
				"Requires a combatant as the content provider's user.\n"
				+"This game object will be disabled when no combatant is found."),
			
			EditorHelp(
				"Defence Modifier",
				"Select the defence modifier that will be used as content.\n"
				+"The parent content provider's user must be a combatant.")]
			public AssetSelection<
				DefenceModifierAsset> modifier =
				new AssetSelection<DefenceModifierAsset>();
		}
		#endregion
	}
}

/*
 * Shows one configured shortcut of the parent content provider's combatant as a draggable element.
 * The game object is deactivated when there is no provider or combatant, or when the shortcut
 * selection yields nothing for that combatant. The found flag gathers every failure path into one
 * deactivation check at the end.
 */
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD shortcut content provider component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Shortcut (Content Provider)")]
	public class HUDShortcutContentProviderComponent : HUDSubContentProviderComponent
	<
		HUDShortcutContentProviderComponent.Settings
	>
	{
		#region methods
		public override void UpdateContent()
		{
			var found = false;
			if(this.contentProvider != null)
			{
				var combatant = ORKComponentHelper.ToCombatant(
					this.contentProvider.User);
				if(combatant != null)
				{
					// The selection resolves the shortcut against this combatant, and a null
					// result counts as not found.
					var shortcut = this.settings.shortcut.Get(
						combatant);
					if(shortcut != null)
					{
						// The wrapper pairs the shortcut with the combatant it came from.
						var wrapper = new DragShortcutWrapper(
							shortcut,
							combatant);
						
						if(this.gameObject.activeSelf == false)
						{
							this.gameObject.SetActive(true);
						}
						
						found = true;
						
						// Content keeps the parent's input ID.
						this.Init(
							wrapper,
							this.contentProvider.InputID);
					}
				}
			}
			
			// Reached when the provider, the combatant or the shortcut was missing.
			if(found == false &&
				this.gameObject.activeSelf == true)
			{
				this.gameObject.SetActive(false);
			}
		}
		#endregion
		
		#region classes
		/// <summary>
		/// Editor-set data naming which shortcut to show.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorLabel(
				"Requires a combatant as the content provider's user.\n"
				+"This game object will be disabled when no combatant is found "
				+"or the shortcut isn't found on the combatant.")]
			public ShortcutSelection shortcut = 
				new ShortcutSelection();
		}
		#endregion
	}
}

/*
 * Shows one configured item of the parent provider's combatant as a draggable shortcut, found in
 * that combatant's inventory. When the item is absent and showEmpty is set, a shortcut with
 * quantity 0 is shown instead. In every other failure case, including a missing provider or
 * combatant, the game object is deactivated. The found flag sends all these paths to a single
 * deactivation check at the end.
 */
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD combatant item content provider component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Combatant Item (Content Provider)")]
	public class HUDCombatantItemContentProviderComponent : HUDSubContentProviderComponent
	<
		HUDCombatantItemContentProviderComponent.Settings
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
					var shortcut = this.settings.item.GetFromInventory(
						combatant.Inventory);
					if(shortcut == null && this.settings.showEmpty == true)
					{
						// The quantity-0 shortcut keeps the item visible while the inventory holds
						// none of it.
						shortcut = this.settings.item.CreateShortcut(0);
					}
					
					if(shortcut != null)
					{
						// The wrapper pairs the shortcut with the combatant it was looked up for.
						var wrapper = new DragShortcutWrapper(
							shortcut,
							combatant);
						if(wrapper != null)
						{
							if(this.gameObject.activeSelf == false)
							{
								this.gameObject.SetActive(true);
							}
							
							found = true;
							
							// Passing the parent's input ID keeps this content on the same input
							// source as its parent.
							this.Init(
								wrapper,
								this.contentProvider.InputID);
						}
					}
				}
			}
			
			// Reached on every path that set up no shortcut: no provider, no combatant, or no item
			// with showEmpty off.
			if(found == false &&
				this.gameObject.activeSelf == true)
			{
				this.gameObject.SetActive(false);
			}
		}
		#endregion
		
		#region classes
		/// <summary>
		/// Editor-set data: which item to show and whether to show it when the inventory lacks it.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorLabel(
				"Requires a combatant as the content provider's user.\n"
				+"This game object will be disabled when no combatant is found.")]
			public ItemSelection item = 
				new ItemSelection();
				
			[EditorHelp(
				"Show Empty",
				"Show an empty item (quantity 0) if the item "
				+"isn't found in the combatant's inventory.")]
			public bool showEmpty = false;
		}
		#endregion
	}
}

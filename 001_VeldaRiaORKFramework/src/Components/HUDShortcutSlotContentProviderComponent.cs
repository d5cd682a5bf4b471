/*
 * Shows a single shortcut slot of the parent content provider's combatant. The slot is chosen by
 * group or personal shortcuts, a list index and a slot index. ShortcutSlot.GetSlotWrapper does the
 * lookup, and a null result, like a missing provider or combatant, deactivates the game object.
 * The noEmptySlots flag is passed to that lookup.
 */
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD shortcut slot content provider component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Shortcut Slot (Content Provider)")]
	public class HUDShortcutSlotContentProviderComponent : HUDSubContentProviderComponent
	<
		HUDShortcutSlotContentProviderComponent.Settings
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
					// The lookup receives the combatant, the noEmptySlots flag, the group-shortcut
					// flag, the list index and the slot index, in that order.
					var wrapper = ShortcutSlot.GetSlotWrapper(
						combatant,
						this.settings.noEmptySlots,
						this.settings.slot.isGroupShortcut,
						this.settings.slot.listIndex,
						this.settings.slot.index);
					
					// Null means no displayable slot, for example an empty slot while noEmptySlots
					// is on.
					if(wrapper != null)
					{
						if(this.gameObject.activeSelf == false)
						{
							this.gameObject.SetActive(true);
						}
						
						found = true;
						
						// The wrapper becomes the content, using the parent's input ID.
						this.Init(
							wrapper,
							this.contentProvider.InputID);
					}
				}
			}
			
			// Reached when no wrapper was set up on any path.
			if(found == false &&
				this.gameObject.activeSelf == true)
			{
				this.gameObject.SetActive(false);
			}
		}
		#endregion
		
		#region classes
		/// <summary>
		/// Editor-set data choosing the slot and whether empty slots are shown.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorLabel(
				"Requires a combatant as the content provider's user.\n"
				+"This game object will be disabled when no combatant is found.")]
			public ShortcutSlot slot = 
				new ShortcutSlot();
				
			/// <summary>
			/// Passed to the slot lookup, which may then return null for an empty slot.
			/// </summary>
			[EditorHelp(
				"No Empty Slots",
				"Empty shortcut slots will not be displayed.",
				"")]
			public bool noEmptySlots = false;
		}
		#endregion
	}
}

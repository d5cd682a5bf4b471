using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Derived <see cref="HUDSubContentProviderComponent{T}"/> component for providing the content component with an equipment slot.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Equipment Slot (Content Provider)")]
	public class HUDEquipmentSlotContentProviderComponent : HUDSubContentProviderComponent<HUDEquipmentSlotContentProviderComponent.Settings>
	{
		/// <summary>
		/// Defines the settings of the <see cref="HUDEquipmentSlotContentProviderComponent"/> component.
		/// It is accessed via user scripts with <see cref="HUDEquipmentSlotContentProviderComponent.settings"/>.
		/// </summary>
		public class Settings : BaseData
		{
			/// <summary>
			/// Select the slot the content components will be shown for.
			/// </summary>
			[EditorHelp("Equipment Slot", "Select the equipment slot that will be used as content.\nThe parent content provider's user must be a combatant.")]
			[EditorLabel("Requires a combatant as the content provider's user.\nThis game object will be disabled when no combatant is found.")]
			public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		}
		
		#region implemented abstract members of HUDSubContentProviderComponent

		/// <summary>
		/// Updates the content.
		/// </summary>
		public override void UpdateContent()
		{
			// Stays false unless a slot could be shown; any failed check below ends in this object
			// being disabled.
			bool active = false;
			if(this.contentProvider != null &&
			   this.settings.equipmentSlot.StoredAsset != null)
			{
				// The provider's user may be any kind of object; a null result here means the user
				// isn't a combatant, so nothing is shown.
				Combatant user = ORKComponentHelper.ToCombatant(this.contentProvider.User);
				if(user != null)
				{
					// Re-enabling is left to the provider's root check, so this object isn't
					// turned on while its root is meant to stay hidden.
					if(!base.gameObject.activeSelf &&
					   this.contentProvider.CheckRootActivate(base.gameObject))
					{
						base.gameObject.SetActive(true);
					}
					active = true;
					// The slot is looked up on the current user each update, so a changed user or
					// changed equipment is picked up without caching.
					this.Init(user.Equipment.GetSlot(this.settings.equipmentSlot.StoredAsset.Settings),
					          this.contentProvider.InputID);
				}
			}
			// Only toggles when the state differs, avoiding redundant SetActive calls on every
			// update.
			if(!active && base.gameObject.activeSelf)
			{
				base.gameObject.SetActive(false);
			}
		}
		#endregion
	}
}

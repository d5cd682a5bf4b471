/*
 * Passes the class slot that matches the selected class slot asset, taken from the combatant the
 * parent content provider is using, to Init with the provider's input ID. The object is shown when
 * CheckRootActivate allows it. It is hidden when there is no provider, no selected asset, or no
 * combatant user.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Class Slot (Content Provider)")]
	public class HUDClassSlotContentProviderComponent : HUDSubContentProviderComponent<HUDClassSlotContentProviderComponent.Settings>
	{
		/// <summary>Settings for getting the combatant's class of a parent's combatant user.</summary>
		public class Settings : BaseData
		{
			[Makinom.EditorLabel("Requires a combatant as the content provider's user.\nThis game object will be disabled when no combatant is found.")]
			[Makinom.EditorHelp("Class Slot", "Select the class slot that will be used as content.\nThe parent content provider's user must be a combatant.")]
			public AssetSelection<ClassSlotAsset> classSlot = new AssetSelection<ClassSlotAsset>();
		}


		/* public members */

		public override void UpdateContent()
		{
			var any = false;
			// Without a selected asset nothing is looked up, so the object is hidden even when the
			// user is a combatant.
			if (this.contentProvider != null && this.settings.classSlot.StoredAsset != null)
			{
				var combatant = this.contentProvider.User.ToCombatant();
				if (combatant != null)
				{
					if (!this.gameObject.activeSelf && this.contentProvider.CheckRootActivate(this.gameObject))
					{
						this.gameObject.SetActive(true);
					}
					any = true;
					// There is no range check here. The slot is found through the asset's settings
					// rather than by an index.
					this.Init(combatant.Class.GetSlot(this.settings.classSlot.StoredAsset.Settings), this.contentProvider.InputID);
				}
			}
			if (!any && this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}

/*
 * Passes a single status value of the provider's combatant on as content, by calling Init with the
 * parent provider's InputID. The object stays active only while a provider exists, a status value
 * asset is selected and the provider's user resolves to a combatant; otherwise it is deactivated.
 * Init runs on every UpdateContent call, not only when the combatant changes.
 */
using UnityEngine;

using ORKG = VeldaRia.ORKFramework.ORK;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu ("ORK Framework/UI/HUD/Status/HUD Status Value (Content Provider)")]
	public class HUDStatusValueContentProviderComponent : HUDSubContentProviderComponent<HUDStatusValueContentProviderComponent.Settings>
	{
		//--------------------------------------------------
		// Updating
		//--------------------------------------------------	

		public override void UpdateContent ()
		{
			// The flag starts false, so every failed check ends at the single deactivation below.
			bool active = false;
			if (this.contentProvider != null && this.settings.statusValue.StoredAsset != null)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant (this.contentProvider.User);
				if (combatant != null)
				{
					if (this.gameObject.activeSelf == false)
					{
						this.gameObject.SetActive (true);
					}
					active = true;
					//get status value
					this.Init (combatant.Status.Get (this.settings.statusValue.StoredAsset.Settings), this.contentProvider.InputID);
				}
			}
			if (active == false && this.gameObject.activeSelf == true)
			{
				this.gameObject.SetActive (false);
			}
		}

		//--------------------------------------------------
		// Settings
		//--------------------------------------------------	

		public class Settings : BaseData
		{
			[EditorLabel ("Requires a combatant as the content provider's user.\n" +
				"This game object will be disabled when no combatant is found.")]
			[EditorHelp ("Status Value", "Select the status value that will be used as content.\nThe parent content provider's user must be a combatant.")]
			public AssetSelection<StatusValueAsset> statusValue = new AssetSelection<StatusValueAsset>();

			public Settings ()
			{

			}
		}
	}
}

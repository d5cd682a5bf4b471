namespace VeldaRia.ORKFramework.Components
{
	using UnityEngine;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Components;

	/// <summary>
	/// HUD Component for Combatant Reaction Portraits.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Content/HUD Combatant Reaction Portrait")]
	public class HUDCombatantReactionPortraitComponent : HUDContentComponent<HUDCombatantReactionPortraitComponent.Settings>
	{
		// reset
		/// <summary>
		/// Handler for HUD Content Reset.
		/// </summary>
		protected override void Reset()
		{
			base.Reset();
			
			// The portrait component is filled in only when the component is added or reset. After
			// that it can be changed or cleared by hand.
			this.settings.portraitComponent = base.GetComponentInChildren<UIPortraitComponent>();
		}
		
		// start
		/// <summary>
		/// Handler for MonoBehaviour.Start.
		/// </summary>
		protected override void Start()
		{
			// Without a content provider or a portrait component the component turns itself off.
			// Because base.Start is then skipped, no content update is registered.
			if(this.contentProvider != null && this.settings.portraitComponent != null)
			{
				base.Start();
			}
			else
			{
				base.enabled = false;
			}
		}
		
		// update
		/// <summary>
		/// Update the content.
		/// </summary>
		public override void UpdateContent()
		{
			// With no provider the whole game object is hidden. The portrait is left as it was and
			// is not cleared.
			if(this.contentProvider == null)
			{
				if(base.gameObject.activeSelf == true)
				{
					base.gameObject.SetActive(false);
				}
				
				return;
			}

			Combatant combatant = this.contentProvider.User.ToCombatant();
			if(combatant != null)
			{
				if(base.gameObject.activeSelf == false)
				{
					base.gameObject.SetActive(true);
				}
				
				// The portrait is set again on every update, so changes to the combatant's
				// reaction portrait appear without any extra event.
				this.settings.portraitComponent.SetPortrait(combatant.UI.GetReactionPortrait());
			}
			else
			{
				// The portrait is cleared only while the object is still active, so hiding an
				// object that is already hidden does no extra work.
				if(base.gameObject.activeSelf == true)
				{
					this.settings.portraitComponent.SetPortrait(null);
					base.gameObject.SetActive(false);
				}
			}
		}
		
		/// The settings.
		/// <summary>
		/// HUD Combatant Reaction Portrait Component settings.
		/// </summary>
		public class Settings : BaseData
		{
			// portraitComponent
			/// <summary>
			/// Select the UI portrait component.
			/// </summary>
			[EditorHelp("Portrait Component", "Select the 'UI Portrait' component that will be used to display the portrait.")]
			[EditorInfo(allowSceneObjects = true)]
			public UIPortraitComponent portraitComponent = null;
		}
	}
}

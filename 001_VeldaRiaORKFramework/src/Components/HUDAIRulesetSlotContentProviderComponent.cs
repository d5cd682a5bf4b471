/*
 * Takes one AI ruleset slot, by index, from the combatant that the parent content provider is
 * using and hands it to Init together with the provider's input ID. UpdateContent activates a
 * hidden object only if CheckRootActivate agrees. A missing provider, a user that is not a
 * combatant, or an index outside the ruleset slot array deactivates it.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD AI Ruleset Slot (Content Provider)")]
	public class HUDAIRulesetSlotContentProviderComponent : HUDSubContentProviderComponent<HUDAIRulesetSlotContentProviderComponent.Settings>
	{
		/// <summary>Settings for getting an AI ruleset slot from the parent's combatant user.</summary>
		public class Settings : BaseData
		{
			[Makinom.EditorLabel("Requires a combatant as the content provider's user.\nThis game object will be disabled when no combatant is found.")]
			[Makinom.EditorHelp("Slot Index", "Define the AI ruleset slot index that will be used as content.\nThe parent content provider's user must be a combatant.")]
			[Makinom.EditorLimit(0f, false)]
			public int slotIndex = 0;
		}


		/* public members */

		public override void UpdateContent()
		{
			var any = false;
			if (this.contentProvider != null && this.settings.slotIndex >= 0)
			{
				var combatant = this.contentProvider.User.ToCombatant();
				// The upper bound is checked here. For example, with two ruleset slots only
				// indices 0 and 1 are shown, and index 2 hides the object.
				if (combatant != null && this.settings.slotIndex < combatant.AI.AIRulesetSlot.Length)
				{
					if (!this.gameObject.activeSelf && this.contentProvider.CheckRootActivate(this.gameObject))
					{
						this.gameObject.SetActive(true);
					}
					any = true;
					this.Init(combatant.AI.AIRulesetSlot[this.settings.slotIndex], this.contentProvider.InputID);
				}
			}
			if (!any && this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}

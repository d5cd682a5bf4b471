/*
 * Picks which status effects a HUD element shows for a combatant: the current ones, the current
 * ones merged with a pending preview, or only the preview's additions or removals. Register and
 * Unregister attach a notify callback to the preview events, so the HUD can refresh when the
 * preview changes or, in blinking Preview mode, on each blink. Both check the same fields, so the
 * origin settings must not change between the two calls, or different events would be
 * unsubscribed. GetEffects builds a fresh list on demand from the combatant's status and its
 * preview changes.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// HUD status effect origin.
	/// </summary>
	public class HUDStatusEffectOrigin : BaseData
	{
		[EditorHelp("Effect Origin", "Select where the displayed status effect will come from:" +
		            "\n- Current: The currently applied status effects." +
		            "\n- Preview: The preview effects (i.e. current effects with preview changes). If no preview is available, the current effects are used instead." +
		            "\n- Only Preview Add: The preview effects that'll be added. Hidden if no preview is available." +
		            "\n- Only Preview Remove: The preview effects that'll be removed. Hidden if no preview is available.", "")]
		public HUDStatusEffectOriginType origin = HUDStatusEffectOriginType.Current;
		[EditorHelp("Use Preview Blink", "This HUD element will blink between preview and actual effects based on the preview blink settings (defined in 'UI > Text Display Settings' in the status preview settings).", ""),
		EditorCondition("origin", HUDStatusEffectOriginType.Preview),
		EditorEndCondition()]
		public bool usePreviewBlink = true;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.HUDStatusEffectOrigin"/> class.
		/// </summary>
		public HUDStatusEffectOrigin()
		{
			
		}

		/// <summary>
		/// Registers the notify event to the origin.
		/// </summary>
		/// <param name="notify">The notify method.</param>
		public virtual void Register(Notify notify)
		{
			// Current effects need no preview events; every other origin listens for preview
			// changes.
			if(HUDStatusEffectOriginType.Current != this.origin)
			{
				ORK.Game.Previews.PreviewChanged += notify;
				// Blink only matters in Preview mode, because GetEffects only consults
				// PreviewBlinkVisible there.
				if(this.usePreviewBlink && HUDStatusEffectOriginType.Preview == this.origin)
				{
					ORK.Game.Previews.PreviewBlink += notify;
				}
			}
		}

		/// <summary>
		/// Unregisters the notify event from the origin.
		/// </summary>
		/// <param name="notify">The notify method.</param>
		public virtual void Unregister(Notify notify)
		{
			// Mirrors the conditions in Register so exactly the handlers added there are removed.
			if(HUDStatusEffectOriginType.Current != this.origin)
			{
				ORK.Game.Previews.PreviewChanged -= notify;
				if(this.usePreviewBlink && HUDStatusEffectOriginType.Preview == this.origin)
				{
					ORK.Game.Previews.PreviewBlink -= notify;
				}
			}
		}

		/// <summary>
		/// Gets the effects.
		/// </summary>
		/// <returns>The effects.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="combineStacked">If set to <c>true</c> combinable stacked status will be shown only once.</param>
		/// <param name="types">The types to check for. If <c>null</c>, every type will be returned.</param>
		public List<StatusEffect> GetEffects(Combatant combatant, bool combineStacked,
		                                     List<StatusEffectTypeAsset> types)
		{
			// The Current origin ignores any preview.
			if(this.origin == HUDStatusEffectOriginType.Current)
			{
				return combatant.Status.Effects.GetHUDEffects(false, combineStacked, types);
			}
			else if(HUDStatusEffectOriginType.Preview == this.origin)
			{
				List<StatusEffect> effects = combatant.Status.Effects.GetHUDEffects(false, combineStacked, types);

				// With blink on, preview changes are merged only while the blink is in its visible
				// phase; otherwise the plain current list is returned, which makes the element
				// alternate between the two.
				if(combatant.Status.PreviewAvailable &&
				   (!this.usePreviewBlink || ORK.Game.Previews.PreviewBlinkVisible))
				{
					if(combatant.Status.Preview.statusChanges.removeStatusEffects != null)
					{
						for(int c = 0; c < effects.Count; c++)
						{
							if(combatant.Status.Preview.statusChanges.removeStatusEffects.Contains(effects[c].Setting))
							{
								// Decrementing c keeps the index on the element that shifted into
								// the freed slot; removing index 2 of 5 moves the old index 3 to
								// index 2, which the next pass checks.
								effects.RemoveAt(c--);
							}
						}
					}
					if(combatant.Status.Preview.statusChanges.applyStatusEffects != null)
					{
						for(int c = 0; c < combatant.Status.Preview.statusChanges.applyStatusEffects.Count; c++)
						{
							// A null type list keeps every entry; otherwise only effects whose
							// setting type is listed are added.
							if(types == null || types.Contains(combatant.Status.Preview.statusChanges.applyStatusEffects[c].Key.type))
							{
								// Preview additions are new StatusEffect objects built from the
								// entry's Key setting, not effects applied to the combatant.
								effects.Add(
									new StatusEffect(combatant.Status.Preview.statusChanges.applyStatusEffects[c].Key));
							}
						}
					}
				}

				return effects;
			}
			else if(HUDStatusEffectOriginType.OnlyPreviewAdd == this.origin)
			{
				if(combatant.Status.PreviewAvailable)
				{
					List<StatusEffect> effects = new List<StatusEffect>();
					if(combatant.Status.Preview.statusChanges.applyStatusEffects != null)
					{
						for(int c = 0; c < combatant.Status.Preview.statusChanges.applyStatusEffects.Count; c++)
						{
							if(types == null || types.Contains(combatant.Status.Preview.statusChanges.applyStatusEffects[c].Key.type))
							{
								effects.Add(
									new StatusEffect(combatant.Status.Preview.statusChanges.applyStatusEffects[c].Key));
							}
						}
					}
					// When a preview exists but adds nothing, the result is an empty list rather
					// than null.
					return effects;
				}
			}
			else if(HUDStatusEffectOriginType.OnlyPreviewRemove == this.origin)
			{
				if(combatant.Status.PreviewAvailable)
				{
					List<StatusEffect> effects = new List<StatusEffect>();
					if(combatant.Status.Preview.statusChanges.removeStatusEffects != null)
					{
						for(int c = 0; c < combatant.Status.Preview.statusChanges.removeStatusEffects.Count; c++)
						{
							// removeStatusEffects holds settings directly, while
							// applyStatusEffects entries carry the setting in Key.
							if(types == null || types.Contains(combatant.Status.Preview.statusChanges.removeStatusEffects[c].type))
							{
								effects.Add(
									new StatusEffect(combatant.Status.Preview.statusChanges.removeStatusEffects[c]));
							}
						}
					}
					return effects;
				}
			}

			// The two Only Preview modes reach this when no preview is available, so callers must
			// handle a null result.
			return null;
		}
	}
}

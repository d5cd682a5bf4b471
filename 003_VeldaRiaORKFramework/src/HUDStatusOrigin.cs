/*
 * Decides where a HUD element takes its values from, either the current values or the status
 * preview in ORK.Game.Previews, and whether the element should be hidden. Register and Unregister
 * attach a Notify callback to PreviewChanged, and also to PreviewBlink if blinking is on, for
 * every origin except Current. Each getter first falls back to Current when blinking is on and the
 * blink is in its invisible phase. It then fills its ref outputs and returns false when the
 * element should be hidden. In the getters that set them, change and isPreview are written only on
 * preview paths, so callers must reset them before each call.
 */
using System;

using VeldaRia.Makinom;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defines how a status HUD element takes its values.
	/// </summary>
	[Serializable()]
	public class HUDStatusOrigin : BaseData
	{
		/// <summary>
		/// Read by every getter, and by Register and Unregister, which subscribe nothing when it is
		/// Current.
		/// </summary>
		[EditorHelp("Value Origin", "Select where the displayed value will come from:\n- Current: The current value.\n- Preview: The preview value. If no preview is available, the current value is used instead.\n- Preview Hide: The preview value. Hidden if no preview is available.\n- Preview Hide No Change: The preview value. Hidden if there is no change to the current value.\n- Preview Hide Change: The preview value. Hidden if a preview value has a change to the current value or there is no preview.")]
		public HUDStatusOriginType origin = HUDStatusOriginType.Current;

		/// <summary>
		/// Read at runtime in every getter, even when origin is Current. There it has no effect,
		/// because the fallback also resolves to Current.
		/// </summary>
		[EditorHelp("Use Preview Blink", "This HUD element will blink between preview and actual value based on the preview blink settings (defined in 'UI > Text Display Settings' in the status preview settings).")]
		[EditorCondition("origin", HUDStatusOriginType.Current)]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public bool usePreviewBlink = true;

		
		public HUDStatusOrigin() { }
		
		/// <summary>
		/// Pair each call with Unregister using the same notify. Unregister decides what to remove
		/// from the current origin and usePreviewBlink, so changing either in between leaves the
		/// subscriptions out of step.
		/// </summary>
		public virtual void Register(Notify notify)
		{
			switch (this.origin)
			{
				case HUDStatusOriginType.Current:
					break;
				
				default:
					ORK.Game.Previews.PreviewChanged += notify;
					if (this.usePreviewBlink)
					{
						ORK.Game.Previews.PreviewBlink += notify;
					}
					break;
			}
		}
		
		/// <summary>
		/// Mirrors Register case by case, so both must be changed together.
		/// </summary>
		public virtual void Unregister(Notify notify)
		{
			switch (this.origin)
			{
				case HUDStatusOriginType.Current:
					break;
				
				default:
					ORK.Game.Previews.PreviewChanged -= notify;
					if (this.usePreviewBlink)
					{
						ORK.Game.Previews.PreviewBlink -= notify;
					}
					break;
			}
		}
		
		/// <summary>
		/// Fills the displayed value, its max, the max value and the preview data for a status
		/// value; false means hide. On the Current path displayedValueMax simply equals
		/// displayedValue, and change and isPreview stay untouched.
		/// </summary>
		public virtual bool GetStatusValue(StatusValue statusValue, int currentValue, 
											ref int change, ref int displayedValue,
											ref int displayedValueMax, ref int maxValue, ref bool isPreview)
		{
			// Example: with origin PreviewHide, blinking on and PreviewBlinkVisible false, origin
			// becomes Current, so the current value is shown and true is returned even when no
			// preview exists.
			HUDStatusOriginType origin = (this.usePreviewBlink == true &&
				ORK.Game.Previews.PreviewBlinkVisible == false) ? HUDStatusOriginType.Current : this.origin;
			
			if (origin == HUDStatusOriginType.Current)
			{
				displayedValue = statusValue.GetDisplayValue();
				displayedValueMax = displayedValue;
				maxValue = statusValue.GetDisplayMaxValue();
			}
			else if (origin == HUDStatusOriginType.Preview)
			{
				if (statusValue.Owner.Status.PreviewAvailable == true)
				{
					displayedValue = statusValue.GetPreviewValue(true);
					displayedValueMax = statusValue.GetPreviewValueMax(true);
					maxValue = statusValue.GetPreviewMaxValue();
					// Compares GetPreviewValue(false), not the displayed GetPreviewValue(true),
					// with currentValue. With preview 40 and current 50, change is negative.
					change = statusValue.GetPreviewValue(false).CompareTo(currentValue);
					isPreview = true;
				}
				else
				{
					displayedValue = statusValue.GetDisplayValue();
					displayedValueMax = displayedValue;
					maxValue = statusValue.GetDisplayMaxValue();
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHide)
			{
				if (statusValue.Owner.Status.PreviewAvailable == true)
				{
					displayedValue = statusValue.GetPreviewValue(true);
					displayedValueMax = statusValue.GetPreviewValueMax(true);
					maxValue = statusValue.GetPreviewMaxValue();
					change = statusValue.GetPreviewValue(false).CompareTo(currentValue);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideNoChange)
			{
				if (statusValue.Owner.Status.PreviewAvailable == true)
				{
					displayedValue = statusValue.GetPreviewValue(true);
					displayedValueMax = statusValue.GetPreviewValueMax(true);
					maxValue = statusValue.GetPreviewMaxValue();
					// Hides only when both the displayed pair match and the preview equals the
					// current value. With current 50, preview 50 and displayed value and max both
					// 50, it hides. If displayedValueMax were 60, it would show with change 0.
					if (displayedValue == displayedValueMax &&
						statusValue.GetPreviewValue(false) == currentValue)
					{
						return false;
					}
					change = statusValue.GetPreviewValue(false).CompareTo(currentValue);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideChange)
			{
				if (statusValue.Owner.Status.PreviewAvailable == true)
				{
					displayedValue = statusValue.GetPreviewValue(true);
					displayedValueMax = statusValue.GetPreviewValueMax(true);
					maxValue = statusValue.GetPreviewMaxValue();
					// Exact negation of the PreviewHideNoChange test. So when this mode shows, the
					// preview equals currentValue and change always ends up 0.
					if (displayedValue != displayedValueMax ||
						statusValue.GetPreviewValue(false) != currentValue)
					{
						return false;
					}
					change = statusValue.GetPreviewValue(false).CompareTo(currentValue);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Same decisions as GetStatusValue, but for bars: a float displayed value and no
		/// displayedValueMax output. Preview paths store the int preview value in the float.
		/// </summary>
		public virtual bool GetStatusValueForBar(StatusValue statusValue, int currentValue,
							ref int change, ref float displayedValue, ref int maxValue, ref bool isPreview)
		{
			HUDStatusOriginType origin = (this.usePreviewBlink == true &&
				ORK.Game.Previews.PreviewBlinkVisible == false) ? HUDStatusOriginType.Current : this.origin;
			
			if (origin == HUDStatusOriginType.Current)
			{
				// The Current and no-preview fallbacks use GetDisplayValueForBar, while the
				// preview paths use GetPreviewValue(true).
				displayedValue = statusValue.GetDisplayValueForBar();
				maxValue = statusValue.GetDisplayMaxValue();
			}
			else if (origin == HUDStatusOriginType.Preview)
			{
				if (statusValue.Owner.Status.PreviewAvailable == true)
				{
					displayedValue = statusValue.GetPreviewValue(true);
					maxValue = statusValue.GetPreviewMaxValue();
					change = statusValue.GetPreviewValue(false).CompareTo(currentValue);
					isPreview = true;
				}
				else
				{
					displayedValue = statusValue.GetDisplayValueForBar();
					maxValue = statusValue.GetDisplayMaxValue();
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHide)
			{
				if (statusValue.Owner.Status.PreviewAvailable == true)
				{
					displayedValue = statusValue.GetPreviewValue(true);
					maxValue = statusValue.GetPreviewMaxValue();
					change = statusValue.GetPreviewValue(false).CompareTo(currentValue);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideNoChange)
			{
				if (statusValue.Owner.Status.PreviewAvailable == true)
				{
					int v = statusValue.GetPreviewValue(true);
					displayedValue = v;
					maxValue = statusValue.GetPreviewMaxValue();
					// With no ref output for the preview max, it is fetched here only for the hide
					// test, keeping the rule the same as in GetStatusValue.
					if (v == statusValue.GetPreviewValueMax(true) &&
						statusValue.GetPreviewValue(false) == currentValue)
					{
						return false;
					}
					change = statusValue.GetPreviewValue(false).CompareTo(currentValue);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideChange)
			{
				if (statusValue.Owner.Status.PreviewAvailable == true)
				{
					int v = statusValue.GetPreviewValue(true);
					displayedValue = v;
					maxValue = statusValue.GetPreviewMaxValue();
					// As in GetStatusValue, passing this test means change will be 0.
					if (displayedValue != statusValue.GetPreviewValueMax(true) ||
						statusValue.GetPreviewValue(false) != currentValue)
					{
						return false;
					}
					change = statusValue.GetPreviewValue(false).CompareTo(currentValue);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Unlike the status getters, the current value comes from modifier.GetValue(subIndex), not
		/// from a parameter. change is preview compared with current, so a positive change means
		/// the preview is higher.
		/// </summary>
		public virtual bool GetAttackModifierAttribute(AttackModifierValues modifier, int subIndex,
												ref int change, ref float value, ref bool isPreview)
		{
			HUDStatusOriginType origin = (this.usePreviewBlink == true &&
				ORK.Game.Previews.PreviewBlinkVisible == false) ? HUDStatusOriginType.Current : this.origin;
			
			if (origin == HUDStatusOriginType.Current)
			{
				value = modifier.GetValue(subIndex);
			}
			else if (origin == HUDStatusOriginType.Preview)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewValue(subIndex);
					change = value.CompareTo(modifier.GetValue(subIndex));
					isPreview = true;
				}
				else
				{
					value = modifier.GetValue(subIndex);
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHide)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewValue(subIndex);
					change = value.CompareTo(modifier.GetValue(subIndex));
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideNoChange)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewValue(subIndex);
					// Exact float equality: any difference, however small, counts as a change and
					// keeps the element shown.
					if (value == modifier.GetValue(subIndex))
					{
						return false;
					}
					change = value.CompareTo(modifier.GetValue(subIndex));
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideChange)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewValue(subIndex);
					if (value != modifier.GetValue(subIndex))
					{
						return false;
					}
					change = value.CompareTo(modifier.GetValue(subIndex));
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Same rules as GetAttackModifierAttribute, applied to a defence modifier's value at
		/// subIndex.
		/// </summary>
		public virtual bool GetDefenceModifierAttribute(DefenceModifierValues modifier, int subIndex,
										ref int change, ref float value, ref bool isPreview)
		{
			HUDStatusOriginType origin = (this.usePreviewBlink == true &&
				ORK.Game.Previews.PreviewBlinkVisible == false) ? HUDStatusOriginType.Current : this.origin;
			
			if (origin == HUDStatusOriginType.Current)
			{
				value = modifier.GetValue(subIndex);
			}
			else if (origin == HUDStatusOriginType.Preview)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewValue(subIndex);
					change = value.CompareTo(modifier.GetValue(subIndex));
					isPreview = true;
				}
				else
				{
					value = modifier.GetValue(subIndex);
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHide)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewValue(subIndex);
					change = value.CompareTo(modifier.GetValue(subIndex));
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideNoChange)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewValue(subIndex);
					if (value == modifier.GetValue(subIndex))
					{
						return false;
					}
					change = value.CompareTo(modifier.GetValue(subIndex));
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideChange)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewValue(subIndex);
					// Shows only when preview and current are exactly equal, so change is always 0
					// here.
					if (value != modifier.GetValue(subIndex))
					{
						return false;
					}
					change = value.CompareTo(modifier.GetValue(subIndex));
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Returns only the ID; there are no change or isPreview outputs. Without a preview,
		/// Preview mode falls back to GetID and the hide modes return false.
		/// </summary>
		public virtual bool GetDefenceModifiereID(DefenceModifierID modifier,
												ref int value)
		{
			HUDStatusOriginType origin = (this.usePreviewBlink == true &&
				ORK.Game.Previews.PreviewBlinkVisible == false) ? HUDStatusOriginType.Current : this.origin;
			
			if (origin == HUDStatusOriginType.Current)
			{
				value = modifier.GetID();
			}
			else if (origin == HUDStatusOriginType.Preview)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewID();
				}
				else
				{
					value = modifier.GetID();
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHide)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewID();
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideNoChange)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewID();
					// Compares IDs directly: the same ID in preview and current hides the element
					// in this mode.
					if (value == modifier.GetID())
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideChange)
			{
				if (modifier.Owner.Status.PreviewAvailable == true)
				{
					value = modifier.GetPreviewID();
					if (value != modifier.GetID())
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Reports used actions, or remaining actions when invertUsedActions is set. The hide tests
		/// and change always use the raw used counts, not the possibly inverted usedValue.
		/// </summary>
		public virtual bool GetActionsPerTurn(Combatant combatant, bool invertUsedActions,
									ref int change, ref float usedValue, ref bool isPreview)
		{
			HUDStatusOriginType origin = (this.usePreviewBlink == true &&
				ORK.Game.Previews.PreviewBlinkVisible == false) ? HUDStatusOriginType.Current : this.origin;
			
			if (origin == HUDStatusOriginType.Current)
			{
				// Remaining is ActionBar minus the used count. For example, ActionBar 4 with 1
				// used gives 3.
				usedValue = invertUsedActions == true ? 
					combatant.Battle.ActionBar - combatant.Battle.UsedActionBar : 
					combatant.Battle.UsedActionBar;
			}
			else if (origin == HUDStatusOriginType.Preview)
			{
				if (combatant.Status.PreviewAvailable == true)
				{
					// The inverted preview still subtracts from the current ActionBar. With
					// ActionBar 4 and 3 preview actions used, usedValue is 1.
					usedValue = invertUsedActions == true ? 
						combatant.Battle.ActionBar - combatant.Status.Preview.usedActionBar : 
						combatant.Status.Preview.usedActionBar;
						// The order is current compared with preview, the reverse of the other
						// getters. With 1 used now and 3 in the preview, change is negative.
						change = combatant.Battle.UsedActionBar.CompareTo(combatant.Status.Preview.usedActionBar);
					isPreview = true;
				}
				else
				{
					usedValue = invertUsedActions == true ? 
						combatant.Battle.ActionBar - combatant.Battle.UsedActionBar : 
						combatant.Battle.UsedActionBar;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHide)
			{
				if (combatant.Status.PreviewAvailable == true)
				{
					usedValue = invertUsedActions == true ? 
						combatant.Battle.ActionBar - combatant.Status.Preview.usedActionBar : 
						combatant.Status.Preview.usedActionBar;
					change = combatant.Battle.UsedActionBar.CompareTo(combatant.Status.Preview.usedActionBar);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideNoChange)
			{
				if (combatant.Status.PreviewAvailable == true)
				{
					usedValue = invertUsedActions == true ? 
						combatant.Battle.ActionBar - combatant.Status.Preview.usedActionBar : 
						combatant.Status.Preview.usedActionBar;
					// usedValue can be inverted, so the raw preview used count is compared with
					// the raw UsedActionBar to keep this a used-to-used comparison.
					if (combatant.Status.Preview.usedActionBar == combatant.Battle.UsedActionBar)
					{
						return false;
					}			
					change = combatant.Battle.UsedActionBar.CompareTo(combatant.Status.Preview.usedActionBar);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideChange)
			{
				if (combatant.Status.PreviewAvailable == true)
				{
					usedValue = invertUsedActions == true ? 
						combatant.Battle.ActionBar - combatant.Status.Preview.usedActionBar : 
						combatant.Status.Preview.usedActionBar;
					// Shows only when the preview uses exactly as many actions as now, so change
					// is 0.
					if (combatant.Status.Preview.usedActionBar != combatant.Battle.UsedActionBar)
					{
						return false;
					}
					change = combatant.Battle.UsedActionBar.CompareTo(combatant.Status.Preview.usedActionBar);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Reports the grid move range from the battle state, or from the preview's gridMoveRange.
		/// change is preview compared with current, so a positive change means more range in the
		/// preview.
		/// </summary>
		public virtual bool GetGridMoveRange(Combatant combatant,
								ref int change, ref float range, ref bool isPreview)
		{
			HUDStatusOriginType origin = (this.usePreviewBlink == true &&
				ORK.Game.Previews.PreviewBlinkVisible == false) ? HUDStatusOriginType.Current : this.origin;
			
			if (origin == HUDStatusOriginType.Current)
			{
				range = combatant.Battle.GridMoveRange;
			}
			else if (origin == HUDStatusOriginType.Preview)
			{
				if (combatant.Status.PreviewAvailable == true)
				{
					range = combatant.Status.Preview.gridMoveRange;
					change = combatant.Status.Preview.gridMoveRange.CompareTo(combatant.Battle.GridMoveRange);
					isPreview = true;
				}
				else
				{
					range = combatant.Battle.GridMoveRange;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHide)
			{
				if (combatant.Status.PreviewAvailable == true)
				{
					range = combatant.Status.Preview.gridMoveRange;
					change = combatant.Status.Preview.gridMoveRange.CompareTo(combatant.Battle.GridMoveRange);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideNoChange)
			{
				if (combatant.Status.PreviewAvailable == true)
				{
					range = combatant.Status.Preview.gridMoveRange;
					// Exact float comparison of the preview and current range decides hiding in
					// this mode.
					if (range == combatant.Battle.GridMoveRange)
					{
						return false;
					}
					change = combatant.Status.Preview.gridMoveRange.CompareTo(combatant.Battle.GridMoveRange);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			else if (origin == HUDStatusOriginType.PreviewHideChange)
			{
				if (combatant.Status.PreviewAvailable == true)
				{
					range = combatant.Status.Preview.gridMoveRange;
					// The inverse test: it shows only when the ranges match, leaving change 0.
					if (range != combatant.Battle.GridMoveRange)
					{
						return false;
					}
					change = combatant.Status.Preview.gridMoveRange.CompareTo(combatant.Battle.GridMoveRange);
					isPreview = true;
				}
				else
				{
					return false;
				}
			}
			return true;
		}
	}
}

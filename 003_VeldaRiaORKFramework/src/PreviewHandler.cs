using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework.AI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Decides which of the forced, tooltip, current and selection previews is active, pushes it to
	/// combatants' status when it changes, and runs the blink timer.
	/// </summary>
	public class PreviewHandler
	{
		/// <summary>
		/// Uses explicit Delegate.Combine/Remove so the fields can be raised directly by this class
		/// and its subclasses.
		/// </summary>
		public event Notify PreviewBlink
		{
			add { this.previewBlinkHandler = (Notify)Delegate.Combine(this.previewBlinkHandler, value); }
			remove { this.previewBlinkHandler = (Notify)Delegate.Remove(this.previewBlinkHandler, value); }
		}

		public event Notify PreviewChanged
		{
			add { this.previewChangedHandler = (Notify)Delegate.Combine(this.previewChangedHandler, value); }
			remove { this.previewChangedHandler = (Notify)Delegate.Remove(this.previewChangedHandler, value); }
		}

		/// <summary>
		/// The current preview.
		/// </summary>
		protected PreviewSelection currentPreview;
		/// <summary>
		/// The forced preview.
		/// </summary>
		protected PreviewSelection forcedPreview;
		/// <summary>
		/// The preview of the current selection.
		/// </summary>
		protected PreviewSelection selectionPreview;
		/// <summary>
		/// The last fired preview.
		/// </summary>
		protected PreviewSelection lastFiredPreview;

		/// <summary>
		/// The last used tooltip combatant.
		/// </summary>
		protected Combatant lastTooltipCombatant;
		/// <summary>
		/// The last used tooltip action.
		/// </summary>
		protected IShortcut lastTooltipAction;

		/// <summary>
		/// The time used for preview blinking.
		/// </summary>
		protected float previewBlinkTime = 0.0f;
		/// <summary>
		/// The preview visibility.
		/// </summary>
		protected bool previewBlinkVisible = true;

		/// <summary>
		/// The highlighted equipment slot.
		/// </summary>
		protected EquipmentSlot highlightedEquipmentSlot;
		/// <summary>
		/// The highlighted combat class slot.
		/// </summary>
		protected ClassSlot highlightedClassSlot;
		/// <summary>
		/// The highlighted AI behaviour slot.
		/// </summary>
		protected AIBehaviourSlot highlightedAIBehavoiurSlot;
		/// <summary>
		/// The highlighted AI ruleset slot.
		/// </summary>
		protected AIRulesetSlot highlightedAIRulesetSlot;

		/// <summary>
		/// The highlighted shotcut slot origin.
		/// </summary>
		protected ShortcutSlotOrigin highlightedShortcutSlot = new ShortcutSlotOrigin();
		/// <summary>
		/// The preview blinking handler.
		/// </summary>
		protected Notify previewBlinkHandler;
		/// <summary>
		/// The preview changed handler.
		/// </summary>
		protected Notify previewChangedHandler;

		public PreviewHandler()
		{
		}

		/// <summary>
		/// Register this instance.
		/// </summary>
		public virtual void Register()
		{
			// Subscribes to UI events; nothing here unsubscribes, so calling Register twice would
			// make each handler fire twice.
			Maki.UI.CursorOverChanged += this.CursorOverChanged;
			Maki.UI.UIClosed += RemoveBoxPreview;
			Maki.UI.Tooltip.TooltipChanged += this.TooltipChanged;
			Maki.UI.Drag.DragStarted += this.DragStarted;
			Maki.UI.Drag.DragEnded += this.DragEnded;
		}

		/// <summary>
		/// Gets the tooltip content.
		/// </summary>
		/// <returns>The tooltip content.</returns>
		public virtual IContent GetTooltip()
		{
			// Forced preview comes before the current preview for tooltip content; the selection
			// preview is never used here.
			if(ORK.UISettings.tooltip.previewTooltip)
			{
				if(this.forcedPreview != null)
				{
					return this.forcedPreview.Content;
				}
				if(this.currentPreview != null)
				{
					return this.currentPreview.Content;
				}
			}
			return null;
		}

		/// <summary>
		/// Tick this instance.
		/// </summary>
		public virtual void Tick()
		{
			if(ORK.TextDisplaySettings.preview.blinkPreview)
			{
				if(this.Preview != null)
				{
					// Unscaled time keeps the blink running while the game is paused or
					// time-scaled.
					this.previewBlinkTime += Time.unscaledDeltaTime;

					if(this.previewBlinkTime >= ORK.TextDisplaySettings.preview.blinkTime)
					{
						// Going through the property resets the timer to 0 and raises
						// PreviewBlink, so each toggle starts a fresh interval.
						this.PreviewBlinkVisible = !this.previewBlinkVisible;
					}
				}
			}
		}

		/// <summary>
		/// Raised when the cursor over changes.
		/// </summary>
		protected virtual void CursorOverChanged()
		{
			// When the cursor enters or leaves UI, the selection preview may become hidden or
			// visible again, so the active preview is fired anew.
			if(ORK.TextDisplaySettings.preview.uiHidesSelectionPreviews)
			{
				if(this.selectionPreview != null)
				{
					this.FireSelectedShortcut(this.Preview);
				}
			}
		}

		/// <summary>
		/// Raised when the tooltip content changes.
		/// </summary>
		protected virtual void TooltipChanged()
		{
			if(ORK.TextDisplaySettings.preview.tooltipPreview)
			{
				var newPreview = this.Preview;
				// Only fires when the tooltip actually changes which preview is active, avoiding
				// repeated status updates.
				if(this.lastFiredPreview != newPreview)
				{
					FireSelectedShortcut(newPreview);
				}
			}

			// show targets
			if(ORK.Battle.Grid != null && ORK.Battle.SelectingCombatant != null
				&& ORK.Battle.SelectingCombatant.Battle.BattleMenu != null)
			{
				var tooltipAction = GetTooltipShortcut();
				// A different selecting combatant means the previous one's target highlight must
				// be cleared first.
				if(this.lastTooltipCombatant != ORK.Battle.SelectingCombatant)
				{
					this.ClearLastTooltipAction();
				}
				ORK.Battle.SelectingCombatant.Battle.BattleMenu.TargetHighlight.TooltipAction(tooltipAction);
				this.lastTooltipCombatant = ORK.Battle.SelectingCombatant;
				this.lastTooltipAction = tooltipAction;
			}
			else
			{
				// Outside a grid battle menu any leftover tooltip target highlight is removed.
				this.ClearLastTooltipAction();
			}
		}

		/// <summary>
		/// Gets the tooltip shortcut.
		/// </summary>
		/// <returns>The tooltip shortcut.</returns>
		public virtual IShortcut GetTooltipShortcut()
		{
			IShortcut shortcut = null;
			// Only preview selections flagged as tooltips count; link shortcuts resolve to their
			// wrapped shortcut.
			var preview = Maki.UI.Tooltip.TooltipContent as PreviewSelection;
			if(preview != null && preview.IsTooltip)
			{
				if(preview.Content is AbilityShortcut)
				{
					shortcut = (AbilityShortcut)preview.Content;
				}
				else if(preview.Content is ItemShortcut)
				{
					shortcut = (ItemShortcut)preview.Content;
				}
				else if(preview.Content is AbilityLinkShortcut)
				{
					shortcut = ((AbilityLinkShortcut)preview.Content).Shortcut;
				}
			}
			return shortcut;
		}

		/// <summary>
		/// Clears the last tooltip action.
		/// </summary>
		protected virtual void ClearLastTooltipAction()
		{
			// Both must be set; the highlight is only cleared on the combatant that last received
			// a tooltip action.
			if(this.lastTooltipCombatant != null && this.lastTooltipAction != null)
			{
				this.lastTooltipCombatant.Battle.BattleMenu.TargetHighlight.TooltipAction(null);
				this.lastTooltipCombatant = null;
				this.lastTooltipAction = null;
			}
		}

		/// <summary>
		/// Raised when a drag is started.
		/// </summary>
		protected virtual void DragStarted()
		{
			if(ORK.TextDisplaySettings.preview.dragPreview)
			{
				// Only shortcut drags produce a preview; it becomes the forced preview, which wins
				// over all others.
				if(Maki.UI.Drag.DragContent != null && Maki.UI.Drag.DragContent.Content is DragShortcutWrapper)
				{
					var shortcutDrag = (DragShortcutWrapper)Maki.UI.Drag.DragContent.Content;
					this.ForcedPreview = new PreviewSelection(shortcutDrag.User,
						null, (IPreviewable)shortcutDrag.Shortcut, false);
				}
			}
		}

		/// <summary>
		/// Raised when a drag is ended.
		/// </summary>
		protected virtual void DragEnded()
		{
			if(ORK.TextDisplaySettings.preview.dragPreview)
			{
				// Clears the forced preview whatever was dragged; setting null when already null
				// fires nothing.
				this.ForcedPreview = null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the preview is blink visible.
		/// </summary>
		/// <value>true if the preview is blink visible, false, if not.</value>
		public virtual bool PreviewBlinkVisible
		{
			get { return this.previewBlinkVisible; }
			set
			{
				this.previewBlinkTime = 0.0f;
				this.previewBlinkVisible = value;
				this.FirePreviewBlink();
			}
		}

		/// <summary>
		/// Fires the preview blink.
		/// </summary>
		protected virtual void FirePreviewBlink()
		{
			if(this.previewBlinkHandler != null)
			{
				this.previewBlinkHandler();
			}
		}

		/// <summary>
		/// Fires the selected shortcut.
		/// </summary>
		/// <param name="shortcut">Shortcut.</param>
		protected virtual void FireSelectedShortcut(PreviewSelection shortcut)
		{
			this.lastFiredPreview = shortcut;
			// Each new preview restarts blinking in the configured start state.
			this.PreviewBlinkVisible = ORK.TextDisplaySettings.preview.blinkStartWithPreview;
			// anyone within active group
			var allycombatants = ORK.Game.ActiveGroup.GetGroup();
			for(var i = 0; i < allycombatants.Count; i++)
			{
				allycombatants[i].Status.SelectedShortcutChanged(shortcut);
			}

			// Other combatants are updated for a preview whose content type is enabled for them,
			// and are cleared when the preview becomes null.
			if(!ORK.TextDisplaySettings.preview.onlyPlayerGroup
				&& (shortcut == null || (
					(shortcut.Content is AbilityShortcut && ORK.TextDisplaySettings.preview.othersPreviewAbilities
						|| shortcut.Content is ItemShortcut && ORK.TextDisplaySettings.preview.othersPreviewItems
						|| (shortcut.Content is EquipShortcut || shortcut.Content is EquipSlotWrapperShortcut)
							&& ORK.TextDisplaySettings.preview.othersPreviewEquipment))))
			{
				// non active party
				var otherCombatants = ORK.Game.Combatants.Get(ORK.Game.ActiveGroup.Leader, false, null,
					ORK.TextDisplaySettings.preview.isEnemy, ORK.TextDisplaySettings.preview.isDead,
					ORK.TextDisplaySettings.preview.inBattle, null);
				for(var i = 0; i < otherCombatants.Count; i++)
				{
					otherCombatants[i].Status.SelectedShortcutChanged(shortcut);
				}
			}

			if(this.previewChangedHandler != null)
			{
				this.previewChangedHandler();
			}
		}

		/// <summary>
		/// Removes the box preview.
		/// </summary>
		/// <param name="box">Box.</param>
		public virtual void RemoveBoxPreview(IUIBase box)
		{
			// Each preview opened from a box is dropped when that box closes, so no preview
			// outlives its UI.
			if(this.forcedPreview != null && this.forcedPreview.BoxOrigin == box)
			{
				this.ForcedPreview = null;
			}
			if(this.selectionPreview != null && this.selectionPreview.BoxOrigin == box)
			{
				this.SelectionPreview = null;
			}
			if(this.currentPreview != null && this.currentPreview.BoxOrigin == box)
			{
				this.Preview = null;
			}
		}

		/// <summary>
		/// Gets the highlighted shortcut slot.
		/// </summary>
		/// <value>The highlighted shortcut slot.</value>
		public virtual ShortcutSlotOrigin HighlightedShortcutSlot
		{
			get { return this.highlightedShortcutSlot; }
		}

		/// <summary>
		/// Gets or sets the preview.
		/// </summary>
		/// <value>The preview.</value>
		public virtual PreviewSelection Preview
		{
			// Priority with overrule: forced, tooltip, current, then selection. Without overrule:
			// forced, selection, tooltip, then current. The selection preview is skipped while the
			// cursor is over UI if the UI hides selection previews.
			get
			{
				if(ORK.TextDisplaySettings.preview.overruleSelectionPreviews)
				{
					if(this.forcedPreview != null)
					{
						return this.forcedPreview;
					}
					else if(ORK.TextDisplaySettings.preview.tooltipPreview
						&& Maki.UI.Tooltip.TooltipContent is PreviewSelection)
					{
						return (PreviewSelection)Maki.UI.Tooltip.TooltipContent;
					}
					else if(this.currentPreview != null)
					{
						return this.currentPreview;
					}
					else if(this.selectionPreview != null
						&& (!Maki.UI.IsCursorOver || !ORK.TextDisplaySettings.preview.uiHidesSelectionPreviews))
					{
						return this.selectionPreview;
					}
					return null;
				}
				else
				{
					if(this.forcedPreview != null)
					{
						return this.forcedPreview;
					}
					else if(this.selectionPreview != null
						&& (!Maki.UI.IsCursorOver || !ORK.TextDisplaySettings.preview.uiHidesSelectionPreviews))
					{
						return this.selectionPreview;
					}
					else if(ORK.TextDisplaySettings.preview.tooltipPreview
						&& Maki.UI.Tooltip.TooltipContent is PreviewSelection)
					{
						return (PreviewSelection)Maki.UI.Tooltip.TooltipContent;
					}
					return this.currentPreview;
				}
			}
			set
			{
				// All three setters compare the resolved Preview before and after, so changing a
				// lower-priority preview that stays hidden fires nothing.
				if(this.currentPreview != value)
				{
					var oldPreview = this.Preview;
					this.currentPreview = value;
					if(oldPreview != this.Preview)
					{
						this.FireSelectedShortcut(this.Preview);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the forced preview.
		/// </summary>
		/// <value>The forced preview.</value>
		public virtual PreviewSelection ForcedPreview
		{
			get { return this.forcedPreview; }
			set
			{
				if(this.forcedPreview != value)
				{
					var oldPreview = this.Preview;
					this.forcedPreview = value;
					if(oldPreview != this.Preview)
					{
						this.FireSelectedShortcut(this.Preview);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the selection preview.
		/// </summary>
		/// <value>The selection preview.</value>
		public virtual PreviewSelection SelectionPreview
		{
			get { return this.selectionPreview; }
			set
			{
				if(this.selectionPreview != value)
				{
					var oldPreview = this.Preview;
					this.selectionPreview = value;
					if(oldPreview != this.Preview)
					{
						this.FireSelectedShortcut(this.Preview);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the highlighted equipment slot.
		/// </summary>
		/// <value>The highlighted equipment slot.</value>
		public virtual EquipmentSlot HighlightedEquipmentSlot
		{
			get { return this.highlightedEquipmentSlot; }
			set { this.highlightedEquipmentSlot = value; }
		}

		/// <summary>
		/// Gets or sets the highlighted class slot.
		/// </summary>
		/// <value>The highlighted class slot.</value>
		public virtual ClassSlot HighlightedClassSlot
		{
			get { return this.highlightedClassSlot; }
			set { this.highlightedClassSlot = value; }
		}

		/// <summary>
		/// Gets or sets the highlighted AI behaviour slot.
		/// </summary>
		/// <value>The highlighted AI behaviour slot.</value>
		public virtual AIBehaviourSlot HighlightedAIBehaviourSlot
		{
			get { return this.highlightedAIBehavoiurSlot; }
			set { this.highlightedAIBehavoiurSlot = value; }
		}

		/// <summary>
		/// Gets or sets the highlighted AI ruleset slot.
		/// </summary>
		/// <value>The highlighted AI ruleset slot.</value>
		public virtual AIRulesetSlot HighlightedAIRulesetSlot
		{
			get { return this.highlightedAIRulesetSlot; }
			set { this.highlightedAIRulesetSlot = value; }
		}
	}
}

/*
 * Displays one shortcut slot in a HUD. On each content update it reads the DragShortcutWrapper
 * supplied by the content provider. When the shortcut or its slot origin differs from the one
 * shown, it swaps the spawned UI prefab, moves the passive-toggle subscription to the new shortcut
 * and collects the color changers again. Every frame, CheckState picks one of the configured
 * visual states and reapplies it only when the state kind differs from lastState or
 * markStateChanged is set. Pointer events highlight the slot, show a tooltip preview, start and
 * forward drags and run the configured click use. A drop is accepted only while the cursor is over
 * the slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using UnityEngine.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu ("ORK Framework/UI/HUD/Status/HUD Shortcut Slot Content")]
	public class HUDShortcutSlotContentComponent : HUDContentComponent<HUDShortcutSlotContentComponent.Settings>, 
		IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IHUDDrop
	{
		/// <summary>
		/// Set only when OnBeginDrag actually starts a drag, so OnDrag and OnEndDrag forward to the
		/// drag system only for drags this slot began.
		/// </summary>
		protected bool isDragging = false;
		/// <summary>
		/// Hover flag kept between enter and exit; UpdateContent uses it to highlight a newly
		/// assigned shortcut at once, and DropReceived uses it to decide whether a drop belongs to
		/// this slot.
		/// </summary>
		protected bool isCursorOver = false;
		/// <summary>
		/// Wrapper currently displayed; it is compared with the provider's wrapper to detect
		/// changes, and it is the source of the passive-toggle subscription.
		/// </summary>
		protected DragShortcutWrapper shortcutWrapper = null;
		/// <summary>
		/// Tooltip last placed as cursor content; OnPointerExit clears the cursor content only
		/// while it is still this object.
		/// </summary>
		protected PreviewSelection lastPreview = null;
		/// <summary>
		/// Visual state last applied by CheckState; no CheckState branch assigns Blank, so
		/// resetting to Blank forces the next check to apply a state again.
		/// </summary>
		protected ShortcutHUDSlotState lastState = ShortcutHUDSlotState.Blank;
		/// <summary>
		/// Set when the look can change without the state kind changing (hover, passive toggle, new
		/// content); CheckState then reapplies the state even if it matches lastState, and clears
		/// the flag.
		/// </summary>
		protected bool markStateChanged = false;

		/// <summary>
		/// Source asset of prefabInstance; when the next resolved prefab is the same asset, the
		/// instance is kept and only its provider's user is replaced.
		/// </summary>
		protected GameObject currentPrefab = null;//used to optimize spawning/replacing shortcut prefabs
		protected GameObject prefabInstance = null;
		/// <summary>
		/// Content provider on the spawned instance's root, if it has one; it receives the wrapper
		/// as its user so the prefab's own HUD content shows this shortcut.
		/// </summary>
		protected HUDContentProviderComponent prefabContentProvider = null;

		/// <summary>
		/// Color changers on this object and its children, including the spawned prefab; they are
		/// passed to whichever state setting is enabled.
		/// </summary>
		protected List<UIColorChanger> colorChangers = null;

		//--------------------------------------------------
		// Updating
		//--------------------------------------------------	

		public virtual void OnDisable ()
		{
			// Resetting the state makes the first CheckState after the slot is enabled again apply
			// the current state, rather than trusting lastState.
			this.markStateChanged = true;
			this.lastState = ShortcutHUDSlotState.Blank;
			// The cursor content is cleared only when it is this exact object, so a tooltip set by
			// another slot stays in place.
			if (this.shortcutWrapper != null && this.settings.slotInput.enableTooltip && Maki.UI.UICursorContent == this.shortcutWrapper)
			{
				Maki.UI.UICursorContent = null;
			}
		}

		/// <summary>
		/// When the provider still supplies the same shortcut for the same slot origin, nothing
		/// here changes, and visual updates come only from CheckState in Update.
		/// </summary>
		public override void UpdateContent ()
		{
			// Without a provider the slot hides, drops its passive subscription and forgets its
			// wrapper, so the next valid wrapper is treated as a change.
			if (this.contentProvider == null)
			{
				//no content provider (should be impossible)
				if (this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive (false);
				}
				this.UnregisterShortcutChanges ();
				this.shortcutWrapper = null;
				this.lastState = ShortcutHUDSlotState.Blank;
				return;
			}
			// The provider's user must be a DragShortcutWrapper that has a slot origin; anything
			// else hides the slot.
			DragShortcutWrapper wrapper = contentProvider.User as DragShortcutWrapper;
			if (wrapper == null || wrapper.SlotOrigin == null)
			{
				//invalid content container
				if (this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive (false);
					this.UnregisterShortcutChanges ();
					this.shortcutWrapper = null;
					this.lastState = ShortcutHUDSlotState.Blank;
				}
				return;
			}
			//check, whether to change the displayed content
			//shortcut wrapper already assigned? has the shortcut been changed? has the slot origin been changed?
			if (this.shortcutWrapper == null || this.shortcutWrapper.Shortcut != wrapper.Shortcut || 
				this.shortcutWrapper.SlotOrigin.Is (wrapper.SlotOrigin) == false)
			{
				// Unsubscribing has to happen before the wrapper is replaced, because
				// UnregisterShortcutChanges reads this.shortcutWrapper; in the reverse order the
				// old ability's event would keep calling this component.
				this.UnregisterShortcutChanges ();
				this.shortcutWrapper = wrapper;
				this.RegisterShortcutChanges ();

				if (this.gameObject.activeSelf == false)
				{
					this.gameObject.SetActive (true);
				}

				// Blank plus the flag makes the CheckState call at the end apply the new
				// shortcut's state, even when the state kind matches the previous shortcut's.
				this.markStateChanged = true;
				this.lastState = ShortcutHUDSlotState.Blank;

				//choose the correct ui prefab
				GameObject prefab = null;
				// Empty slot: the default empty UI entry for emptyKey wins unless it yields
				// nothing, or emptyOverride is set and an emptyPrefab is given. Example: default
				// UI gives A and emptyPrefab is B; with override off the result is A, with
				// override on it is B, and with no default UI it is B.
				if (wrapper.Shortcut == null)
				{
					//get prefab from the default empty ui
					UIShortcutSettings s = ORK.ShortcutSettings.defaultEmptyUI;
					if (s != null)
					{
						prefab = s.Get (this.settings.emptyKey).Get () as GameObject;
					}
					//empty prefab is specified and no default empty ui is defined or empty ui is override
					if (prefab == null || (this.settings.emptyPrefab != null && this.settings.emptyOverride == true))
					{
						prefab = this.settings.emptyPrefab;
					}
				}
				else
				{
					// Only shortcuts implementing IUIShortcut supply their own UI settings, looked
					// up by assignedKey; assignedPrefab then replaces or backs up that result
					// under the same rules as the empty case.
					if (wrapper.Shortcut is IUIShortcut)
					{
						//get prefab from shortcut based ui
						UIShortcutSettings s = ((IUIShortcut)wrapper.Shortcut).GetUISettings ();
						if (s != null)
						{
							prefab = s.Get (this.settings.assignedKey).Get () as GameObject;
						}
					}
					//prefab is not defined or assigned prefab is override
					if (prefab == null || (this.settings.assignedPrefab != null && this.settings.assignedOverride == true))
					{
						prefab = this.settings.assignedPrefab;
					}
				}

				//create, update or dispose the currently displayed prefab
				if (prefab != null)
				{
					// The reference comparison against the previous source asset means that
					// switching between two shortcuts that resolve to the same prefab keeps the
					// existing instance and the collected color changers.
					if (this.currentPrefab == prefab)
					{
						//prefab stays the same, only update the content provider, color changer have to stay the same
						if (this.prefabContentProvider != null)
						{
							this.prefabContentProvider.User = wrapper;
						}
					}
					else
					{
						//destroy old prefab
						if (this.prefabInstance != null)
						{
							// The old instance is destroyed and its references cleared before the
							// new prefab is spawned, so only one spawned instance is tracked at a
							// time.
							UnityWrapper.Destroy (this.prefabInstance);
							this.prefabContentProvider = null;
							this.prefabInstance = null;
						}
						//create new instance
						this.currentPrefab = prefab;
						// The instance is parented to the configured spawn parent, or to this
						// object when none is set.
						this.prefabInstance = UnityWrapper.Instantiate (prefab, this.settings.parent != null ? this.settings.parent.transform : this.transform);
						// This can be null when the prefab's root has no provider; the instance is
						// then shown without receiving the wrapper.
						this.prefabContentProvider = this.prefabInstance.GetComponent<HUDContentProviderComponent> ();
						if (this.prefabContentProvider != null)
						{
							this.prefabContentProvider.User = wrapper;
						}

						//find new color changer
						this.FindColorChangers ();
					}
				}
				else
				{
					// With no prefab resolved, any spawned instance is removed, and the color
					// changers are collected again so changers from the removed instance are no
					// longer used.
					if (this.prefabInstance != null)
					{
						UnityWrapper.Destroy (this.prefabInstance);
						this.prefabContentProvider = null;
						this.prefabInstance = null;
					}
					// Clearing the source asset makes the next resolved prefab spawn a fresh
					// instance.
					this.currentPrefab = null;
					
					//find new color changer
					this.FindColorChangers ();
				}

				// If the pointer already rests on the slot when its content changes, the new
				// shortcut is highlighted and its tooltip shown without waiting for another enter
				// event.
				if (this.isCursorOver == true)
				{
					//mark the shortcut as highlighted again
					this.shortcutWrapper.SlotOrigin.SetHighlighted ();
					if (this.settings.slotInput.enableTooltip == true)
					{
						//add as tooltip
						this.lastPreview = new PreviewSelection (this.shortcutWrapper.User,
							null, this.shortcutWrapper.Shortcut, this.settings.slotInput.enableTooltip);
						Maki.UI.UICursorContent = this.lastPreview;
					}
				}
				// Applies the new shortcut's state immediately instead of on the next Update.
				this.CheckState ();
			}
		}

		/// <summary>
		/// The list is rebuilt on every call, so it has to run after the spawned instance changes.
		/// </summary>
		protected virtual void FindColorChangers ()
		{
			ArrayHelper.GetBlank (ref this.colorChangers);
			// The list overload without includeInactive skips inactive children, so changers on
			// inactive children are not collected.
			this.gameObject.GetComponentsInChildren<UIColorChanger> (this.colorChangers);
			for (int i=0;i<this.colorChangers.Count;i++)
			{
				// Each changer refreshes its renderers, because spawning or removing the prefab
				// can change the renderers below this object.
				this.colorChangers[i].UpdateRenderers ();
			}
		}

		protected override void Update ()
		{
			base.Update ();
			// Checking every frame catches changes to IsActive and IsUseable, which raise no event
			// here.
			this.CheckState ();
		}

		/// <summary>
		/// The order of the checks sets precedence: empty, then active, then useable, then
		/// inactive; a shortcut that is both active and useable shows activeState. Each branch
		/// enables one state setting and disables the rest. The highlight flag is read only when a
		/// state is enabled, so hover changes must set markStateChanged to show.
		/// </summary>
		protected virtual void CheckState ()
		{
			if (this.shortcutWrapper != null)
			{
				if (this.shortcutWrapper.Shortcut == null)
				{
					if (ShortcutHUDSlotState.Empty != this.lastState || this.markStateChanged)
					{
						this.lastState = ShortcutHUDSlotState.Empty;
						this.settings.emptyState.Enable (this.shortcutWrapper.IsHighlighted, this.colorChangers);
						this.settings.activeState.Disable ();
						this.settings.useableState.Disable ();
						this.settings.inactiveState.Disable ();
						this.settings.passiveAbilityEnabledState.Disable ();
						this.settings.passiveAbilityDisabledState.Disable ();
					}
				}
				else if (this.shortcutWrapper.IsActive == true)
				{
					if (ShortcutHUDSlotState.Active != this.lastState || this.markStateChanged)
					{
						this.lastState = ShortcutHUDSlotState.Active;
						this.settings.activeState.Enable (this.shortcutWrapper.IsHighlighted, this.colorChangers);
						this.settings.emptyState.Disable ();
						this.settings.useableState.Disable ();
						this.settings.inactiveState.Disable ();
						this.settings.passiveAbilityEnabledState.Disable ();
						this.settings.passiveAbilityDisabledState.Disable ();
					}
				}
				else if (this.shortcutWrapper.IsUseable == true)
				{
					if (ShortcutHUDSlotState.Useable != this.lastState || this.markStateChanged)
					{
						this.lastState = ShortcutHUDSlotState.Useable;
						// A toggleable passive ability in the useable state shows the passive
						// enabled or disabled state instead of useableState. lastState stays
						// Useable either way, so a toggle becomes visible only through the
						// PassiveStateChanged subscription setting markStateChanged.
						var abilityShortcut = this.shortcutWrapper.Shortcut as AbilityShortcut;
						if (abilityShortcut != null && abilityShortcut.IsPassiveToggleable == true)
						{
							if (abilityShortcut.IsPassiveEnabled == true)
							{
								this.settings.passiveAbilityEnabledState.Enable (this.shortcutWrapper.IsHighlighted, this.colorChangers);
								this.settings.passiveAbilityDisabledState.Disable ();
							}
							else
							{
								this.settings.passiveAbilityDisabledState.Enable (this.shortcutWrapper.IsHighlighted, this.colorChangers);
								this.settings.passiveAbilityEnabledState.Disable ();
							}
							this.settings.useableState.Disable ();
						}
						else
						{
							this.settings.useableState.Enable (this.shortcutWrapper.IsHighlighted, this.colorChangers);
							this.settings.passiveAbilityEnabledState.Disable ();
							this.settings.passiveAbilityDisabledState.Disable ();
						}
						this.settings.emptyState.Disable ();
						this.settings.activeState.Disable ();
						this.settings.inactiveState.Disable ();
					}
				}
				else
				{
					if (ShortcutHUDSlotState.Inactive != this.lastState || this.markStateChanged)
					{
						this.lastState = ShortcutHUDSlotState.Inactive;
						this.settings.inactiveState.Enable (this.shortcutWrapper.IsHighlighted, this.colorChangers);
						this.settings.emptyState.Disable ();
						this.settings.activeState.Disable ();
						this.settings.useableState.Disable ();
						this.settings.passiveAbilityEnabledState.Disable ();
						this.settings.passiveAbilityDisabledState.Disable ();
					}
				}
				// The flag is cleared after every check that has a wrapper; with no wrapper it
				// stays set until one is assigned.
				this.markStateChanged = false;
			}
		}

		protected virtual void MarkStateChanged ()
		{
			this.markStateChanged = true;
		}

		/// <summary>
		/// Subscribes only for toggleable passive ability shortcuts. UnregisterShortcutChanges
		/// checks the same conditions on the same wrapper, so each += is matched by a -=.
		/// </summary>
		protected virtual void RegisterShortcutChanges ()
		{
			if (this.shortcutWrapper != null && this.shortcutWrapper.Shortcut != null)
			{
				var abilityShortcut = this.shortcutWrapper.Shortcut as AbilityShortcut;
				if (abilityShortcut != null && abilityShortcut.IsPassiveToggleable == true)
				{
					abilityShortcut.PassiveStateChanged += this.MarkStateChanged;
				}
			}
		}

		protected virtual void UnregisterShortcutChanges ()
		{
			if (this.shortcutWrapper != null && this.shortcutWrapper.Shortcut != null)
			{
				var abilityShortcut = this.shortcutWrapper.Shortcut as AbilityShortcut;
				if (abilityShortcut != null && abilityShortcut.IsPassiveToggleable == true)
				{
					abilityShortcut.PassiveStateChanged -= this.MarkStateChanged;
				}
			}
		}

		//--------------------------------------------------
		// Input events
		//--------------------------------------------------	

		public virtual void OnPointerClick (PointerEventData data)
		{
			// The click count must match exactly; with clickCount 2, the second click of a double
			// click triggers the use, but the first or a third click does not.
			if (this.settings.slotInput.clickUseType != ShortcutHUDClickUseType.None &&
				this.shortcutWrapper != null && this.contentProvider != null && this.settings.slotInput.clickCount == data.clickCount)
			{
				this.settings.slotInput.Clicked (this.shortcutWrapper, this.contentProvider.RootHUD);
			}
		}

		public virtual void OnPointerEnter (PointerEventData eventData)
		{
			this.isCursorOver = true;
			if (this.shortcutWrapper != null)
			{
				// Marking forces CheckState to reapply the current state with the new highlight
				// flag.
				this.MarkStateChanged ();
				this.shortcutWrapper.SlotOrigin.SetHighlighted ();
				if (this.settings.slotInput.enableTooltip == true)
				{
					// A new preview is created on each enter and remembered, so exit can tell
					// whether the cursor still shows it.
					this.lastPreview = new PreviewSelection (this.shortcutWrapper.User,
						null, this.shortcutWrapper.Shortcut, this.settings.slotInput.enableTooltip);
					Maki.UI.UICursorContent = this.lastPreview;
				}
			}
		}

		public virtual void OnPointerExit (PointerEventData eventData)
		{
			this.isCursorOver = false;
			if (this.shortcutWrapper != null)
			{
				//!for hover over other shortcut without hover out and back
				if (this.shortcutWrapper.IsHighlighted == true)
				{
					// The shared highlighted slot is cleared only while this wrapper still reports
					// being highlighted; otherwise it is left untouched.
					this.MarkStateChanged ();
					ORK.Game.Previews.HighlightedShortcutSlot.Clear ();
				}
				// Comparing against lastPreview keeps a tooltip set by another slot in place.
				if (this.settings.slotInput.enableTooltip == true && Maki.UI.UICursorContent == this.lastPreview)
				{
					Maki.UI.UICursorContent = null;
				}
			}
		}

		public virtual void OnBeginDrag (PointerEventData eventData)
		{
			// Empty slots cannot be dragged. The drag carries the wrapper, the input settings, the
			// root HUD and, if configured, the slot's own drag notification.
			if (this.settings.slotInput.enableDrag == true && 
				this.shortcutWrapper != null && this.shortcutWrapper.Shortcut != null && this.contentProvider != null)
			{
				isDragging = true;
				DragInfo info = new DragInfo (this.shortcutWrapper, this.settings.slotInput, this.contentProvider.RootHUD, -1, true, 
					this.settings.slotInput.ownDragNotification == true ? this.settings.slotInput.dragNotification : null);
				Maki.UI.Drag.StartDrag (info, false);
			}
		}
		
		public virtual void OnDrag (PointerEventData eventData)
		{
			if (this.isDragging == true)
			{
				Maki.UI.Drag.Dragged ();
			}
		}

		public virtual void OnEndDrag (PointerEventData eventData)
		{
			if (this.isDragging == true)
			{
				// The flag is reset before ending the drag, so later OnDrag calls are ignored.
				this.isDragging = false;
				Maki.UI.Drag.EndDrag ();
			}
		}

		/// <summary>
		/// The return value tells the HUD whether this slot took the drop; a slot without the
		/// cursor over it returns false, leaving the drop to other receivers.
		/// </summary>
		public virtual bool DropReceived (IHUD origin, DragInfo drag)
		{
			if (this.isCursorOver == true)
			{
				this.settings.slotInput.DroppedOnSlot (this.shortcutWrapper, origin, drag);
				return true;
			}
			return false;
		}

		//--------------------------------------------------
		// Registering
		//--------------------------------------------------	

		public override void Register ()
		{
			// Drops are received only when the slot input can assign. The provider's root HUD is
			// preferred, and the nearest HUDComponent among the parents is the fallback.
			if (this.isRegistered == false)
			{
				//shortcut slots can be performed and dropped on
				if (this.settings.slotInput.CanAssign == true && this.contentProvider != null)
				{
					HUDComponent hudComp = this.contentProvider.RootHUD;
					if (hudComp == null)
					{
						hudComp = this.GetComponentInParent<HUDComponent> ();
					}
					if (hudComp != null)
					{
						hudComp.RegisterDropReceived (this);
					}
				}
			}
		}

		public override void Unregister ()
		{
			// Uses the same lookup as Register, so it reaches the same HUD component as long as
			// the provider and hierarchy have not changed in between.
			if (this.isRegistered == true)
			{
				//shortcut slots can be performed and dropped on
				if (this.settings.slotInput.CanAssign == true && this.contentProvider != null)
				{
					HUDComponent hudComp = this.contentProvider.RootHUD;
					if (hudComp == null)
					{
						hudComp = this.GetComponentInParent<HUDComponent> ();
					}
					if (hudComp != null)
					{
						hudComp.UnregisterDropReceived (this);
					}
				}
			}
		}

		//--------------------------------------------------
		// Settings
		//--------------------------------------------------	

		public class Settings : BaseData
		{
			[EditorHelp ("Spawn Parent", "Select the game object that shortcut's prefab will be parented to.\n" +
				"If left empty, this game object will be used.")]
			[EditorInfo (allowSceneObjects = true)]
			public GameObject parent;
			[EditorHelp ("Empty Prefab", "Select the prefab used to create empty shortcut slots.")]
			public GameObject emptyPrefab;
			[EditorHelp ("Assigned Prefab", "Select the prefab used to create assigned shortcut slots.")]
			public GameObject assignedPrefab;

			[EditorSeparator]
			[EditorWidth (true)]
			[EditorHelp ("Empty UI Key", "Define the key that identifies the used shortcut UI setup.\n" +
				"The empty UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
			public string emptyKey = "";
			/// <summary>
			/// UpdateContent honors this only when emptyPrefab is set.
			/// </summary>
			[EditorIndent]
			[EditorCondition ("emptyPrefab", null)]
			[EditorElseCondition]
			[EditorEndCondition]
			[EditorHelp ("Is Override", "The empty prefab will replace the default empty UI setup (shortcut settings).\n" +
				"If disabled, the empty prefab will only be used if no default empty UI setup is defined.")]
			public bool emptyOverride = false;

			[EditorSeparator]
			[EditorWidth (true)]
			[EditorHelp ("Assigned UI Key", "Define the key that identifies the used shortcut UI setup.\n" +
				"The shortcut UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
			public string assignedKey = "";
			/// <summary>
			/// UpdateContent honors this only when assignedPrefab is set.
			/// </summary>
			[EditorIndent]
			[EditorCondition ("assignedPrefab", null)]
			[EditorElseCondition]
			[EditorEndCondition]
			[EditorHelp ("Is Override", "The assigned prefab will replace the assigned shortcut's prefab.\n" +
				"If disabled, the assigned prefab will only be used if no UI setup is defined for the shortcut.")]
			public bool assignedOverride = false;

			[EditorFoldout ("Slot Input Settings", "Define how the shortcut slot's content can be used or assigned.")]
			[EditorEndFoldout]
			public HUDShortcutSlotInputSettings slotInput = new HUDShortcutSlotInputSettings ();

			/// <summary>
			/// Each state setting below is used by CheckState, which enables one of them at a time
			/// together with the collected color changers.
			/// </summary>
			[EditorFoldout ("State Changes", "Optionally enable game objects or change the color of slots (and their child objects) depending on the state of the slot or shortcut.\n" +
				"Color changes require a 'UI Color Changer' component on the slot's game object or a child object (e.g. the spawned shortcut prefab).", "", 
				new string[] { "Empty State", "Optionally enable a game object or change the color of slots when the slot is empty.", "" }, initialState = false)]
			[EditorLabel ("Optionally enable a game object or change the color of slots when the slot is empty.")]
			[EditorEndFoldout]
			public HUDShortcutSlotStateSettings emptyState = new HUDShortcutSlotStateSettings ();

			[EditorFoldout ("Active State", "Optionally enable a game object or change the color of slots with an active shortcut.\n" +
				"A shortcut is active during target selection and while it's in use.", "")]
			[EditorLabel ("Optionally enable a game object or change the color of slots with an active shortcut.\n" +
				"A shortcut is active during target selection and while it's in use.")]
			[EditorEndFoldout]
			public HUDShortcutSlotStateSettings activeState = new HUDShortcutSlotStateSettings ();

			[EditorFoldout ("Useable State", "Optionally enable a game object or change the color of slots with a useable shortcut.\n" +
				"A shortcut is useable when it can be used (e.g. use costs, available targets, etc.).", "")]
			[EditorLabel ("Optionally enable a game object or change the color of slots with a useable shortcut.\n" +
				"A shortcut is useable when it can be used (e.g. use costs, available targets, etc.).")]
			[EditorEndFoldout]
			public HUDShortcutSlotStateSettings useableState = new HUDShortcutSlotStateSettings ();

			[EditorFoldout ("Inactive State", "Optionally enable a game object or change the color of slots with an inactive shortcut.\n" +
				"A shortcut is inactive when it can't be used (e.g. use costs, no available targets, etc.).", "")]
			[EditorLabel ("Optionally enable a game object or change the color of slots with an inactive shortcut.\n" +
				"A shortcut is inactive when it can't be used (e.g. use costs, no available targets, etc.).")]
			[EditorEndFoldout]
			public HUDShortcutSlotStateSettings inactiveState = new HUDShortcutSlotStateSettings ();

			[EditorFoldout ("Passive Ability Enabled State", "Optionally enable a game object or change the color of slots with an enabled passive ability shortcut.\n" +
				"Only used by passive abilities that are not 'Always Active' and are currently enabled.", "")]
			[EditorLabel ("Optionally enable a game object or change the color of slots with an enabled passive ability shortcut.\n" +
				"Only used by passive abilities that are not 'Always Active' and are currently enabled.")]
			[EditorEndFoldout]
			public HUDShortcutSlotStateSettings passiveAbilityEnabledState = new HUDShortcutSlotStateSettings ();

			[EditorFoldout ("Passive Ability Disabled State", "Optionally enable a game object or change the color of slots with a disabled passive ability shortcut.\n" +
				"Only used by passive abilities that are not 'Always Active' and are currently disabled.", "")]
			[EditorLabel ("Optionally enable a game object or change the color of slots with a disabled passive ability shortcut.\n" +
				"Only used by passive abilities that are not 'Always Active' and are currently disabled.")]
			[EditorEndFoldout (2)]
			public HUDShortcutSlotStateSettings passiveAbilityDisabledState = new HUDShortcutSlotStateSettings ();

			public Settings ()
			{

			}
		}
	}
}

using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// UI component for AI ruleset shortcut slots.<br/>
	/// Needs an <see cref="HUDContentProviderComponent"/> on the parent object
	/// to receive the linked <see cref="AIRulesetSlot"/> object.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD AI Ruleset Slot Content")]
	public class HUDAIRulesetSlotContentComponent : HUDContentComponent<HUDAIRulesetSlotContentComponent.Settings>,
													IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler,
													IBeginDragHandler, IDragHandler, IEndDragHandler, IHUDDrop
	{
		/**
		 * FIELDS
		 */
		/// <summary>Defines if this object is currently dragged.</summary>
		protected bool isDragging = false;

		/// <summary>Defines if the cursor is currently over this object.</summary>
		protected bool isCursorOver = false;

		/// <summary>The linked AI ruleset slot.</summary>
		protected AIRulesetSlot aiRulesetSlot;

		/// <summary>The last assigned AI ruleset.</summary>
		protected AIRulesetShortcut lastRuleset;

		/// <summary>The last used AI ruleset state.</summary>
		protected AIRulesetHUDSlotState lastState = 0;

		/// <summary>An object that provides the tooltip if defined.</summary>
		protected IContent lastTooltip;

		/// <summary>Defines if the state change must be done although it's the same.</summary>
		protected bool markStateChanged = false;

		/// <summary>
		/// The last used prefab.
		/// </summary>
		protected GameObject currentPrefab;

		/// <summary>The spawned prefab instance.</summary>
		protected GameObject prefabInstance;

		/// <summary>
		/// Cached content provider of the spawned prefab.
		/// </summary>
		protected HUDContentProviderComponent prefabContentProvider;

		/// <summary>Buffer for the spawned UI color changers.</summary>
		protected List<UIColorChanger> colorChangers;

		/**
		 * COMPONENT
		 */
		/// <summary>Disables the HUD.</summary>
		public virtual void OnDisable()
		{
			// reset state
			this.markStateChanged = true;
			// Zero acts as "no state yet", so together with markStateChanged the next CheckState
			// applies a state again even if the slot looks unchanged when re-enabled.
			this.lastState = 0;
			if (this.isCursorOver == true && this.aiRulesetSlot != null)
			{
				// The highlight is only cleared if this slot still holds it, so a highlight set by
				// another slot while this one was hovered is left alone.
				if (this.aiRulesetSlot.IsHighlighted == true)
				{
					ORK.Game.Previews.HighlightedAIRulesetSlot = null;
				}

				// The cursor content is only cleared if it is still this slot's tooltip, so a
				// tooltip another element set in the meantime survives.
				if (this.settings.slotInput.enableTooltip == true &&
					Maki.UI.UICursorContent == this.lastTooltip)
				{
					Maki.UI.UICursorContent = null;
				}

				// The slot and ruleset references are dropped only when the cursor was over the
				// slot; otherwise they stay and the next UpdateContent compares against them.
				this.aiRulesetSlot = null;
				this.lastRuleset = null;
				this.lastTooltip = null;

				this.isCursorOver = false;
			}
		}

		/**
		 * HUDCONTENTCOMPONENT
		 */
		/// <summary>Updates the displayed content.</summary>
		public override void UpdateContent()
		{
			if (this.contentProvider == null)
			{
				// no content provider->nothing to do
				if (this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive(false);
				}

				this.aiRulesetSlot = null;
				this.lastRuleset = null;
				this.lastState = 0;

				return;
			}

			AIRulesetSlot aiRulesetSlot = this.contentProvider.User as AIRulesetSlot;
			if (aiRulesetSlot != null)
			{
				// The prefab and tooltip are rebuilt only when the slot or its ruleset differs
				// from the last call, so calling UpdateContent every frame with unchanged data
				// spawns nothing.
				if (this.aiRulesetSlot == null || this.aiRulesetSlot != aiRulesetSlot ||
					this.lastRuleset != aiRulesetSlot.AIRuleset)
				{
					this.aiRulesetSlot = aiRulesetSlot;
					this.lastRuleset = aiRulesetSlot.AIRuleset;

					// Reactivation goes through the provider's root check, so an inactive root HUD
					// keeps this object hidden even when a slot is assigned.
					if (this.gameObject.activeSelf == false &&
						this.contentProvider.CheckRootActivate(this.gameObject) == true)
					{
						this.gameObject.SetActive(true);
					}

					// ruleset changed->recalculate everything
					this.markStateChanged = true;
					// Resetting to zero together with markStateChanged forces CheckState to
					// re-apply the state changes to the color changers found for the new prefab.
					this.lastState = 0;

					GameObject prefab = null;
					if (aiRulesetSlot.Equipped == true)
					{
						// equipped
						this.lastTooltip = aiRulesetSlot.AIRuleset.GetDrag(aiRulesetSlot.Owner);

						// use slot's settings
						UIShortcutSettings settings = aiRulesetSlot.AIRuleset.GetUISettings();
						if (settings != null)
						{
							// A key that is not found falls back to the setup without a key, per
							// the editor help; the result is used only if it is a GameObject.
							prefab = settings.Get(this.settings.equippedKey).Get() as GameObject;
						}
						
						// slot might overrule
						if (prefab == null || (this.settings.equippedPrefab != null &&
								this.settings.equippedOverride == true))
						{
							prefab = this.settings.equippedPrefab;
						}
					}
					else
					{
						// empty
						this.lastTooltip = aiRulesetSlot;

						// use global settings
						UIShortcutSettings settings = ORK.ShortcutSettings.defaultEmptyUI;
						if (settings != null)
						{
							prefab = settings.Get(this.settings.emptyKey).Get() as GameObject;
						}

						// slot might overrule
						if (prefab == null || (this.settings.emptyPrefab != null &&
							this.settings.emptyOverride == true))
						{
							prefab = this.settings.emptyPrefab;
						}
					}

					if (prefab != null)
					{
						// use new prefab
						if (this.currentPrefab == prefab)
						{
							// same prefab as before->no need to respawn it
							if (this.prefabContentProvider != null)
							{
								this.prefabContentProvider.User = this.lastTooltip;
							}
						}
						else
						{
							// remove old instance

							if (this.prefabInstance != null)
							{
								UnityWrapper.Destroy(this.prefabInstance);

								// Both references are cleared right after Destroy, so later null
								// checks never reach the destroyed instance.
								this.prefabContentProvider = null;
								this.prefabInstance = null;
							}

							this.currentPrefab = prefab;

							// The instance goes under the configured spawn parent, or under this
							// object when none is set.
							this.prefabInstance = UnityWrapper.Instantiate(prefab,
								this.settings.parent != null ? 
								this.settings.parent.transform : this.transform);

							// set tooltip in spawned prefab
							this.prefabContentProvider = 
								this.prefabInstance.GetComponent<HUDContentProviderComponent>();

							if (this.prefabContentProvider != null)
							{
								this.prefabContentProvider.User = this.lastTooltip;
							}

							// The color changers are searched again after every spawn or removal,
							// because the prefab may bring its own changers or take them away.
							this.FindColorChangers();
						}
					}
					else
					{
						// prefab is null->delete old instance
						if (this.prefabInstance != null)
						{
							UnityWrapper.Destroy(this.prefabInstance);

							this.prefabContentProvider = null;
							this.prefabInstance = null;
						}

						this.currentPrefab = null;

						// The search also runs with no prefab, so changers that belonged to the
						// destroyed instance are not kept in the buffer.
						this.FindColorChangers();
					}
				}

				// A hovered slot whose ruleset changed needs its highlight and cursor tooltip
				// refreshed here, because no new pointer enter event will come.
				if (this.isCursorOver == true)
				{
					// update highlighted state
					this.aiRulesetSlot.SetHighlighted();

					// tooltip might change
					if (this.settings.slotInput.enableTooltip == true)
					{
						Maki.UI.UICursorContent = this.lastTooltip;
					}
				}

				// CheckState runs on every call, not only on a change, so blocked state changes
				// show up even when the ruleset stays the same.
				this.CheckState();
			}
			else if (this.gameObject.activeSelf == true)
			{
				// reset content provider
				this.gameObject.SetActive(false);

				this.aiRulesetSlot = null;
				this.lastRuleset = null;
				this.lastState = 0;

				if (this.isCursorOver == true)
				{
					// The cursor tooltip is released only if it still belongs to this slot, before
					// lastTooltip is cleared and the comparison becomes impossible.
					if (Maki.UI.UICursorContent == this.lastTooltip)
					{
						Maki.UI.UICursorContent = null;
					}

					this.isCursorOver = false;
				}

				this.lastTooltip = null;
			}
		}

		/// <summary>Finds the color changer components in this object and its children.</summary>
		protected virtual void FindColorChangers()
		{
			ArrayHelper.GetBlank(ref this.colorChangers);

			// GetComponentsInChildren searches this object, so changers outside this hierarchy
			// (for example under a spawn parent that is elsewhere) are not found.
			this.gameObject.GetComponentsInChildren(this.colorChangers);

			for (int n = 0; n < this.colorChangers.Count; ++n)
			{
				this.colorChangers[n].UpdateRenderers();
			}
		}

		/// <summary>Updates states.</summary>
		protected override void Update()
		{
			base.Update();

			this.CheckState();
		}

		/// <summary>Checks if the current state changed.</summary>
		protected virtual void CheckState()
		{
			if (this.aiRulesetSlot != null)
			{
				// Blocked is checked first, so a blocked slot shows the blocked state even if it
				// holds a ruleset.
				if (this.aiRulesetSlot.Blocked == true)
				{
					// blocked
					if (AIRulesetHUDSlotState.BLOCKED != this.lastState || this.markStateChanged == true)
					{
						// changed
						this.lastState = AIRulesetHUDSlotState.BLOCKED;

						// Each branch enables one state and disables the other two, so exactly one
						// state setup is active at a time.
						this.settings.blockedState.Enable(this.aiRulesetSlot.IsHighlighted, this.colorChangers);
						this.settings.emptyState.Disable();
						this.settings.equippedState.Disable();
					}
				}
				else if (this.aiRulesetSlot.Equipped == true)
				{
					// equipped
					if (AIRulesetHUDSlotState.EQUIPPED != this.lastState || this.markStateChanged == true)
					{
						// changed
						this.lastState = AIRulesetHUDSlotState.EQUIPPED;

						this.settings.equippedState.Enable(this.aiRulesetSlot.IsHighlighted, this.colorChangers);
						this.settings.emptyState.Disable();
						this.settings.blockedState.Disable();
					}
				}
				else
				{
					// empty
					if (AIRulesetHUDSlotState.EMPTY != this.lastState || this.markStateChanged == true)
					{
						// changed
						this.lastState = AIRulesetHUDSlotState.EMPTY;

						this.settings.emptyState.Enable(this.aiRulesetSlot.IsHighlighted, this.colorChangers);
						this.settings.equippedState.Disable();
						this.settings.blockedState.Disable();
					}
				}

				// The force flag is cleared only when a slot exists, so a forced refresh waits
				// until a slot is assigned.
				this.markStateChanged = false;
			}
		}

		/// <summary>
		/// Marks the state as changed.
		/// </summary>
		protected virtual void MarkStateChanged()
		{
			this.markStateChanged = true;
		}

		/* CLICK */
		/// <summary>Called if this object is clicked.</summary>
		/// <param name="data">The pointer data</param>
		public virtual void OnPointerClick(PointerEventData data)
		{
			// clickType!=none, assigned, button is clickable
			if (this.settings.slotInput.clickUseType != AIRulesetSlotHUDClickUseType.None &&
				this.aiRulesetSlot != null &&
				this.contentProvider != null &&
				this.settings.slotInput.clickCount == data.clickCount)
			{
				this.settings.slotInput.Clicked(this.aiRulesetSlot, this.contentProvider.RootHUD);
			}
		}

		/* DRAGGING */
		/// <summary>Called if the cursor enters this object.</summary>
		/// <param name="eventData">The pointer data.</param>
		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			this.isCursorOver = true;

			// slot may change after click
			if (this.aiRulesetSlot != null)
			{
				// Hovering forces a state refresh, because the highlight flag passed to Enable
				// changes even when the slot state stays the same.
				this.MarkStateChanged();

				this.aiRulesetSlot.SetHighlighted();

				// tooltip might change
				if (this.settings.slotInput.enableTooltip == true)
				{
					Maki.UI.UICursorContent = this.lastTooltip;
				}
			}
		}

		/// <summary>Called if the cursor exits this object.</summary>
		/// <param name="eventData">The pointer data.</param>
		public virtual void OnPointerExit(PointerEventData eventData)
		{
			this.isCursorOver = false;

			// slot might change after click/drag
			if (this.aiRulesetSlot != null)
			{
				// The highlight and forced refresh are applied only if this slot is still
				// highlighted, so a highlight another slot took over is not cleared.
				if (this.aiRulesetSlot.IsHighlighted == true)
				{
					this.MarkStateChanged();

					ORK.Game.Previews.HighlightedAIRulesetSlot = null;
				}

				// reset tooltip
				if (this.settings.slotInput.enableTooltip == true &&
					Maki.UI.UICursorContent == this.lastTooltip)
				{
					Maki.UI.UICursorContent = null;
				}
			}
		}

		/// <summary>Called if this object is dragged.</summary>
		/// <param name="eventData">The pointer data.</param>
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// dragType!=none, assigned, equipped, has IDragOrigin
			if (this.settings.slotInput.enableDrag == true && 
				this.aiRulesetSlot != null && this.aiRulesetSlot.Equipped == true &&
				this.contentProvider != null)
			{
				this.isDragging = true;

				// start drag
				Maki.UI.Drag.StartDrag(new DragInfo(this.lastTooltip, this.settings.slotInput,
					this.contentProvider.RootHUD, notification: this.settings.slotInput.ownDragNotification ? 
					this.settings.slotInput.dragNotification : null));
			}
		}

		/// <summary>Called while this object is dragged.</summary>
		/// <param name="eventData">The pointer data.</param>
		public virtual void OnDrag(PointerEventData eventData)
		{
			// Drag and end events also arrive when the drag start was rejected; the flag keeps
			// those from reaching the global drag handler.
			if (this.isDragging == true)
			{
				Maki.UI.Drag.Dragged();
			}
		}

		/// <summary>
		/// Called if the dragging ended.
		/// </summary>
		/// <param name="eventData">The pointer data.</param>
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (this.isDragging == true)
			{
				this.isDragging = false;
				Maki.UI.Drag.EndDrag();
			}
		}

		/// <summary>
		/// Called if an object is dropped on this HUD.
		/// </summary>
		/// <param name="origin">IHUD the drop originated from.</param>
		/// <param name="drag">DragInfo of the dropped object.</param>
		/// <returns>True, if the drop should remain, false otherwise.</returns>
		public virtual bool DropReceived(IHUD origin, DragInfo drag)
		{
			// only if cursor is over slot
			// HUDs with IHUDDrop components are processed before normal drops
			if (this.isCursorOver == true)
			{
				return this.settings.slotInput.DroppedOnSlot(this.aiRulesetSlot, origin, drag);
			}

			return false;
		}

		/**
		 * Settings
		 */
		/// <summary>Settings for the AI ruleset slot content component.</summary>
		public class Settings : BaseData
		{
			/* SETUP */
			/// <summary>The game object the spawned prefab will be parented to.</summary>
			[EditorHelp("Spawn Parent", "Select the game object that the AI ruleset shortcut's prefab will " +
				 "be parented to.\n" +
				 "If left empty, this game object will be used.")]
			[EditorInfo(allowSceneObjects = true)]
			public GameObject parent = null;
			
			/// <summary>The prefab that is used if the AI ruleset slot is empty.</summary>
			[EditorHelp("Empty Prefab", "Select the prefab used to create empty AI ruleset slots.")]
			public GameObject emptyPrefab = null;

			/// <summary>The prefab that is used if the AI ruleset slot is equipped.</summary>
			[EditorHelp("Equipped Prefab", "Select the prefab used to create assigned shortcut slots.")]
			public GameObject equippedPrefab = null;

			/// <summary>Key that identifies the shortcut UI setup.</summary>
			[EditorHelp("Empty UI Key", "Define the key that identifies the used shortcut UI setup (" +
				 "if the slot is empty).\n" +
				 "The empty UI setup with a matching key will be used (or the default setup without a key " +
				 "if no matching key is found).", "")]
			[EditorSeparator]
			[EditorWidth(true)]
			public string emptyKey = "";

			/// <summary>Defines if the assigned prefab overrides the UI settings.</summary>
			[EditorHelp("Is Override", "The empty prefab will replace the default empty UI setup " +
				 "(shortcut settings).\n" +
				 "If disabled, the empty prefab will only be used if no default empty UI setup is defined.")]
			[EditorIndent]
			[EditorCondition("emptyPrefab", null)]
			[EditorElseCondition]
			[EditorEndCondition]
			public bool emptyOverride = false;

			/// <summary>Key that identifies the shortcut UI setup.</summary>
			[EditorHelp("Equipped UI Key", "Define the key that identifies the used shortcut UI setup (" +
				 "if the slot is equipped.\n" +
				 "The shortcut UI setup with a matching key will be used (or the default setup without " +
				 "a key if no matching key is found).", "")]
			[EditorSeparator]
			[EditorWidth(true)]
			public string equippedKey = "";

			/// <summary>Defines if the assigned prefab overrides the UI settings.</summary>
			[EditorHelp("Is Override", "The assigned prefab will replace the assigned shortcut's prefab.\n" +
				"If disabled, the assigned prefab will only be used if no UI setup is defined for the shortcut.")]
			[EditorIndent]
			[EditorCondition("equippedPrefab", null)]
			[EditorElseCondition]
			[EditorEndCondition]
			public bool equippedOverride = false;
			
			/// <summary>Defines how the AI ruleset can be changed by the slot.</summary>
			[EditorFoldout("Slot Input Settings", "Define how the AI ruleset slot's AI ruleset can be changed.")]
			[EditorEndFoldout]
			public HUDAIRulesetSlotInputSettings slotInput = new HUDAIRulesetSlotInputSettings();

			/// <summary>Defines state changes if the slot is empty.</summary>
			[EditorFoldout("State Changes", 
				"Optionally enable game objects or change the color of slots (and their child objects) depending " +
				"on the state of the AI ruleset slot.\n" +
				"Color changes require a 'UI Color Changer' component on the slot's game object or a child object " +
				"(e.g. the spawned prefab).",
				"", new string[] {
					"Empty State", "Optionally enable a game object or change the color of the AI ruleset " +
					"slot if it's empty.", ""
				}, initialState = false)]
			[EditorEndFoldout]
			[EditorLabel("Optionally enable a game object or change the color of the AI ruleset slot " +
				"if it's empty.")]
			public HUDStateChangeSettings emptyState = new HUDStateChangeSettings();

			/// <summary>Defines state changes if the slot is equipped.</summary>
			[EditorFoldout("Equipped State", "Optionally enable a game object or change the color of the " +
				"AI ruleset slot if it's equipped with something.", "")]
			[EditorEndFoldout]
			[EditorLabel("Optionally enable a game object or change the color of the AI ruleset slot " +
				"if it's equipped with something.")]
			public HUDStateChangeSettings equippedState = new HUDStateChangeSettings();

			/// <summary>Defines state changes if the slot is blocked.</summary>
			[EditorFoldout("Blocked State", "Optionally enable a game object or change the color of" +
				" the AI ruleset slot if it's blocked.", "")]
			[EditorEndFoldout(2)]
			[EditorLabel("Optionally enable a game object or change the color of the AI ruleset slot " +
				"if it's blocked.")]
			public HUDStateChangeSettings blockedState = new HUDStateChangeSettings();
		}
	}
}

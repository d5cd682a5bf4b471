using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom.Components;

using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Component class for HUD AI behaviour slots.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD AI Behaviour Slot Content")]
	public class HUDAIBehaviourSlotContentComponent
		: HUDContentComponent<HUDAIBehaviourSlotContentComponent.Settings>, IPointerClickHandler,
		IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler,
		IHUDDrop
	{
		#region Settings

		/// <summary>
		/// Class defining general settings of the component.
		/// </summary>
		[System.Serializable]
		public class Settings : BaseData
		{
			[EditorHelp("Spawn Parent", "Select the game object that the AI behaviour shortcut's prefab will be parented to." +
				"\nIf left empty, this game object will be used.")]
			[EditorInfo(allowSceneObjects = true)]
			public GameObject parent = null;
			[EditorHelp("Empty Prefab", @"Select the prefab used to create empty AI behaviour slots.")]
			public GameObject emptyPrefab = null;
			[EditorHelp("Equipped Prefab", "Select the prefab used to create assigned shortcut slots.")]
			public GameObject equippedPrefab = null;
			[EditorHelp("Empty UI Key", "Define the key that identifies the used shortcut UI setup (if the slot is empty)." +
				"\nThe empty UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
			[EditorSeparator]
			[EditorWidth(true)]
			public string emptyKey = "";
			[EditorHelp("Is Override", "The empty prefab will replace the default empty UI setup (shortcut settings)." +
				"\nIf disabled, the empty prefab will only be used if no default empty UI setup is defined.")]
			[EditorIndent]
			[EditorCondition("emptyPrefab", null), EditorElseCondition, EditorEndCondition]
			public bool emptyOverride = false;
			[EditorHelp("Equipped UI Key", "Define the key that identifies the used shortcut UI setup (if the slot is equipped." +
				"\nThe shortcut UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
			[EditorSeparator]
			[EditorWidth(true)]
			public string equippedKey = "";
			[EditorHelp("Is Override", "The assigned prefab will replace the assigned shortcut's prefab." +
				"\nIf disabled, the assigned prefab will only be used if no UI setup is defined for the shortcut.")]
			[EditorIndent]
			[EditorCondition("equippedPrefab", null), EditorElseCondition, EditorEndCondition]
			public bool equippedOverride = false;
			[EditorFoldout("Slot Input Settings", "Define how the AI behaviour slot's AI behaviour can be changed.")]
			[EditorEndFoldout]
			public HUDAIBehaviourSlotInputSettings slotInput = new HUDAIBehaviourSlotInputSettings();
			[EditorFoldout("State Changes", "Optionally enable game objects or change the color of slots (and their child objects) " +
				"depending on the state of the AI behaviour slot." +
				"\nColor changes require a 'UI Color Changer' component on the slot's game object or a child object (e.g. the spawned prefab).", "",
				new string[]
				{
					"Empty State", "Optionally enable a game object or change the color of the AI behaviour slot if it's empty.", ""
				},
				initialState = false
			)]
			[EditorEndFoldout, EditorLabel("Optionally enable a game object or change the color of the AI behaviour slot if it's empty.")]
			public HUDStateChangeSettings emptyState = new HUDStateChangeSettings();
			[EditorFoldout("Equipped State", "Optionally enable a game object or change the color of the AI behaviour slot if it's equipped with something.", "")]
			[EditorEndFoldout, EditorLabel("Optionally enable a game object or change the color of the AI behaviour slot if it's equipped with something.")]
			public HUDStateChangeSettings equippedState = new HUDStateChangeSettings();
			[EditorFoldout("Blocked State", "Optionally enable a game object or change the color of the AI behaviour slot if it's blocked.", "")]
			[EditorEndFoldout(2), EditorLabel("Optionally enable a game object or change the color of the AI behaviour slot if it's blocked.")]
			public HUDStateChangeSettings blockedState = new HUDStateChangeSettings();
		}

		#endregion

		#region Protected Variables

		/// <summary>
		/// The AI behaviour slot the component displays.
		/// </summary>
		protected AIBehaviourSlot aiBehaviourSlot = null;
		/// <summary>
		/// The last AI behaviour of the AI behaviour slot.
		/// </summary>
		protected AIBehaviourShortcut lastBehaviour = null;
		/// <summary>
		/// The last content that was shown in the tooltip.
		/// </summary>
		protected IContent lastTooltip = null;
		/// <summary>
		/// The last instantiated prefab.
		/// </summary>
		protected GameObject currentPrefab = null;
		/// <summary>
		/// The current prefab instance.
		/// </summary>
		protected GameObject prefabInstance = null;
		/// <summary>
		/// The HUD Content Provider of the prefab instance to provide the shortcut.
		/// </summary>
		protected HUDContentProviderComponent prefabContentProvider = null;
		/// <summary>
		/// Holds the color changers on child game objects or the prefab.
		/// </summary>
		protected List<UIColorChanger> colorChangers = null;
		/// <summary>
		/// True, if the component is being dragged.
		/// </summary>
		protected bool isDragging = false;
		/// <summary>
		/// True, if the cursor hovers over the UI.
		/// </summary>
		protected bool isCursorOver = false;
		/// <summary>
		/// The last AI behaviour shortcut slot state.
		/// </summary>
		protected AIBehaviourHUDSlotState lastState = AIBehaviourHUDSlotState.None;
		/// <summary>
		/// True, if the last state is invalid (no results for state changes).
		/// </summary>
		protected bool markStateChanged = false;

		#endregion

		#region Public Methods

		/// <summary>
		/// Called when the component is disabled.
		/// </summary>
		public virtual void OnDisable()
		{
			// Forces the next CheckState to re-apply state changes after the component is enabled
			// again, because the game objects or colors may have been changed while disabled.
			markStateChanged = true;
			lastState = AIBehaviourHUDSlotState.None;

			// Highlight and tooltip are only released if this slot set them by being hovered;
			// otherwise another slot's highlight or tooltip would be cleared.
			if (isCursorOver && aiBehaviourSlot != null)
			{
				if (aiBehaviourSlot.IsHighlighted)
				{
					ORK.Game.Previews.HighlightedAIBehaviourSlot = null;
				}

				// The cursor content is only cleared if it is still this slot's tooltip, so
				// tooltips set by other UI in the meantime are kept.
				if (settings.slotInput.enableTooltip && Maki.UI.UICursorContent == lastTooltip)
				{
					Maki.UI.UICursorContent = null;
				}

				aiBehaviourSlot = null;
				lastBehaviour = null;
				lastTooltip = null;

				isCursorOver = false;
			}
		}

		#endregion

		#region Inherited Methods

		/// <summary>
		/// Updates the content of the component.
		/// </summary>
		public override void UpdateContent()
		{
			// Without a content provider there is nothing to show, so the slot hides itself and
			// forgets the displayed slot, forcing a full rebuild once a provider is set again.
			if (contentProvider == null)
			{
				if (gameObject.activeSelf)
				{
					gameObject.SetActive(false);
				}

				aiBehaviourSlot = null;
				lastBehaviour = null;
				lastState = AIBehaviourHUDSlotState.None;
			}
			// check user type
			else if (contentProvider.User is AIBehaviourSlot user)
			{
				// new shortcut
				if (aiBehaviourSlot == null || user != aiBehaviourSlot ||
					lastBehaviour != user.AIBehaviour)
				{
					aiBehaviourSlot = user;
					lastBehaviour = user.AIBehaviour;

					// check activation
					if (!gameObject.activeSelf &&
						contentProvider.CheckRootActivate(gameObject))
					{
						gameObject.SetActive(true);
					}

					// update state
					markStateChanged = true;
					lastState = AIBehaviourHUDSlotState.None;

					// get prefab
					GameObject prefab = null;

					// equipped?
					if (user.Equipped)
					{
						// Equipped slots show the behaviour's drag content for the slot's owner as
						// tooltip and drag data; empty slots show the slot itself.
						lastTooltip = aiBehaviourSlot.AIBehaviour.GetDrag(aiBehaviourSlot.Owner);

						var settings = user.AIBehaviour.GetUISettings();

						if (settings != null)
						{
							prefab = settings.Get(this.settings.equippedKey).Get() as GameObject;
						}

						// use override prefab?
						if (prefab == null ||
							(this.settings.equippedPrefab != null && this.settings.equippedOverride))
						{
							prefab = this.settings.equippedPrefab;
						}
					}
					else
					{
						lastTooltip = aiBehaviourSlot;

						var settings = ORK.ShortcutSettings.defaultEmptyUI;

						if (settings != null)
						{
							prefab = settings.Get(this.settings.emptyKey).Get() as GameObject;
						}

						// use override prefab?
						if (prefab == null ||
							(this.settings.emptyPrefab != null && this.settings.emptyOverride))
						{
							prefab = this.settings.emptyPrefab;
						}
					}

					// prefab in use
					if (prefab != null)
					{
						// update contentProvider
						if (currentPrefab == prefab)
						{
							if (prefabContentProvider != null)
							{
								prefabContentProvider.User = lastTooltip;
							}
						}
						else
						{
							// destroy old prefab instance
							if (prefabInstance != null)
							{
								UnityWrapper.Destroy(prefabInstance);
								prefabContentProvider = null;
								prefabInstance = null;
							}

							currentPrefab = prefab;

							prefabInstance = UnityWrapper.Instantiate(prefab,
								this.settings.parent != null ?
								this.settings.parent.transform : transform);

							// The prefab's own content provider receives the same content shown in
							// the tooltip, so the spawned visual shows the equipped shortcut or
							// the empty slot itself.
							prefabContentProvider = prefabInstance.GetComponent
								<HUDContentProviderComponent>();

							if (prefabContentProvider != null)
							{
								prefabContentProvider.User = lastTooltip;
							}

							// get child color changers
							FindColorChangers();
						}
					}
					// prefab not in use
					else
					{
						// destroy old prefab instance
						if (prefabInstance != null)
						{
							UnityWrapper.Destroy(prefabInstance);
							prefabContentProvider = null;
							prefabInstance = null;
						}
						currentPrefab = null;

						// get child color changers
						FindColorChangers();
					}
				}

				// execute cursor over
				if (isCursorOver)
				{
					aiBehaviourSlot.SetHighlighted();

					if (settings.slotInput.enableTooltip)
					{
						Maki.UI.UICursorContent = lastTooltip;
					}
				}

				// update state
				CheckState();
			}
			else
			{
				// The check on activeSelf makes the reset happen only once when the user is not an
				// AI behaviour slot, not on every update.
				if (gameObject.activeSelf)
				{
					gameObject.SetActive(false);

					aiBehaviourSlot = null;
					lastBehaviour = null;
					lastState = AIBehaviourHUDSlotState.None;

					if (isCursorOver)
					{
						if (Maki.UI.UICursorContent == lastTooltip)
						{
							Maki.UI.UICursorContent = null;
						}

						isCursorOver = false;
					}

					lastTooltip = null;
				}
			}
		}

		/// <summary>
		/// Searches for color changers on child game objects.
		/// </summary>
		protected virtual void FindColorChangers()
		{
			// Reuses or creates a blank list so GetComponentsInChildren can fill it without
			// allocating a new list each time.
			Makinom.ArrayHelper.GetBlank(ref colorChangers);

			gameObject.GetComponentsInChildren(colorChangers);

			for (int cnt = 0; cnt < colorChangers.Count; cnt++)
			{
				// Renderers are refreshed so the changers include objects of a newly spawned
				// prefab.
				colorChangers[cnt].UpdateRenderers();
			}
		}

		/// <summary>
		/// Called when the component's behaviour is updated.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			CheckState();
		}

		/// <summary>
		/// Updates the shortcut slot's state (and executes changes).
		/// </summary>
		protected virtual void CheckState()
		{
			if (aiBehaviourSlot != null)
			{
				if (aiBehaviourSlot.Blocked)
				{
					// change state
					if (AIBehaviourHUDSlotState.Blocked != lastState || markStateChanged)
					{
						lastState = AIBehaviourHUDSlotState.Blocked;

						settings.blockedState.Enable(aiBehaviourSlot.IsHighlighted, colorChangers);
						settings.emptyState.Disable();
						settings.equippedState.Disable();
					}
				}
				else if (aiBehaviourSlot.Equipped)
				{
					// change state
					if (AIBehaviourHUDSlotState.Equipped != lastState || markStateChanged)
					{
						lastState = AIBehaviourHUDSlotState.Equipped;

						settings.equippedState.Enable(aiBehaviourSlot.IsHighlighted, colorChangers);
						settings.emptyState.Disable();
						settings.blockedState.Disable();
					}
				}
				else
				{
					// change state
					if (AIBehaviourHUDSlotState.Empty != lastState || markStateChanged)
					{
						lastState = AIBehaviourHUDSlotState.Empty;

						settings.emptyState.Enable(aiBehaviourSlot.IsHighlighted, colorChangers);
						settings.equippedState.Disable();
						settings.blockedState.Disable();
					}
				}

				// Cleared after any branch so a forced refresh applies exactly once; later frames
				// only react to a real state change.
				markStateChanged = false;
			}
		}

		/// <summary>
		/// Called when the state has to be updated.
		/// </summary>
		protected virtual void MarkStateChanged()
		{
			markStateChanged = true;
		}

		/// <summary>
		/// Called when the pointer was clicked.
		/// </summary>
		/// <param name="data">Event data.</param>
		public virtual void OnPointerClick(PointerEventData data)
		{
			// The click is only handled for the configured click count, e.g. a click count of 2
			// ignores the first click of a double click.
			if (settings.slotInput.clickUseType != AIBehaviourSlotHUDClickUseType.None &&
				aiBehaviourSlot != null && contentProvider != null &&
				settings.slotInput.clickCount == data.clickCount)
			{
				settings.slotInput.Clicked(aiBehaviourSlot, contentProvider.RootHUD);
			}
		}

		/// <summary>
		/// Called when the pointer entered the UI.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			isCursorOver = true;

			if (aiBehaviourSlot != null)
			{
				// A forced state update lets the state settings apply the highlighted look.
				MarkStateChanged();

				aiBehaviourSlot.SetHighlighted();

				if (settings.slotInput.enableTooltip)
				{
					Maki.UI.UICursorContent = lastTooltip;
				}
			}
		}

		/// <summary>
		/// Called when the pointer exits the UI.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnPointerExit(PointerEventData eventData)
		{
			isCursorOver = false;

			if (aiBehaviourSlot != null)
			{
				// Only clears the global highlight if this slot is the highlighted one, so a
				// highlight moved to another slot is kept.
				if (aiBehaviourSlot.IsHighlighted)
				{
					MarkStateChanged();
					ORK.Game.Previews.HighlightedAIBehaviourSlot = null;
				}

				if (settings.slotInput.enableTooltip && Maki.UI.UICursorContent == lastTooltip)
				{
					Maki.UI.UICursorContent = null;
				}
			}
		}

		/// <summary>
		/// Called when dragging starts.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// Only equipped slots can be dragged, since an empty slot has no behaviour to move.
			if (settings.slotInput.enableDrag &&
				aiBehaviourSlot != null && aiBehaviourSlot.Equipped &&
				contentProvider != null)
			{
				isDragging = true;
				// The drag uses the behaviour's drag content stored as tooltip and an index of -1.
				Maki.UI.Drag.StartDrag(new DragInfo(lastTooltip,
					settings.slotInput, contentProvider.RootHUD, -1, true,
					settings.slotInput.ownDragNotification ? settings.slotInput.dragNotification : null), false);
			}
		}

		/// <summary>
		/// EventTrigger for OnDrag.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (isDragging)
			{
				Maki.UI.Drag.Dragged();
			}
		}

		/// <summary>
		/// EventTrigger for OnEndDrag.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			// Dragging is only ended if it was started here, so drag events from a refused start
			// do not end another drag.
			if (isDragging)
			{
				isDragging = false;
				Maki.UI.Drag.EndDrag();
			}
		}

		/// <summary>
		/// Called when a drop state is received.
		/// </summary>
		/// <param name="origin">Original HUD.</param>
		/// <param name="drag">Drag information.</param>
		/// <returns>True if dropped on slot.</returns>
		public virtual bool DropReceived(IHUD origin, DragInfo drag)
		{
			// Only the slot currently under the cursor accepts the drop, so other slots receiving
			// the same drop notification ignore it.
			if (isCursorOver)
			{
				return settings.slotInput.DroppedOnSlot(aiBehaviourSlot, origin, drag);
			}

			return false;
		}

		#endregion
	}
}

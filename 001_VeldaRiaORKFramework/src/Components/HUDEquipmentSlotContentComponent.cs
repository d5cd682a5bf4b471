/*
 * Shows one equipment slot in a HUD, where the parent content provider's user is an EquipmentSlot.
 * UpdateContent chooses a prefab for the empty or equipped case, instantiates it under the spawn
 * parent and hands the slot to the prefab's own content provider. It rebuilds only when the slot
 * or its equipment changes; otherwise it only refreshes the highlight and tooltip. CheckState runs
 * after each content update and every frame, and switches the empty, equipped and unavailable
 * state changes. Pointer handlers track isCursorOver, which drives highlighting, the cursor
 * tooltip and drop acceptance, while clicks and drags go through the slot input settings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Equipment Slot Content")]
	public class HUDEquipmentSlotContentComponent : HUDContentComponent<HUDEquipmentSlotContentComponent.Settings>, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IHUDDrop
	{
		/// <summary>Instantiated content prefab data.</summary>
		public class Settings : BaseData
		{
			[Makinom.EditorHelp("Spawn Parent", "Select the game object that the equipment shortcut's prefab will be parented to.\nIf left empty, this game object will be used.")]
			[Makinom.EditorInfo(allowSceneObjects=true)]
			public GameObject parent;

			[Makinom.EditorHelp("Empty Prefab", "Select the prefab used to create empty equipment slots.")]
			public GameObject emptyPrefab;
			[Makinom.EditorHelp("Equipped Prefab", "Select the prefab used to create assigned shortcut slots.")]
			public GameObject equippedPrefab;

			[Makinom.EditorSeparator]
			[Makinom.EditorHelp("Empty UI Key", "Define the key that identifies the used shortcut UI setup (if the slot is empty).\nThe empty UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
			[Makinom.EditorWidth(true)]
			public string emptyKey = "";
			[Makinom.EditorIndent]
			[Makinom.EditorHelp("Is Override", "The empty prefab will replace the default empty UI setup (shortcut settings).\nIf disabled, the empty prefab will only be used if no default empty UI setup is defined.")]
			[Makinom.EditorCondition("emptyPrefab", null)]
			[Makinom.EditorElseCondition]
			[Makinom.EditorEndCondition]
			public bool emptyOverride = false;

			[Makinom.EditorSeparator]
			[Makinom.EditorHelp("Equipped UI Key", "Define the key that identifies the used shortcut UI setup (if the slot is equipped.\nThe shortcut UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
			[Makinom.EditorWidth(true)]
			public string equippedKey = "";
			[Makinom.EditorIndent]
			[Makinom.EditorHelp("Is Override", "The assigned prefab will replace the assigned shortcut's prefab.\nIf disabled, the assigned prefab will only be used if no UI setup is defined for the shortcut.")]
			[Makinom.EditorCondition("equippedPrefab", null)]
			[Makinom.EditorElseCondition]
			[Makinom.EditorEndCondition]
			public bool equippedOverride = false;


			[Makinom.EditorFoldout("Slot Input Settings", "Define how the equipment slot's equipment can be changed.")]
			[Makinom.EditorEndFoldout]
			public HUDEquipmentSlotInputSettings slotInput = new HUDEquipmentSlotInputSettings();


			[Makinom.EditorFoldout("State Changes", "Optionally enable game objects or change the color of slots (and their child objects) depending on the state of the equipment slot.\nColor changes require a 'UI Color Changer' component on the slot's game object or a child object (e.g. the spawned prefab).", "", new string[] {
				"Empty State", "Optionally enable a game object or change the color of the equipment slot if it's empty.", ""
			}, initialState=false)]
			[Makinom.EditorLabel("Optionally enable a game object or change the color of the equipment slot if it's empty.")]
			[Makinom.EditorEndFoldout]
			public HUDStateChangeSettings emptyState = new HUDStateChangeSettings();

			[Makinom.EditorFoldout("Equipped State", "Optionally enable a game object or change the color of the equipment slot if it's equipped with something.", "")]
			[Makinom.EditorLabel("Optionally enable a game object or change the color of the equipment slot if it's equipped with something.")]
			[Makinom.EditorEndFoldout]
			public HUDStateChangeSettings equippedState = new HUDStateChangeSettings();

			[Makinom.EditorFoldout("Unavailable State", "Optionally enable a game object or change the color of the equipment slot if it's unavailable.", "")]
			[Makinom.EditorLabel("Optionally enable a game object or change the color of the equipment slot if it's unavailable.")]
			[Makinom.EditorEndFoldout(2)]
			public HUDStateChangeSettings unavailableState = new HUDStateChangeSettings();
		}


		/* protected members */

		protected EquipmentSlot equipmentSlot = null;
		/// <summary>
		/// Equipment seen at the last rebuild. A different reference triggers a rebuild even when
		/// the slot object is the same.
		/// </summary>
		protected EquipShortcut lastEquip = null;
		/// <summary>
		/// Tooltip content: the equipment's drag content when equipped, or the slot itself when
		/// empty. It is compared with Maki.UI.UICursorContent so that only this component's own
		/// tooltip gets cleared.
		/// </summary>
		protected IContent lastTooltip = null;
		/// <summary>
		/// Set only when OnBeginDrag starts a drag, so OnDrag and OnEndDrag ignore drags this
		/// component did not start.
		/// </summary>
		protected bool isDragging = false;
		protected bool isCursorOver = false;

		/// <summary>
		/// The prefab asset the current instance was created from. It is compared with the newly
		/// chosen prefab so the instance can be reused instead of recreated.
		/// </summary>
		protected GameObject currentPrefab = null;
		protected GameObject prefabInstance = null;
		/// <summary>
		/// Content provider on the spawned instance's root, if any. It receives the equipment slot
		/// as its user.
		/// </summary>
		protected HUDContentProviderComponent prefabContentProvider = null;

		/// <summary>
		/// Color changers under this object, including the spawned instance. They are collected
		/// again whenever the instance changes and are passed to the state change settings.
		/// </summary>
		protected List<UIColorChanger> colorChangers = null;

		/// <summary>
		/// The state applied last. None lets the next CheckState apply whichever state matches.
		/// </summary>
		protected EquipmentHUDSlotState lastState = EquipmentHUDSlotState.None;
		/// <summary>
		/// Makes CheckState reapply the current state even if it equals lastState, such as after a
		/// highlight change. Each CheckState that has a slot clears it.
		/// </summary>
		protected bool markStateChanged = false;


		/* public members */

		public virtual void OnDisable()
		{
			// Resetting both makes CheckState reapply the state once the object is enabled again.
			this.markStateChanged = true;
			this.lastState = EquipmentHUDSlotState.None;
			if (this.isCursorOver && this.equipmentSlot != null)
			{
				// The shared highlighted slot is cleared only if this slot reports being
				// highlighted.
				if (this.equipmentSlot.IsHighlighted)
				{
					ORK.Game.Previews.HighlightedEquipmentSlot = null;
				}
				if (this.settings.slotInput.enableTooltip && Maki.UI.UICursorContent == this.lastTooltip)
				{
					Maki.UI.UICursorContent = null;
				}
				this.equipmentSlot = null;
				this.lastEquip = null;
				this.lastTooltip = null;
				this.isCursorOver = false;
			}
		}

		public override void UpdateContent()
		{
			// Without a provider the component hides itself and forgets the slot, so a later
			// provider starts with a full rebuild.
			if (this.contentProvider == null)
			{
				if (this.gameObject.activeSelf)
				{
					this.gameObject.SetActive(false);
				}
				this.equipmentSlot = null;
				this.lastEquip = null;
				this.lastState = EquipmentHUDSlotState.None;
				return;
			}
			var equipmentSlot = this.contentProvider.User as EquipmentSlot;
			if (equipmentSlot != null)
			{
				// Rebuilds on first use, when the provider switches to another slot, or when the
				// slot's equipment reference changes, such as when a sword is equipped into an
				// empty slot.
				if (this.equipmentSlot == null ||
					this.equipmentSlot != equipmentSlot ||
					this.lastEquip != equipmentSlot.Equipment)
				{
					this.equipmentSlot = equipmentSlot;
					this.lastEquip = equipmentSlot.Equipment;
					if (!this.gameObject.activeSelf && this.contentProvider.CheckRootActivate(this.gameObject))
					{
						this.gameObject.SetActive(true);
					}
					// A rebuild invalidates the applied state, so the CheckState call below
					// applies it again to the new content.
					this.markStateChanged = true;
					this.lastState = EquipmentHUDSlotState.None;

					GameObject newContent = null;
					if (equipmentSlot.Equipped)
					{
						// assigned
						this.lastTooltip = this.equipmentSlot.Equipment.GetDrag(this.equipmentSlot.Owner);
						// The equipment's own UI settings, looked up by equippedKey, supply the
						// prefab.
						var uiSettings = equipmentSlot.Equipment.GetUISettings();
						if (uiSettings != null)
						{
							newContent = uiSettings.Get(this.settings.equippedKey).Get() as GameObject;
						}
						// The configured equipped prefab is used when none was found, or when it
						// is set and marked as override. Example: the UI settings give A and
						// equippedPrefab is B; with override off A is used, and with override on B
						// is used.
						if (newContent == null || (this.settings.equippedPrefab != null && this.settings.equippedOverride))
						{
							newContent = this.settings.equippedPrefab;
						}
					}
					else
					{
						// empty
						this.lastTooltip = this.equipmentSlot;
						// Empty slots take the global default empty UI from the shortcut settings,
						// keyed by emptyKey, and follow the same override rule against
						// emptyPrefab.
						var uiSettings = ORK.ShortcutSettings.defaultEmptyUI;
						if (uiSettings != null)
						{
							newContent = uiSettings.Get(this.settings.emptyKey).Get() as GameObject;
						}
						if (newContent == null || (this.settings.emptyPrefab != null && this.settings.emptyOverride))
						{
							newContent = this.settings.emptyPrefab;
						}
					}

					if (newContent != null)
					{
						// Same prefab as before, so the instance is kept and only its provider's
						// user is updated, without a destroy and instantiate.
						if (this.currentPrefab == newContent)
						{
							// kept same content
							if (this.prefabContentProvider != null)
							{
								this.prefabContentProvider.User = this.equipmentSlot;
							}
						}
						else
						{
							// changed content
							if (this.prefabInstance != null)
							{
								// The old instance is destroyed before the new one is created, so
								// only one spawned prefab exists at a time.
								Makinom.UnityWrapper.Destroy(this.prefabInstance);
								this.prefabContentProvider = null;
								this.prefabInstance = null;
							}
							this.currentPrefab = newContent;
							
							// instantiate
							this.prefabInstance = Makinom.UnityWrapper.Instantiate(newContent, (this.settings.parent != null ? this.settings.parent.transform : this.transform));

							// GetComponent searches only the instance root, so a provider on a
							// child object does not receive the slot.
							this.prefabContentProvider = this.prefabInstance.GetComponent<HUDContentProviderComponent>();
							if (this.prefabContentProvider != null)
							{
								this.prefabContentProvider.User = this.equipmentSlot;
							}

							// re-find color changers
							this.FindColorChangers();
						}
					}
					else
					{
						// No prefab was chosen, so any previous instance is removed and the color
						// changers are collected again without it.
						if (this.prefabInstance != null)
						{
							Makinom.UnityWrapper.Destroy(this.prefabInstance);
							this.prefabContentProvider = null;
							this.prefabInstance = null;
						}
						this.currentPrefab = null;
						// re-find color changers
						this.FindColorChangers();
					}
				}

				// While the cursor stays over the slot, every UpdateContent call reapplies the
				// highlight and tooltip, so a tooltip changed by a rebuild takes effect.
				if (this.isCursorOver)
				{
					// mark as highlighted
					this.equipmentSlot.SetHighlighted();
					// set tooltip, can be null
					if (this.settings.slotInput.enableTooltip)
					{
						Maki.UI.UICursorContent = this.lastTooltip;
					}
				}
				this.CheckState();
			}
			else
			{
				// A user that is not an EquipmentSlot hides the object. The references and tooltip
				// are cleared inside the active check, so this runs once as the object is hidden.
				if (this.gameObject.activeSelf)
				{
					this.gameObject.SetActive(false);
					this.equipmentSlot = null;
					this.lastEquip = null;
					this.lastState = EquipmentHUDSlotState.None;
					if (this.isCursorOver)
					{
						// The cursor content is cleared only if it still shows this slot's
						// tooltip.
						if (Maki.UI.UICursorContent == this.lastTooltip)
						{
							Maki.UI.UICursorContent = null;
						}
						this.isCursorOver = false;
					}
					this.lastTooltip = null;
				}
			}
		}

		protected virtual void FindColorChangers()
		{
			// GetBlank supplies the list, and GetComponentsInChildren fills it with the active
			// changers on this object and its children, including the spawned instance.
			ArrayHelper.GetBlank(ref this.colorChangers);
			this.gameObject.GetComponentsInChildren(this.colorChangers);
			for (int i = 0; i < this.colorChangers.Count; i++)
			{
				// Each changer refreshes its renderers right after the child hierarchy changed.
				this.colorChangers[i].UpdateRenderers();
			}
		}

		protected override void Update()
		{
			base.Update();
			// Running every frame lets availability changes appear without waiting for a content
			// update.
			this.CheckState();
		}

		/// <summary>
		/// Unavailable takes priority over equipped, and equipped over empty, so an unavailable
		/// slot that holds equipment shows the unavailable state. The matching state is enabled
		/// with the current highlight and the color changers while the other two are disabled, but
		/// only when the state differs from lastState or a change was marked.
		/// </summary>
		protected virtual void CheckState()
		{
			if (this.equipmentSlot != null)
			{
				if (!this.equipmentSlot.Available)
				{
					if (EquipmentHUDSlotState.Unavailable != this.lastState || this.markStateChanged)
					{
						this.lastState = EquipmentHUDSlotState.Unavailable;
						this.settings.unavailableState.Enable(this.equipmentSlot.IsHighlighted, this.colorChangers);
						this.settings.emptyState.Disable();
						this.settings.equippedState.Disable();
					}
				}
				else if (this.equipmentSlot.Equipped)
				{
					if (EquipmentHUDSlotState.Equipped != this.lastState || this.markStateChanged)
					{
						this.lastState = EquipmentHUDSlotState.Equipped;
						this.settings.equippedState.Enable(this.equipmentSlot.IsHighlighted, this.colorChangers);
						this.settings.emptyState.Disable();
						this.settings.unavailableState.Disable();
					}
				}
				else
				{
					if (EquipmentHUDSlotState.Empty != this.lastState || this.markStateChanged)
					{
						this.lastState = EquipmentHUDSlotState.Empty;
						this.settings.emptyState.Enable(this.equipmentSlot.IsHighlighted, this.colorChangers);
						this.settings.equippedState.Disable();
						this.settings.unavailableState.Disable();
					}
				}
				// Clearing here means a change marked by the pointer handlers is applied once, on
				// the next check.
				this.markStateChanged = false;
			}
		}

		protected virtual void MarkStateChanged()
		{
			this.markStateChanged = true;
		}

		public virtual void OnPointerClick(PointerEventData data)
		{
			// Click count must match exactly, so with clickCount set to 2 a single click does
			// nothing.
			if (this.settings.slotInput.clickUseType != EquipmentSlotHUDClickUseType.None &&
				this.equipmentSlot != null &&
				this.contentProvider != null &&
				this.settings.slotInput.clickCount == data.clickCount)
			{
				this.settings.slotInput.Clicked(this.equipmentSlot, this.contentProvider.RootHUD);
			}
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			// Set even without a slot, so a slot assigned later gets its highlight and tooltip
			// from UpdateContent.
			this.isCursorOver = true;
			if (this.equipmentSlot != null)
			{
				this.MarkStateChanged();
				this.equipmentSlot.SetHighlighted();
				if (this.settings.slotInput.enableTooltip)
				{
					Maki.UI.UICursorContent = this.lastTooltip;
				}
			}
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			this.isCursorOver = false;
			if (this.equipmentSlot != null)
			{
				if (this.equipmentSlot.IsHighlighted)
				{
					// A state change is marked only when a highlight is actually removed, so the
					// non-highlighted look gets applied.
					this.MarkStateChanged();
					ORK.Game.Previews.HighlightedEquipmentSlot = null;
				}
				if (this.settings.slotInput.enableTooltip && Maki.UI.UICursorContent == this.lastTooltip)
				{
					Maki.UI.UICursorContent = null;
				}
			}
		}


		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// Drags start only from equipped slots. They carry the equipment's drag content, the
			// slot input settings and the root HUD, and a drag notification only when the own
			// notification option is enabled.
			if (this.settings.slotInput.enableDrag &&
				this.equipmentSlot != null &&
				this.equipmentSlot.Equipped &&
				this.contentProvider != null)
			{
				this.isDragging = true;
				Maki.UI.Drag.StartDrag(new DragInfo(this.equipmentSlot.Equipment.GetDrag(this.equipmentSlot.Owner), this.settings.slotInput, this.contentProvider.RootHUD, -1, true, this.settings.slotInput.ownDragNotification ? this.settings.slotInput.dragNotification : null), false);
			}
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (this.isDragging)
			{
				Maki.UI.Drag.Dragged();
			}
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (this.isDragging)
			{
				this.isDragging = false;
				Maki.UI.Drag.EndDrag();
			}
		}


		public virtual bool DropReceived(IHUD origin, DragInfo drag)
		{
			// A drop is accepted only while the cursor is over this slot, and the slot input
			// settings decide the result.
			if (this.isCursorOver)
			{
				return this.settings.slotInput.DroppedOnSlot(this.equipmentSlot, origin, drag);
			}
			return false;
		}
	}
}

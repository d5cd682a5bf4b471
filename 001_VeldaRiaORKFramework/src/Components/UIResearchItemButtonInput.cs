using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Implements a 'UI Input' component that displays a research item and its content.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/Research/UI Research Item Button Input")]
	public class UIResearchItemButtonInput : UIInputComponent, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// The settings of the component.
		/// </summary>
		[Serializable]
		public class Settings : BaseData
		{
            /// <summary>
			/// Select the button component (that will be the available if the component gets focus).
			/// This button can be used in the tree to connect researches.
			/// </summary>
			[EditorHelp("Button", "Select the 'Button' component that will be used.\nIf not selected, a 'Button' component will be searched on this game object or its children.")]
			[EditorInfo(allowSceneObjects = true)]
			[EditorLabel("This component is used for displaying a research item in 'UI Research Tree' components.\nThe research item's content can be shown via HUD components, either by spawning the 'Research Item UI' (via UI key) or adding a 'HUD Content Provider' and HUD content components.")]
			public Button button;
			
			/// <summary>
			/// Select the HUD content provider that shows the research item's content.
			/// </summary>
			[EditorHelp("HUD Content Provider", "Select the 'HUD Content Provider' component that handles displaying the research item's content.")]
			[EditorInfo(allowSceneObjects = true)]
			[EditorSeparator]
			public HUDContentProviderComponent contentProvider;
			
			/// <summary>
			/// Select the game object the prefab will be parented to.
			/// </summary>
			[EditorHelp("Spawn Parent", "Select the game object the prefab will be parented to.\nIf left empty, this game object will be used.")]
			[EditorInfo(allowSceneObjects = true)]
			[EditorEndCondition]
			public RectTransform parent;
			
			/// <summary>
			/// Indicates whether to use the research item UI via UI key.
			/// </summary>
			[EditorHelp("Use UI Key", "Use the displayed research item's UI key setup to create a UI prefab on this button to display content.")]
			[EditorSeparator]
			public bool useUIKey = false;
			
			/// <summary>
			/// Set the research item's UI key.
			/// </summary>
			[EditorHelp("UI Key", "Define the key that identifies the used research item UI setup.\nThe research item UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
			[EditorWidth(true)] [EditorCondition("useUIKey", true)]
			public string uiKey = "";
		}
		
		#region public members
		/// <summary>
		/// The used component settings.
		/// </summary>
		[NonSerialized]
		public Settings settings = new Settings();
		#endregion
		
		#region events
		/// <summary>
		/// Backing delegate kept explicit so the event can be raised only when handlers exist.
		/// </summary>
		private Notify stateChangedHandler;

		/// <summary>
		/// Called when the displayed content changed.
		/// </summary>
		public event Notify StateChanged
		{
			add { this.stateChangedHandler += value; }
			remove { this.stateChangedHandler -= value; }
		}
		#endregion
		
		/// <summary>
		/// Editor reset picks the first Button on this object or its children as a default.
		/// </summary>
		protected virtual void Reset()
		{
			this.settings.button = GetComponentInChildren<Button>();
		}
		
		/// <summary>
		/// Finds the button if none is selected and forwards pointer clicks from the button's game object.
		/// </summary>
		protected virtual void Awake()
		{
			// The lookup repeats at runtime for components set up without Reset.
			if(this.settings.button == null)
			{
				this.settings.button = GetComponentInChildren<Button>();
			}
			// Clicks on a child button wouldn't reach this component's pointer handler, so a
			// forwarder is added; a button on this object itself needs none.
			if(this.settings.button != null &&
			   this.settings.button.gameObject != this.gameObject)
			{
				this.settings.button.gameObject.AddComponent<PointerClickForwarder>().parent = this;
			}
		}
		
		#region UIBaseControl implementation
		/// <summary>
		/// Gets the input selectable base component.
		/// </summary>
		/// <value>The selectable.</value>
		public override Selectable Selectable
		{
			get
			{
				return this.settings.button;
			}
		}

		/// <summary>
		/// Accepts the input and calls onClick of the button.
		/// </summary>
		/// <returns><c>true</c> if the input was accepted.</returns>
		public override bool Accept()
		{
			// Without a button the input can't be accepted and the box isn't notified.
			if(this.settings.button != null)
			{
				this.settings.button.onClick.Invoke();
				if(this.box != null)
				{
					this.box.InputAccepted(this.index);
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Called if the button gets clicked.
		/// </summary>
		public virtual void Clicked()
		{
		}

		/// <summary>
		/// Handles a pointer click on the input.
		/// Starts dragging, selects or accepts the input depending on the box's settings.
		/// </summary>
		/// <param name="data">Pointer event data.</param>
		public override void OnPointerClick(PointerEventData data)
		{
			// A click that ends a drag must not also select or accept.
			if(Maki.UI.Drag.IsDragging || data.dragging)
			{
				return;
			}
			if(this.box != null)
			{
				// Dragging is only considered when the content has a click drag count and either
				// can be dragged or the box allows drag sorting.
				if(this.content != null && this.content.ClickDragCount > 0 && this.box.CheckInputFocus() &&
				   (this.content.CanDrag || (this.box.CanDragSort && !this.content.BlockDragSort)))
				{
					// Only the configured click count starts a drag; other click counts just
					// select.
					if(this.content.ClickDragCount == data.clickCount)
					{
						Maki.UI.Drag.StartDrag(new DragInfo(this.content.DragContent ?? this.content,
						                                        this.box.Control as IDragOrigin, this.box, this.index,
						                                        this.content.IsActive, this.box.BoxSettings.OverrideDragNotification), true);
						if(this.box != null && Maki.UISettings.dragDrop.dragSetSelection)
						{
							this.box.InputSelected(this.index);
						}
					}
					else
					{
						this.box.InputSelected(this.index);
					}
				}
				else if(this.box.Control is IUIBoxInput && this.box.IsOpen && this.box.IsControlable)
				{
					// Without input focus the first click only requests focus and selects nothing.
					if(this.box.CheckInputFocus())
					{
						this.box.RequestFocus();
						// With select-first enabled, the first click selects and a later click on
						// the already selected input accepts.
						if((!this.box.BoxSettings.Controls.inputSelectFirst || this.box.SelectedIndex == this.index) &&
						   this.box.BoxSettings.Controls.CheckClickAccept(data) && Maki.Control.CheckAcceptAllowed())
						{
							// A click while text is still typing finishes the typewriter instead
							// of accepting.
							if(this.box.IsTyping)
							{
								this.box.BoxSettings.Audio.PlayAccept();
								this.box.EndTypewriter();
							}
							else
							{
								if(this.box.SelectedIndex != this.index)
								{
									this.box.SelectedIndex = this.index;
								}
								// Inactive content plays the fail sound and is only selected,
								// never accepted.
								if(IsActive)
								{
									this.box.InputAccepted(this.index);
								}
								else
								{
									this.box.BoxSettings.Audio.PlayFail();
									(this.box.Control as IUIBoxInput).InputSelected(this.box, this.index);
								}
							}
						}
						else if(this.box.BoxSettings.Controls.CheckClickSelect(data))
						{
							this.box.InputSelected(this.index);
						}
					}
					else
					{
						this.box.RequestFocus();
					}
				}
			}
		}
		#endregion
		
		#region IDragable implementation
		/// <summary>
		/// Starts the drag operation.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if(this.box != null)
			{
				if(this.content != null && this.box.CheckInputFocus() &&
				   ((this.content.CanDrag && this.content.IsDragable) || (this.box.CanDragSort && !this.content.BlockDragSort)))
				{
					// Marks this drag as owned so OnDrag and OnEndDrag go to the drag system
					// rather than the scroll rect.
					this.isDragging = true;
					Maki.UI.Drag.StartDrag(new DragInfo(this.content.DragContent ?? this.content, this.box.Control as IDragOrigin, 
					                                    this.box, this.index, this.content.IsActive,
					                                    this.box.BoxSettings.OverrideDragNotification), false);
					if(this.box != null && Maki.UISettings.dragDrop.dragSetSelection)
					{
						this.box.InputSelected(this.index);
					}
				}
				else if(this.box.settings.contentScrollRect != null)
				{
					((IBeginDragHandler) this.box.settings.contentScrollRect).OnBeginDrag(eventData);
				}
			}
		}
		
		/// <summary>
		/// Drags the object.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnDrag(PointerEventData eventData)
		{
			if(this.isDragging)
			{
				Maki.UI.Drag.Dragged();
			}
			else if(this.box != null && this.box.settings.contentScrollRect != null)
			{
				((IDragHandler) this.box.settings.contentScrollRect).OnDrag(eventData);
			}
		}
		
		/// <summary>
		/// Stops the drag operation.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if(this.isDragging)
			{
				this.isDragging = false;
				Maki.UI.Drag.EndDrag();
			}
			else if(this.box != null && this.box.settings.contentScrollRect != null)
			{
				((IEndDragHandler) this.box.settings.contentScrollRect).OnEndDrag(eventData);
			}
		}
		#endregion

		#region UIInputComponent implementation
		/// <summary>
		/// Sets the UI input's content component.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="typewriterContent">Typewriter content.</param>
		public override void SetContent(UIInputContent content, Queue<UIContentComponent> typewriterContent)
		{
			// The previous research item is dropped first so a non-research content leaves none
			// behind.
			this.researchItem = null;

			if(this.content != null)
			{
				// Unhooks the callback from the old content so it no longer updates this input.
				this.content.ActiveStateCallback = null;
			}
			this.content = content;
			if(this.content != null && this.content.SchematicContext is ResearchItem)
			{
				this.researchItem = this.content.SchematicContext as ResearchItem;
				// The callback is set and then called once so the current active state is applied
				// right away.
				this.content.ActiveStateCallback = ActiveStateChanged;
				ActiveStateChanged();
				if(this.settings.contentProvider != null)
				{
					this.settings.contentProvider.ForceUserUpdate(this.researchItem);
				}
				SpawnPrefab();
			}
			else
			{
				// Clearing the user makes the provider stop showing the previous research item.
				if(this.settings.contentProvider != null)
				{
					this.settings.contentProvider.User = null;
				}
				DestroyPrefab();
			}
			UpdateTooltip();
			// Lines listening here re-check their buttons after every content change, including
			// when it's cleared.
			if(this.stateChangedHandler != null)
			{
				this.stateChangedHandler();
			}
		}

		/// <summary>
		/// Spawns the prefab for displaying the research item's content.
		/// </summary>
		protected virtual void SpawnPrefab()
		{
			// Nothing is spawned or removed when the UI key is off, so an earlier spawn stays.
			if(this.researchItem != null && this.settings.useUIKey)
			{
				GameObject prefab = this.researchItem.GetResearchItemUI(this.settings.uiKey) as GameObject;
				// No prefab for this key removes any earlier spawn.
				if(prefab == null)
				{
					DestroyPrefab();
				}
				else if(prefab == this.usedPrefab)
				{
					this.spawnedContentProvider.ForceUserUpdate(this.researchItem);
				}
				else
				{
					DestroyPrefab();
					this.usedPrefab = prefab;
					if(this.usedPrefab != null)
					{
						GameObject entry = UnityWrapper.Instantiate(this.usedPrefab,
						                                            this.settings.parent != null ? this.settings.parent :
						                                            this.transform);
						// A prefab without a content provider can't show the item, so its instance
						// is destroyed and the prefab forgotten.
						this.spawnedContentProvider = entry.GetComponent<HUDContentProviderComponent>();
						if(this.spawnedContentProvider != null)
						{
							this.spawnedContentProvider.ForceUserUpdate(this.researchItem);
						}
						else
						{
							this.usedPrefab = null;
							UnityEngine.Object.Destroy(entry);
						}
					}
				}
			}
		}

		/// <summary>
		/// Destroys the spawned content provider.
		/// </summary>
		protected virtual void DestroyPrefab()
		{
			// Only a spawned provider's object is destroyed; usedPrefab is reset with it so the
			// next spawn isn't skipped as the same prefab.
			if(this.spawnedContentProvider != null)
			{
				UnityEngine.Object.Destroy(this.spawnedContentProvider.gameObject);
				this.spawnedContentProvider = null;
				this.usedPrefab = null;
			}
		}
		#endregion
		
		#region ISerializationCallbackReceiver implementation
		/// <summary>
		/// Called before serialization by Unity.
		/// </summary>
		public override void OnBeforeSerialize()
		{
			base.OnBeforeSerialize();
			// Settings go through a separate data file since the settings field isn't serialized
			// by Unity.
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings");
		}

		/// <summary>
		/// Called after deserialization by Unity.
		/// </summary>
		public override void OnAfterDeserialize()
		{
			base.OnAfterDeserialize();
			if(this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				// Cleared after loading so the data is only applied once.
				this.serialize_setting = null;
			}
		}
		#endregion
		
		#region protected members
		protected UIInputContent content;
		protected ResearchItem researchItem;
		protected GameObject usedPrefab;
		protected HUDContentProviderComponent spawnedContentProvider;
		
		/// <summary>
		/// True only for drags started by this input; cleared when the drag ends.
		/// </summary>
		protected bool isDragging = false;
		#endregion
		
		#region serialization
		[SerializeField] [HideInInspector] protected ComponentDataFile serialize_setting;
		#endregion

		#region public members
		public override UIInputContent Content { get { return this.content; } }

		public virtual ResearchItem ResearchItem { get { return this.researchItem; } }
		#endregion
	}
}

/*
 * Shows one class slot, taken from the content provider's user, as a HUD element. It spawns an
 * equipped or empty prefab for the slot, switches between empty, equipped and unavailable state
 * visuals, and handles hover, click, drag and drop. UpdateContent rebuilds the prefab only when
 * the slot object or its class changes. It keeps the content used as tooltip, drag data and prefab
 * user in lastTooltip. CheckState runs from UpdateContent and from every Update, but applies
 * visuals only when the state changes or markStateChanged is set, and the pointer handlers and
 * OnDisable set that flag. isCursorOver links the pointer handlers to UpdateContent, which
 * reapplies highlight and tooltip while the cursor stays over the slot.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VeldaRia.ORKFramework.Components
{
    /// <summary>
    /// Attach to a game object to use it as an in game HUD object for ORK HUD views.
    /// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Class Slot Content")]
    public class HUDClassSlotContentComponent : HUDContentComponent<HUDClassSlotContentComponent.Settings>,
        IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler,
        IHUDDrop
    {
        #region prefab creation and class slot settings
        /// <summary>
        /// The current class slot object.
        /// </summary>
        protected ClassSlot classSlot;
        /// <summary>
        /// The class shortcut of the last equipped class slot object.
        /// </summary>
        protected ClassShortcut lastClass;
        /// <summary>
        /// The UI content provider of the last equipped or empty class slot object.
        /// </summary>
        protected IContent lastTooltip;
        /// <summary>
        /// The current spawned prefab.
        /// </summary>
        protected GameObject currentPrefab;
        /// <summary>
        /// The current spawned instance.
        /// </summary>
        protected GameObject prefabInstance;
        /// <summary>
        /// The current spawned instance's content provider.
        /// </summary>
        protected HUDContentProviderComponent prefabContentProvider;
        /// <summary>
        /// The list of color changers found in the instance and in this object.
        /// </summary>
        protected List<UIColorChanger> colorChangers;

        /// <summary>
        /// Resets the state tracking so that the next CheckState after re-enabling reapplies the
        /// state visuals even if the slot is unchanged.
        /// </summary>
        public virtual void OnDisable()
        {
            // Setting lastState to None together with the flag means whichever branch CheckState
            // takes next counts as a change.
            markStateChanged = true;
            lastState = ClassHUDSlotState.None;
            // Only a hovered slot needs cleanup, because highlight and tooltip are set solely
            // while the cursor is over it. A slot that is not hovered keeps its references, so the
            // next UpdateContent with the same slot and class skips the prefab rebuild.
            if (isCursorOver && classSlot != null)
            {
                if (classSlot.IsHighlighted)
                {
                    // The global highlight is cleared only when it still points at this slot, so a
                    // highlight belonging to another slot is left alone.
                    ORK.Game.Previews.HighlightedClassSlot = null;
                }
                // The tooltip is removed only if the cursor still shows this slot's content and
                // was not replaced by another element.
                if (settings.slotInput.enableTooltip && Maki.UI.UICursorContent == lastTooltip)
                {
                    Maki.UI.UICursorContent = null;
                }
                // Dropping the slot references forces the next UpdateContent down the rebuild
                // path, even for the same slot and class.
                classSlot = null;
                lastClass = null;
                lastTooltip = null;
                isCursorOver = false;
            }
        }

        /// <summary>
        /// Syncs this component with the provider's user. The whole object is hidden when there is
        /// no provider or the user is not a ClassSlot. The prefab is swapped only when the slot or
        /// its class changes, and highlight, tooltip and state are refreshed on every call.
        /// </summary>
        public override void UpdateContent()
        {
            // Without a provider the slot references are dropped, so a later provider always
            // triggers a full rebuild.
            if (contentProvider == null)
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
                classSlot = null;
                lastClass = null;
                lastState = ClassHUDSlotState.None;
            }
            else
            {
                // Any user that is not a ClassSlot, including null, ends in the deactivate branch
                // below.
                var content = contentProvider.User as ClassSlot;
                if (content != null)
                {
                    // Rebuilds when a different slot object is assigned or when the same slot now
                    // holds another class, for example after equipping or unequipping. Otherwise
                    // only the hover and state handling below runs.
                    if (classSlot == null || classSlot != content ||
                        lastClass != content.Class)
                    {
                        classSlot = content;
                        lastClass = content.Class;

                        // Activation is left to the provider's CheckRootActivate, so an inactive
                        // root can keep this object hidden.
                        if (!gameObject.activeSelf &&
                            contentProvider.CheckRootActivate(gameObject))
                        {
                            gameObject.SetActive(true);
                        }

                        // A new slot or class always forces the state visuals to be reapplied.
                        markStateChanged = true;
                        lastState = ClassHUDSlotState.None;

                        // The prefab is chosen from the class's or the default empty UI setup by
                        // key. The configured prefab is used when the lookup yields nothing or
                        // when override is enabled.
                        GameObject prefab = null;
                        if (content.Equipped)
                        {
                            // For an equipped slot, the class's drag content for the slot owner
                            // becomes the tooltip, the drag payload and the prefab's user.
                            lastTooltip = classSlot.Class.GetDrag(classSlot.Owner);
                            var uiSettings = content.Class.GetUISettings();
                            if (uiSettings != null)
                            {
                                prefab = uiSettings.Get(settings.equippedKey).Get() as GameObject;
                            }
                            // Example: the key lookup gives prefab A and equippedPrefab is B. With
                            // override off, A is used; with override on, B is used; if the lookup
                            // gives nothing, B is used. If B is also null, prefab stays null and
                            // any spawned instance is removed below.
                            if (prefab == null || (settings.equippedPrefab != null && settings.equippedOverride))
                            {
                                prefab = settings.equippedPrefab;
                            }
                        }
                        else
                        {
                            // An empty slot uses the slot itself as tooltip and prefab user.
                            lastTooltip = classSlot;
                            // Empty slots have no class, so the shared default empty UI setup from
                            // the shortcut settings is used instead.
                            var uiSettings = ORK.ShortcutSettings.defaultEmptyUI;
                            if (uiSettings != null)
                            {
                                prefab = uiSettings.Get(settings.emptyKey).Get() as GameObject;
                            }
                            // The same fallback as for equipped slots: emptyPrefab replaces the
                            // lookup result when the lookup finds nothing or emptyOverride is set.
                            if (prefab == null || (settings.emptyPrefab != null && settings.emptyOverride))
                            {
                                prefab = settings.emptyPrefab;
                            }
                        }
                        if (prefab != null)
                        {
                            // If the prefab is the same, the existing instance is reused and only
                            // its content provider is pointed at the new content. The color
                            // changer list is not rebuilt in that case.
                            if (currentPrefab == prefab)
                            {
                                // same prefab only update content provider if available
                                if (prefabContentProvider != null)
                                {
                                    prefabContentProvider.User = lastTooltip;
                                }
                            }
                            else
                            {
                                // different prefab
                                if (prefabInstance != null)
                                {
                                    // The old instance and its provider reference are released
                                    // together, so prefabContentProvider never refers to a
                                    // destroyed instance.
                                    UnityWrapper.Destroy(prefabInstance);
                                    prefabContentProvider = null;
                                    prefabInstance = null;
                                }
                                currentPrefab = prefab;
                                // The configured parent is used if set, otherwise this object's
                                // own transform.
                                prefabInstance = UnityWrapper.Instantiate(prefab,
                                    settings.parent != null ? settings.parent.transform : transform);
                                // The spawned prefab may have no HUDContentProviderComponent. In
                                // that case it is shown without being bound to the slot content.
                                prefabContentProvider = prefabInstance.GetComponent<HUDContentProviderComponent>();
                                if (prefabContentProvider != null)
                                {
                                    prefabContentProvider.User = lastTooltip;
                                }
                                // Color changers are collected again because the new instance can
                                // contain its own UIColorChanger components.
                                FindColorChangers();
                            }
                        }
                        else
                        {
                            // No prefab was resolved, so the previous instance is removed and the
                            // slot shows only this object's own content.
                            if (prefabInstance != null)
                            {
                                UnityWrapper.Destroy(prefabInstance);
                                prefabContentProvider = null;
                                prefabInstance = null;
                            }
                            currentPrefab = null;
                            // currentPrefab is reset so that a later prefab, even the same one as
                            // before, is instantiated again. The changers are then collected from
                            // this object alone.
                            FindColorChangers();
                        }
                    }
                    // While the cursor is over the slot, highlight and tooltip are refreshed on
                    // every update, so a class change during hover shows the new tooltip
                    // immediately.
                    if (isCursorOver)
                    {
                        classSlot.SetHighlighted();
                        if (settings.slotInput.enableTooltip)
                        {
                            Maki.UI.UICursorContent = lastTooltip;
                        }
                    }
                    // Applies state visuals for the current slot. Update also calls this every
                    // frame, which catches availability and equip changes that do not reach
                    // UpdateContent.
                    CheckState();
                }
                else
                {
                    // not available - deactivate
                    if (gameObject.activeSelf)
                    {
                        // Deactivation and clearing happen only while the object is still active.
                        // If it is already inactive, the fields keep their values.
                        gameObject.SetActive(false);
                        classSlot = null;
                        lastClass = null;
                        lastState = ClassHUDSlotState.None;

                        if (isCursorOver)
                        {
                            // The cursor content is cleared only if it still shows this slot's
                            // content.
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
        }

        /// <summary>
        /// Find the attached and all children <see cref="UIColorChanger"/> components and updates them.
        /// </summary>
        protected virtual void FindColorChangers()
        {
            // Prepares the colorChangers list before the search, so it can be filled again after
            // each prefab change.
            ArrayHelper.GetBlank(ref colorChangers);
            // Fills the list in place with UIColorChanger components on this object and its active
            // children, including the spawned instance.
            gameObject.GetComponentsInChildren(colorChangers);
            for (int i = 0; i < colorChangers.Count; ++i)
            {
                // Each changer refreshes its renderers, so renderers from a newly spawned prefab
                // are picked up.
                colorChangers[i].UpdateRenderers();
            }
        }

        protected override void Update()
        {
            // The base update runs before the state check, so the state uses whatever the base
            // class refreshed this frame.
            base.Update();
            // Polls the slot every frame; the checks inside keep this cheap when nothing changed.
            CheckState();
        }

        /// <summary>
        /// Checks for class equipped changes and updates the states (color changers, 
        /// state objects) only when the class slot content changed.
        /// </summary>
        protected virtual void CheckState()
        {
            // Without a slot nothing is applied, and markStateChanged stays set until a slot
            // arrives.
            if (classSlot != null)
            {
                // Unavailable takes priority over equipped, which takes priority over empty. An
                // unavailable slot with a class therefore shows the unavailable state.
                if (!classSlot.Available)
                {
                    // unavailable
                    if (lastState != ClassHUDSlotState.Unavailable || markStateChanged)
                    {
                        lastState = ClassHUDSlotState.Unavailable;
                        // Each branch enables one state and disables the other two, so exactly one
                        // state is shown at a time. The highlight flag lets the enabled state pick
                        // its highlighted variant.
                        settings.unavailableState.Enable(classSlot.IsHighlighted, colorChangers);
                        settings.emptyState.Disable();
                        settings.equippedState.Disable();
                    }
                }
                else if (classSlot.Equipped)
                {
                    // equipped
                    if (lastState != ClassHUDSlotState.Equipped || markStateChanged)
                    {
                        lastState = ClassHUDSlotState.Equipped;
                        settings.equippedState.Enable(classSlot.IsHighlighted, colorChangers);
                        settings.emptyState.Disable();
                        settings.unavailableState.Disable();
                    }
                }
                else
                {
                    // empty
                    if (lastState != ClassHUDSlotState.Empty || markStateChanged)
                    {
                        lastState = ClassHUDSlotState.Empty;
                        settings.emptyState.Enable(classSlot.IsHighlighted, colorChangers);
                        settings.equippedState.Disable();
                        settings.unavailableState.Disable();
                    }
                }
                // The flag is cleared only after a state was applied. For example, OnPointerEnter
                // sets it, the next CheckState re-enables the same state with IsHighlighted true,
                // and later frames skip the work.
                markStateChanged = false;
            }
        }

        /// <summary>
        /// Enables the update of the states (color changers, state objects).
        /// </summary>
        protected virtual void MarkStateChanged()
        {
            // Requests one reapplication of the state visuals on the next CheckState, for example
            // after highlight changes.
            markStateChanged = true;
        }

        #endregion

        #region slot input
        /// <summary>
        /// True when a drag is active.
        /// </summary>
        protected bool isDragging = false;
        /// <summary>
        /// True if the cusor is over the content.
        /// </summary>
        protected bool isCursorOver = false;
        /// <summary>
        /// The last state of the HUD class slot.
        /// </summary>
        protected ClassHUDSlotState lastState = ClassHUDSlotState.None;
        /// <summary>
        /// True, if the state changed.
        /// </summary>
        protected bool markStateChanged = false;

        /// <summary>
        /// Forwards a click to the slot input settings when a non-Default click use is configured
        /// and a slot and provider are present.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData data)
        {
            if (settings.slotInput.clickUseType != ClassSlotHUDClickUseType.Default
                && classSlot != null
                && contentProvider != null)
            {
                // The counts must match exactly. With clickCount 2 only the second click of a
                // double click triggers, and a third rapid click with clickCount 3 does not.
                if (settings.slotInput.clickCount == data.clickCount)
                {
                    settings.slotInput.Clicked(classSlot, contentProvider.RootHUD);
                }
            }
        }

        /// <summary>
        /// isCursorOver is set even without a slot, so a slot assigned later is highlighted by
        /// UpdateContent.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isCursorOver = true;
            if (classSlot != null)
            {
                // Marks the state as changed so that CheckState reapplies it with the new
                // highlight.
                MarkStateChanged();
                classSlot.SetHighlighted();
                if (settings.slotInput.enableTooltip)
                {
                    Maki.UI.UICursorContent = lastTooltip;
                }
            }
        }

        /// <summary>
        /// Clears the hover flag and removes highlight and tooltip only if they still belong to
        /// this slot.
        /// </summary>
        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isCursorOver = false;
            if (classSlot != null)
            {
                // The state is marked changed only when this slot was highlighted, because only
                // then do the visuals need the unhighlighted variant.
                if (classSlot.IsHighlighted)
                {
                    MarkStateChanged();
                    ORK.Game.Previews.HighlightedClassSlot = null;
                }
                if (settings.slotInput.enableTooltip && Maki.UI.UICursorContent == lastTooltip)
                {
                    Maki.UI.UICursorContent = null;
                }
            }
        }

        /// <summary>
        /// Only equipped slots can be dragged. The dragged content is lastTooltip, the class's drag
        /// content set in UpdateContent.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (settings.slotInput.enableDrag
                && classSlot != null && classSlot.Equipped && contentProvider != null)
            {
                isDragging = true;
                // The custom drag notification is passed only when ownDragNotification is enabled;
                // otherwise null is passed.
                Maki.UI.Drag.StartDrag(new DragInfo(lastTooltip, settings.slotInput, contentProvider.RootHUD,
                    -1, true, settings.slotInput.ownDragNotification ? settings.slotInput.dragNotification : null), false);
            }
        }

        /// <summary>
        /// isDragging limits drag updates to drags that this slot started.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (isDragging)
            {
                Maki.UI.Drag.Dragged();
            }
        }

        /// <summary>
        /// Ends only a drag that this slot started, and resets the flag first.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (isDragging)
            {
                isDragging = false;
                Maki.UI.Drag.EndDrag();
            }
        }

        /// <summary>
        /// Handles a drop only while the cursor is over this slot, and returns whether the slot
        /// input settings accepted it. classSlot is passed as is and may be null.
        /// </summary>
        public virtual bool DropReceived(IHUD origin, DragInfo drag)
        {
            if (isCursorOver)
            {
                return settings.slotInput.DroppedOnSlot(classSlot, origin, drag);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Settings data.
        /// </summary>
        public class Settings : BaseData
        {
            /// <summary>
            /// Parent object of instantiated object.
            /// </summary>
            [EditorHelp("Spawn Parent", "Select the game object that the class shortcut's prefab will be parented to.\n" +
                "If left empty, this game object will be used.")]
            [EditorInfo(allowSceneObjects = true)]
            public GameObject parent;
            /// <summary>
            /// The prefab assigned to empty class slots.
            /// </summary>
            [EditorHelp("Empty Prefab", "Select the prefab used to create empty class slots.")]
            public GameObject emptyPrefab;
            /// <summary>
            /// The prefab assigned to assigned shortcut slots.
            /// </summary>
            [EditorHelp("Equipped Prefab", "Select the prefab used to create assigned shortcut slots.")]
            public GameObject equippedPrefab;
            /// <summary>
            /// The shortcut UI setting key.
            /// </summary>
            [EditorSeparator]
            [EditorWidth(true)]
            [EditorHelp("Empty UI Key", "Define the key that identifies the used shortcut UI setup (if the slot is empty).\n" +
                "The empty UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
            public string emptyKey = "";
            /// <summary>
            /// True if the prefab should override the assigned shortcut's prefab.
            /// </summary>
            [EditorHelp("Is Override", "The empty prefab will replace the default empty UI setup (shortcut settings).\n" +
                "If disabled, the empty prefab will only be used if no default empty UI setup is defined.")]
            [EditorIndent]
            [EditorCondition("emptyPrefab", null)]
            [EditorElseCondition]
            [EditorEndCondition]
            public bool emptyOverride = false;

            /// <summary>
            /// The shortcut UI setting key.
            /// </summary>
            [EditorSeparator]
            [EditorWidth(true)]
            [EditorHelp("Equipped UI Key", "Define the key that identifies the used shortcut UI setup (if the slot is equipped.\n" +
                "The shortcut UI setup with a matching key will be used (or the default setup without a key if no matching key is found).", "")]
            public string equippedKey = "";
            /// <summary>
            /// True if the prefab should override the assigned shortcut's prefab.
            /// </summary>
            [EditorHelp("Is Override", "The assigned prefab will replace the assigned shortcut's prefab.\n" +
                "If disabled, the assigned prefab will only be used if no UI setup is defined for the shortcut.")]
            [EditorIndent]
            [EditorCondition("equippedPrefab", null)]
            [EditorElseCondition]
            [EditorEndCondition]
            public bool equippedOverride = false;

            /// <summary>
            /// Class slot input settings.
            /// </summary>
            [EditorFoldout("Slot Input Settings", "Define how the class slot's class can be changed.")]
            [EditorEndFoldout]
            public HUDClassSlotInputSettings slotInput = new HUDClassSlotInputSettings();
            /// <summary>
            /// HUD state change setting.
            /// </summary>
            [EditorFoldout("State Changes", "Optionally enable game objects or change the color of slots (and their child objects) depending on the state of the class slot.\n" +
                "Color changes require a 'UI Color Changer' component on the slot's game object or a child object (e.g. the spawned prefab).", "", new string[] { "Empty State", "Optionally enable a game object or change the color of the class slot if it's empty.", "" }, initialState = false)]
            [EditorEndFoldout]
            [EditorLabel("Optionally enable a game object or change the color of the class slot if it's empty.")]
            public HUDStateChangeSettings emptyState = new HUDStateChangeSettings();
            /// <summary>
            /// HUD state change setting.
            /// </summary>
            [EditorFoldout("Equipped State", "Optionally enable a game object or change the color of the class slot if it's equipped with something.", "")]
            [EditorEndFoldout]
            [EditorLabel("Optionally enable a game object or change the color of the class slot if it's equipped with something.")]
            public HUDStateChangeSettings equippedState = new HUDStateChangeSettings();
            /// <summary>
            /// HUD state change setting.
            /// </summary>
            [EditorFoldout("Unavailable State", "Optionally enable a game object or change the color of the class slot if it's unavailable.", "")]
            [EditorEndFoldout(2)]
            [EditorLabel("Optionally enable a game object or change the color of the class slot if it's unavailable.")]
            public HUDStateChangeSettings unavailableState = new HUDStateChangeSettings();
        }
    }
}

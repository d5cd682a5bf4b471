/*
 * Shows a quest's information in a UI box and lets the player accept or decline it, reporting the
 * result once through a QuestionClosed callback. Show finds the quest in one of two ways: from
 * selected data, where it takes the first QuestSetting or Quest value, or from the configured
 * asset. For an asset it prefers the player's own instance and otherwise builds a display-only
 * one, whose requirements decide whether accepting is allowed. It then picks a layout and fills
 * and opens the box, with itself as the box's control. Accepted, Canceled, InputAccepted and Close
 * set the canceled flag and close the box, and BoxClosed releases the focus lock and fires the
 * stored callback with the inverse of that flag.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// T appears only as the type argument of selectedData.
    /// </summary>
    public class QuestControl<T> : BaseData, IUIBoxControl, IUIBoxInput
        where T : IObjectSelection, new()
    {
        #region Fields

        /// <summary>
        /// When true, Show reads the quest from selectedData and ignores the quest asset field.
        /// </summary>
        [EditorHelp("Use Selected Data", "Use quests stored in selected data.", "")]
        public bool useSelectedData;

        [EditorCondition("useSelectedData", true)]
        [EditorAutoInit]
        public SelectedData<T> selectedData;

        /// <summary>
        /// Read only when useSelectedData is false; an empty selection, or an asset without
        /// settings, leaves no quest, so Show calls back with false at once.
        /// </summary>
        [EditorHelp("Quest", "Select the quest that will be used.\nIf the quest is already added to the player's quest list, the data of the real quest is used (i.e. with current tasks and progress).\nIf the quest isn't added, the data of a dummy quest is used (i.e. only initial tasks and without progress)", "")]
        [EditorElseCondition()]
        [EditorEndCondition()]
        public AssetSelection<QuestAsset> quest = new AssetSelection<QuestAsset>();

        #region UI

        /// <summary>
        /// Only affects quests Show creates itself: a quest already in the player's list, or a
        /// Quest object from selected data, never disables accepting.
        /// </summary>
        [EditorHelp("Ignore Requirements", "The quest's requirements will be ignored.", "")]
        [EditorSeparator]
        public bool ignoreRequirements;

        /// <summary>
        /// Passed as the last argument of each Quest constructor call in Show; has no effect on
        /// quests taken from the player's list or from selected data.
        /// </summary>
        [EditorHelp("No Schematics", "A newly created quest instance (only used for showing information) will not start any schematics (e.g. 'Activate Schematic' of quest tasks).\nUse this in case you use task schematics for custom setup that should only be used when the quest is actually added to the player's quest list.", "")]
        public bool noSchematics;

        [EditorHelp("UI Box", "The UI box used to display the quest choice dialogue.", "")]
        [EditorSeparator]
        public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

        /// <summary>
        /// Applied to the new box through UIBoxSetting.UseInPauseMode before its content is set.
        /// </summary>
        [EditorHelp("In Pause", "Select if the UI box can be controlled when the game is paused:\n- Auto: Can be controlled if the game is paused when opening the UI box, otherwise not.\n- No: Can't be controlled.\n- Yes: Can be controlled.")]
        public InPauseMode inPause;

        /// <summary>
        /// Show sets Maki.UI.FocusBlocked after opening the box and BoxClosed clears it again, so
        /// both must see the same value of this flag.
        /// </summary>
        [EditorHelp("Lock Focus", "Focus is locked on this UI box.", "")]
        public bool lockFocus;
        #endregion

        #region Inputs
        /// <summary>
        /// Gates Canceled and IsCancelButtonActive; when false the box's cancel path does nothing.
        /// </summary>
        [EditorHelp("Allow Cancel", "The choice can be canceled using the cancel button.", "")]
        [EditorSeparator]
        public bool allowCancel;

        /// <summary>
        /// When false, Show hands the box a null input list; when true, the accept button goes
        /// first and cancelButton may add its button to the same list.
        /// </summary>
        [EditorHelp("Use Choice", "Use a choice to accept or decline the quest.\nIf disabled, the 'Ok' and 'Cancel' buttons of the UI box will be used.", "")]
        [EditorSeparator]
        public bool useChoice;

        /// <summary>
        /// InputAccepted reads its First and Last settings to tell the cancel input apart from the
        /// accept input.
        /// </summary>
        [EditorCondition(new string[] { "useChoice", "allowCancel" }, new object[] { true, true })]
        [EditorEndCondition()]
        public AddCancelButton cancelButton = new AddCancelButton();

        /// <summary>
        /// On every Show its generated content is marked active or inactive from canAccept, so
        /// failed requirements leave it inactive.
        /// </summary>
        [EditorAutoInit]
        [EditorFoldout("Accept Button", "Define the accept button's content.")]
        [EditorCondition("useChoice", true)]
        [EditorEndCondition()]
        [EditorEndFoldout]
        public ContentInputCustom acceptButton;
        #endregion

        #region Layout

        /// <summary>
        /// Highest priority in Show's layout choice, ahead of the quest's own layout, its type's
        /// layout and the default quest layout from the quest settings.
        /// </summary>
        [EditorHelp("Own Layout", "This quest choice overrides the default quest layout (found in the game settings) and the quest's own layout (if used).\nThe quest layout is used in menus and dialogues to display quest information (e.g. rewards, tasks).", "")]
        [EditorFoldout("Quest Layout", "A quest can override the default quest layout (found in the game settings) or the quest's own layout (if used).", "")]
        public bool ownLayout;

        /// <summary>
        /// Only used when ownLayout is set and this is not null; otherwise Show falls through to
        /// the next layout source.
        /// </summary>
        [EditorSeparator()]
        [EditorEndFoldout()]
        [EditorCondition("ownLayout", true)]
        [EditorEndCondition()]
        [EditorAutoInit]
        public QuestLayout layout;
        #endregion
        #endregion

        #region Members

        /// <summary>
        /// The box opened by the latest Show; null before any Show and after BoxClosed.
        /// </summary>
        private IUIBox box;

        private int inputID;

        /// <summary>
        /// Reset to true by each Show and set to false only when the requirements of a newly
        /// created quest fail; drives the OK button, Accepted and the accept input.
        /// </summary>
        private bool canAccept = true;

        /// <summary>
        /// True means the choice was declined; the callback receives its inverse.
        /// </summary>
        private bool canceled;

        /// <summary>
        /// Pending result handler of the latest Show; it is cleared before being invoked, so it
        /// fires at most once.
        /// </summary>
        private QuestionClosed callback;
        #endregion

        #region ToString
        public override string ToString()
        {
            // Describes whichever quest source is active, the selected data or the asset
            // selection.
            return this.useSelectedData ? this.selectedData.ToString() : this.quest.ToString();
        }
        #endregion

        #region Functions

        #region IUIBoxControl

        public virtual int InputID
        {
            get { return this.inputID; }
        }

        public virtual bool Tick(IUIBox origin)
        {
            return false;
        }

        public virtual bool UnfocusedTick(IUIBox origin)
        {
            return false;
        }

        public virtual bool NotControlableTick(IUIBox origin)
        {
            return false;
        }

        public virtual void BoxOpened(IUIBox origin)
        {
        }

        /// <summary>
        /// Closing from outside counts as a decline; nothing happens if the box isn't active.
        /// </summary>
        public virtual void Close()
        {
            if (UIBoxSetting.IsActive(this.box))
            {
                this.canceled = true;
                this.box.Close();
            }
        }

        /// <summary>
        /// Runs after the box has closed, whichever path closed it, and is where a shown choice
        /// reports its result.
        /// </summary>
        public virtual void BoxClosed(IUIBox origin)
        {
            if (this.lockFocus)
            {
                Maki.UI.FocusBlocked = false;
            }
            this.box = null;
            if (this.callback != null)
            {
                // The callback is copied and cleared before the call, so a Show started from
                // inside it keeps its new callback and isn't answered early.
                QuestionClosed _callback = this.callback;
                this.callback = null;
                _callback(!this.canceled);
            }
        }

        public virtual void FocusGained(IUIBox origin)
        {
        }

        public virtual void FocusLost(IUIBox origin)
        {
        }

        public virtual void OutOfBoxClicked(IUIBox origin)
        {
        }

        public virtual bool IsOkButtonVisible(IUIBox origin)
        {
            return true;
        }

        public virtual bool IsOkButtonActive(IUIBox origin)
        {
            return this.canAccept;
        }

        /// <summary>
        /// Ignored while canAccept is false, so the box stays open.
        /// </summary>
        public virtual void Accepted(IUIBox origin)
        {
            if (this.canAccept)
            {
                this.canceled = false;
                this.box.Close();
            }
        }

        public virtual bool IsCancelButtonVisible(IUIBox origin)
        {
            return true;
        }

        public virtual bool IsCancelButtonActive(IUIBox origin)
        {
            return this.allowCancel;
        }

        /// <summary>
        /// Plays the box's cancel sound before closing; the cancel path through InputAccepted does
        /// not play it.
        /// </summary>
        public virtual void Canceled(IUIBox origin)
        {
            if (this.allowCancel)
            {
                origin.BoxSettings.Audio.PlayCancel();
                this.canceled = true;
                this.box.Close();
            }
        }
        #endregion

        #region IUIBoxInput
        /// <summary>
        /// Index 0 counts as cancel when cancelButton.First is set, and index 1 when
        /// cancelButton.Last is set; any other index accepts if allowed. For example, with Last
        /// set, index 0 accepts and index 1 cancels; with First set, index 0 cancels and index 1
        /// accepts.
        /// </summary>
        public virtual void InputAccepted(IUIBox origin, int index)
        {
            if ((this.cancelButton.First && index == 0) ||
                (this.cancelButton.Last && index == 1))
            {
                this.canceled = true;
                this.box.Close();
            }
            else if (this.canAccept)
            {
                this.canceled = false;
                this.box.Close();
            }
        }

        public virtual void InputSelected(IUIBox origin, int index)
        {
        }
        #endregion

        /// <summary>
        /// Shows the choice.
        /// </summary>
        /// <param name="call">Data call.</param>
        /// <param name="callback">Callback.</param>
        /// <param name="inputID">Input ID.</param>
        public virtual void Show(IDataCall call, QuestionClosed callback, int inputID)
        {
            // A callback still pending from an earlier Show is answered with its last result
            // before being replaced, so its caller isn't left waiting.
            if (this.callback != null)
            {
                QuestionClosed _callback = this.callback;
                this.callback = null;
                _callback(!this.canceled);
            }

            // Per-show state is reset here, so nothing from the previous choice carries into this
            // one.
            this.callback = callback;
            this.inputID = inputID;
            this.canceled = false;
            this.canAccept = true;
            Quest _quest = null;
            if (this.useSelectedData)
            {
                // Values from every non-null handler are gathered into one list, each handler
                // being queried with the key evaluated for this call.
                List<object> _values = new List<object>();
                List<SelectedDataHandler> _handlers = this.selectedData.GetHandlers(call);
                for (int _i = 0; _i < _handlers.Count; _i++)
                {
                    if (_handlers[_i] != null)
                    {
                        _handlers[_i].Get(this.selectedData.key.GetValue(call), ref _values);
                    }
                }
                // The handler list goes back to the pool and must not be touched after this point.
                Maki.Pooling.SelectedDataHandlerLists.Add(_handlers);

                // The first QuestSetting or Quest in the list wins and later values are skipped;
                // unlike in the asset branch, a QuestSetting here is not looked up in the player's
                // quest list.
                for (int _i = 0; _i < _values.Count; _i++)
                {
                    if (_values[_i] is QuestSetting)
                    {
                        QuestSetting _questSetting = (QuestSetting)_values[_i];
                        _quest = new Quest(
                            _questSetting,
                            false,
                            true,
                            false,
                            false,
                            this.noSchematics);
                        if (!this.ignoreRequirements)
                        {
                            // Requirements are checked against the leader of the active group.
                            this.canAccept = _questSetting.CheckConditions(ORK.Game.ActiveGroup.Leader);
                        }
                        break;
                    }
                    else if (_values[_i] is Quest)
                    {
                        _quest = (Quest)_values[_i];
                        break;
                    }
                }
            }
            else
            {
                QuestSetting _questSetting = this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings : null;
                if (_questSetting != null)
                {
                    // An existing quest is shown with its real tasks and progress, and accepting
                    // stays enabled.
                    if (ORK.Game.Quests.HasQuest(_questSetting))
                    {
                        _quest = ORK.Game.Quests.GetQuest(_questSetting);
                    }
                    else
                    {
                        _quest = new Quest(
                            _questSetting,
                            false,
                            true,
                            false,
                            false,
                            this.noSchematics);
                        if (!this.ignoreRequirements)
                        {
                            this.canAccept = _quest.Setting.CheckConditions(ORK.Game.ActiveGroup.Leader);
                        }
                    }
                }
            }
            this.box = this.uiBox.Create();
            // If no box is created or no quest is resolved, nothing is shown and the callback
            // fires at once with false, as the quest was never shown.
            if (this.box != null &&
                _quest != null)
            {
                UIBoxSetting.UseInPauseMode(this.box, this.inPause);
                UIContent _titleContent = null;
                UIContent _messageContent = null;
                // Layout priority is this control's own layout, then the quest's own, then its
                // type's, then the default from the quest settings; each override needs its flag
                // set and a non-null layout.
                QuestLayout _layout = ORK.QuestSettings.questLayout;
                if (this.ownLayout &&
                    this.layout != null)
                {
                    _layout = this.layout;
                }
                else if (_quest.Setting.ownLayout &&
                    _quest.Setting.layout != null)
                {
                    _layout = _quest.Setting.layout;
                }
                else if (_quest.Setting.TypeData != null &&
                    _quest.Setting.TypeData.ownLayout &&
                    _quest.Setting.TypeData.layout != null)
                {
                    _layout = _quest.Setting.TypeData.layout;
                }
                _layout.GetContent(ORK.Game.ActiveGroup.Leader, _quest, out _titleContent, out _messageContent);
                // Setting Control routes the box's button, input and close events back to this
                // instance.
                this.box.Control = this;
                this.box.SetContent(_titleContent, _messageContent);

                List<UIButtonInputContent> _inputs = null;
                if (this.useChoice)
                {
                    _inputs = new List<UIButtonInputContent>();
                    UIButtonInputContent _content = this.acceptButton.GetContent();
                    // The accept input mirrors canAccept, matching IsOkButtonActive.
                    _content.IsActive = this.canAccept;
                    _inputs.Add(_content);

                    this.cancelButton.AddButton(_inputs);
                }
                this.box.SetInputs(_inputs);

                this.box.Open();
                if (this.lockFocus)
                {
                    // The focus lock is taken only after the box is open, and BoxClosed releases
                    // it.
                    Maki.UI.FocusBlocked = true;
                }
            }
            else if (this.callback != null)
            {
                QuestionClosed _callback = this.callback;
                this.callback = null;
                _callback(false);
            }
        }
        #endregion
    }
}

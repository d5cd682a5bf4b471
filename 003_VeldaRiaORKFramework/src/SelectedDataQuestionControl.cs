/*
 * Shows a yes/no question box whose message is filled from a value read out of selected data, and
 * reports the answer through a QuestionClosed callback. Show stores the call and callback, creates
 * the box, sets title and message, adds the choice buttons, opens the box paused and blocks UI
 * focus. The box then calls back into Accepted, Canceled or InputAccepted, which record the answer
 * in current and close the box. BoxClosed clears the focus block and invokes the callback with
 * true only when current is 0. The call, box, callback and answer are instance fields, so one
 * instance runs one question at a time.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.IO;
namespace VeldaRia.ORKFramework
{
    [EditorLanguageExport("SelectedDataQuestion")]
    public class SelectedDataQuestionControl<T> : VeldaRia.Makinom.BaseData, VeldaRia.Makinom.UI.IUIBoxControl, VeldaRia.Makinom.UI.IUIBoxInput where T : VeldaRia.Makinom.IObjectSelection, new()
    {
        [EditorHelp("UI Box", "The UI box used to display the question dialogue.", "")]
        public VeldaRia.Makinom.UIBoxLayoutSelection box = new VeldaRia.Makinom.UIBoxLayoutSelection();
        [EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
        [EditorSeparator()]
        public bool useTitle = false;
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", ""), EditorAutoInit(), EditorEndFoldout()]
        [EditorLanguageExport("Title"), EditorCondition("useTitle", true), EditorEndCondition()]
        public VeldaRia.Makinom.UI.Content title = null;
        [EditorHelp("Message Content", "The content displayed in the question dialogue.", "")]
        [EditorFoldout("Message Content", "The content displayed in the question dialogue.", ""), EditorEndFoldout()]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n")]
        [EditorLanguageExport("Message")]
        public VeldaRia.ORKFramework.UI.ContentWithUIKeyHUD messageHUD = new VeldaRia.ORKFramework.UI.ContentWithUIKeyHUD();
        [EditorFoldout("Selected Data", "Using HUD content as part of the message will use something stored in selected data as the HUD's user/content.\nDefine the selected key and data origin that contains the data that will be used for the HUD content.", "")]
        public VeldaRia.Makinom.SelectedData<T> messageSelectedData = new VeldaRia.Makinom.SelectedData<T>();
        [EditorHelp("Set Shortcut Combatant", "Add a combatant to the data in case the selected data is a shortcut (e.g. an item, equipment, ability, etc.).\n")]
        [EditorSeparator()]
        public bool setShortcutCombatant = false;
        [EditorSeparator()]
        [EditorCondition("setShortcutCombatant", true)]
        [EditorTitleLabel("Combatant")]
        [EditorEndFoldout()]
        [EditorEndCondition()]
        public T shortcutCombatant = new T();
        [EditorSeparator()]
        public VeldaRia.Makinom.UI.YesNoChoiceButtons choiceSettings = new VeldaRia.Makinom.UI.YesNoChoiceButtons();
        /// <summary>
        /// Set by Show; InputID and the selected-data and combatant lookups in Show read it.
        /// </summary>
        protected VeldaRia.Makinom.IDataCall call;
        /// <summary>
        /// Box created in Show and set back to null in BoxClosed. IsOpen and the origin checks in
        /// the answer handlers rely on this field.
        /// </summary>
        protected VeldaRia.Makinom.UI.IUIBox boxInstance = null;
        /// <summary>
        /// Callback given to Show. BoxClosed copies it to a local and clears the field before
        /// invoking it, so a callback that calls Show again keeps the new callback it set.
        /// </summary>
        protected VeldaRia.Makinom.UI.QuestionClosed parent = null;
        /// <summary>
        /// Answer index: -1 means no answer, and Accepted stores 0. InputAccepted stores the
        /// pressed index, so index 0 reports true and index 1 reports false in BoxClosed.
        /// </summary>
        protected int current = -1;

        public override string ToString()
        {
            return this.messageSelectedData.ToString();
        }

        public virtual bool IsOpen
        {
            get
            {
                return UIBoxSetting.IsActive(this.boxInstance);
            }
        }

        public virtual int InputID
        {
            get
            {
                return this.call.InputID;
            }
        }

        /// <summary>
        /// Resets current to -1 before closing, so a close through here reports false if the box
        /// reports the close via BoxClosed.
        /// </summary>
        public virtual void Close()
        {
            if (UIBoxSetting.IsActive(this.boxInstance))
            {
                this.current = -1;
                this.boxInstance.Close();
            }
        }

        /// <summary>
        /// Unlike Close, clears the focus block here and detaches this control from the box before
        /// closing; current and parent are left as they are.
        /// </summary>
        public virtual void CloseNoAnswer()
        {
            if (UIBoxSetting.IsActive(this.boxInstance))
            {
                VeldaRia.Makinom.Maki.UI.FocusBlocked = false;
                this.boxInstance.Control = null;
                this.boxInstance.Close();
            }
        }

        /// <summary>
        /// All three tick hooks return false and do no per-frame work; answers arrive only through
        /// the button and input callbacks.
        /// </summary>
        public virtual bool Tick(VeldaRia.Makinom.UI.IUIBox origin)
        {
            return false;
        }

        public virtual bool UnfocusedTick(VeldaRia.Makinom.UI.IUIBox origin)
        {
            return false;
        }

        public virtual bool NotControlableTick(VeldaRia.Makinom.UI.IUIBox origin)
        {
            return false;
        }

        public virtual void BoxOpened(VeldaRia.Makinom.UI.IUIBox origin)
        {
        }

        public virtual void BoxClosed(VeldaRia.Makinom.UI.IUIBox origin)
        {
            VeldaRia.Makinom.Maki.UI.FocusBlocked = false;
            this.boxInstance = null;
            var p = this.parent;
            this.parent = null;
            if (p != null)
            {
                p(this.current == 0);
            }
        }

        public virtual void FocusGained(VeldaRia.Makinom.UI.IUIBox origin)
        {
        }

        public virtual void FocusLost(VeldaRia.Makinom.UI.IUIBox origin)
        {
        }

        public virtual void OutOfBoxClicked(VeldaRia.Makinom.UI.IUIBox origin)
        {
        }

        /// <summary>
        /// The OK and cancel buttons are always visible and always active, whatever the box or
        /// message.
        /// </summary>
        public virtual bool IsOkButtonVisible(VeldaRia.Makinom.UI.IUIBox origin)
        {
            return true;
        }

        public virtual bool IsOkButtonActive(VeldaRia.Makinom.UI.IUIBox origin)
        {
            return true;
        }

        public virtual void Accepted(VeldaRia.Makinom.UI.IUIBox origin)
        {
            // Events from any box other than the one this instance opened are ignored.
            if (this.boxInstance == origin)
            {
                this.current = 0;
                this.boxInstance.Close();
            }
        }

        public virtual bool IsCancelButtonVisible(VeldaRia.Makinom.UI.IUIBox origin)
        {
            return true;
        }

        public virtual bool IsCancelButtonActive(VeldaRia.Makinom.UI.IUIBox origin)
        {
            return true;
        }

        public virtual void Canceled(VeldaRia.Makinom.UI.IUIBox origin)
        {
            if (this.boxInstance == origin)
            {
                // Only cancelling plays a sound here, taken from the origin box's audio settings;
                // accepting plays nothing in this class.
                origin.BoxSettings.Audio.PlayCancel();
                this.current = -1;
                this.boxInstance.Close();
            }
        }

        public virtual void InputAccepted(VeldaRia.Makinom.UI.IUIBox origin, int index)
        {
            if (this.boxInstance == origin)
            {
                this.current = index;
                this.boxInstance.Close();
            }
        }

        public virtual void InputSelected(VeldaRia.Makinom.UI.IUIBox origin, int index)
        {
        }

        /// <summary>
        /// Order matters: the fields are reset before the box is created, and the control is
        /// attached before content and buttons are set. Focus is blocked only after Open; BoxClosed
        /// or CloseNoAnswer lifts the block again.
        /// </summary>
        public virtual void Show(VeldaRia.Makinom.IDataCall call, VeldaRia.Makinom.UI.QuestionClosed parent)
        {
            this.call = call;
            this.parent = parent;
            this.current = -1;
            this.boxInstance = this.box.Create();
            if (this.boxInstance != null)
            {
                this.boxInstance.Control = this;
                VeldaRia.Makinom.UI.UIContent t = null;
                if (this.useTitle)
                {
                    t = this.title.GetContent();
                }
                // A single object is read from the selected data for this call; it serves as both
                // HUD user and content below.
                object o = this.messageSelectedData.GetSelectedDataSingle(this.call);
                // For a shortcut, such as an item or ability, the object is swapped for GetDrag of
                // the configured combatant. If no combatant is found, the shortcut itself is kept.
                if (this.setShortcutCombatant && o is IShortcut)
                {
                    var c = this.shortcutCombatant.GetCombatant(this.call);
                    if (c != null)
                    {
                        o = (o as IShortcut).GetDrag(c);
                    }
                }
                UIContent content = this.messageHUD.GetContent(o, o);
                // The cast gives null when the object does not implement IContent.
                content.ReplaceContent(o as IContent);
                this.boxInstance.SetContent(t, content);
                this.choiceSettings.AddButtons(this.boxInstance);
                this.boxInstance.InPause = true;
                this.boxInstance.Open();
                VeldaRia.Makinom.Maki.UI.FocusBlocked = true;
            }
            else if (this.parent != null)
            {
                this.parent(false);
            }
        }
    }
}

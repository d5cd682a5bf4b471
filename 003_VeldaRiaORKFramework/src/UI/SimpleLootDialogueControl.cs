using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Simple loot dialogue dialogue control class.
    /// </summary>
    public class SimpleLootDialogueControl : BaseData, IUIBoxControl
    {
        private SimpleLootDialogueSettings settings;
        private IUIBox box;
        /// callback when finished
        private Notify notifyFinished;

        /// <summary>
        /// A negative value means no auto close; zero or more is the delay passed to CloseAfter.
        /// </summary>
        private float autoClose = -1;
        private bool autoCloseBlockAccept = true;

        /// <summary>
        /// Each entry holds the text type, the combatant used for the title, portrait and tooltip,
        /// and the body content.
        /// </summary>
        private Queue<Tuple<BattleGainsTextType, Combatant, UIContent>> nextTexts
            = new Queue<Tuple<BattleGainsTextType, Combatant, UIContent>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleLootDialogueControl"/> class.
        /// </summary>
        /// <param name="settings">Settings.</param>
        public SimpleLootDialogueControl(SimpleLootDialogueSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Gets the callback id.
        /// </summary>
        /// <value>The input id.</value>
        public int InputID
        {
            get
            {
                return Maki.Control.InputID;
            }
        }

        /// <summary>
        /// Tick the specified origin.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual bool Tick(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// Tick the specified origin, if the box is not focused.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual bool UnfocusedTick(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// Tick the specified origin, if the box is not controlable (blocked).
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual bool NotControlableTick(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// Box opened callback.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void BoxOpened(IUIBox origin)
        {
        }

        /// <summary>
        /// Box closed callback.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void BoxClosed(IUIBox origin)
        {
            // Focus was blocked while the box was open; it must be released before the next box
            // opens or the callback runs.
            Maki.UI.FocusBlocked = false;

            // Cleared first so Show and a later call to Show with texts see that no box is active.
            this.box = null;

            if (this.nextTexts.Count > 0)
            {
                this.Show();
            }
            else
            {
                // The settings and the finished callback are told only after the last queued text
                // is closed.
                this.settings.Closed(this);


                if (this.notifyFinished != null)
                {
                    // The callback is cleared before it is called, so a new Show started from
                    // inside it keeps its own callback.
                    Notify n = this.notifyFinished;
                    this.notifyFinished = null;
                    n();
                }
            }
        }

        #region UNNEEDED CALLBACKS
        /// <summary>
        /// Focus gained callback.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void FocusGained(IUIBox origin)
        {
        }
        
        /// <summary>
        /// Focus lost callback.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void FocusLost(IUIBox origin)
        {
        }

        /// <summary>
        /// Recieves the out of box clicked callback.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void OutOfBoxClicked(IUIBox origin)
        {
        }
        #endregion

        /// <summary>
        /// Close this instance.
        /// </summary>
        public virtual void Close()
        {
            // The queue is cleared first so the BoxClosed that follows ends the chain instead of
            // opening the next text.
            this.nextTexts.Clear();
            if (UIBoxSetting.IsActive(box))
            {
                this.box.Close();
            }
        }
        
        /// <summary>
        /// Determines whether this instance is accept button visible the specified origin.
        /// </summary>
        /// <returns><c>true</c> if this instance is accept button visible the specified origin; otherwise, <c>false</c>.</returns>
        /// <param name="origin">Origin.</param>
        public virtual bool IsOkButtonVisible(IUIBox origin)
        {
            // The OK button is hidden only while auto close is on and accept is blocked.
            return this.autoClose < 0 || !this.autoCloseBlockAccept;
        }

        /// <summary>
        /// Determines whether this instance is accept button active the specified origin.
        /// </summary>
        /// <returns><c>true</c> if this instance is accept button active the specified origin; otherwise, <c>false</c>.</returns>
        /// <param name="origin">Origin.</param>
        public virtual bool IsOkButtonActive(IUIBox origin)
        {
            return true;
        }

        /// <summary>
        /// Accepted the specified origin.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void Accepted(IUIBox origin)
        {
            // Ignores accepts from any box other than the one currently shown.
            if (this.box == origin)
            {
                this.box.Close();
            }
        }

        /// <summary>
        /// Determines whether this instance is cancel button visible the specified origin.
        /// </summary>
        /// <returns><c>true</c> if this instance is cancel button visible the specified origin; otherwise, <c>false</c>.</returns>
        /// <param name="origin">Origin.</param>
        public virtual bool IsCancelButtonVisible(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance is cancel button active the specified origin.
        /// </summary>
        /// <returns><c>true</c> if this instance is cancel button active the specified origin; otherwise, <c>false</c>.</returns>
        /// <param name="origin">Origin.</param>
        public virtual bool IsCancelButtonActive(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// Canceled the specified origin.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void Canceled(IUIBox origin)
        {
        }
        
        /// <summary>
        /// Show the specified texts with notifyCallback.
        /// </summary>
        /// <param name="texts">Texts.</param>
        /// <param name="autoClose"></param>
        public virtual void Show(List<Tuple<BattleGainsTextType, Combatant, UIContent>> texts, float autoClose, bool autoCloseBlockAccept, Notify notifyFinished)
        {
            // A later call replaces the callback and auto close values for every text still
            // queued.
            this.notifyFinished = notifyFinished;
            this.autoClose = autoClose;
            this.autoCloseBlockAccept = autoCloseBlockAccept;

            for (int i = 0; i < texts.Count; ++i)
            {
                this.nextTexts.Enqueue(texts[i]);
            }

            // Texts added while a box is open just wait in the queue; BoxClosed shows them in
            // order.
            if (this.box == null || this.box.State == UIBoxState.Closed)
            {
                this.Show();
            }
        }

        /// <summary>
        /// Dequeues and shows the next text; does nothing when the queue is empty.
        /// </summary>
        public virtual void Show()
        {
            if (this.nextTexts.Count > 0)
            {
                Tuple<BattleGainsTextType, Combatant, UIContent> text = this.nextTexts.Dequeue();

                UIContent title = null;
                UIContent content = null;
                IPortrait portrait = null;
                if (BattleGainsTextType.Combatant == text.Item1)
                {
                    this.box = this.settings.combatantGains.box.box.Create();
                    if (this.box != null)
                    {
                        this.settings.combatantGains.box.GetDialogueContent(text.Item2, out title, out portrait);
                        content = text.Item3;

                        if (this.settings.combatantGains.box.showTooltip)
                        {
                            this.box.Tooltip = text.Item2;
                        }
                    }
                }
                else if (BattleGainsTextType.LevelUp == text.Item1)
                {
                    this.box = this.settings.levelUpNotification.box.Create();
                    if (this.box != null)
                    {
                        this.settings.levelUpNotification.GetDialogueContent(text.Item2, out title, out portrait);
                        content = text.Item3;
                        
                        if (this.settings.levelUpNotification.showTooltip)
                        {
                            this.box.Tooltip = text.Item2;
                        }
                    }
                }
                else
                {
                    // Battle gains use a fixed title and no combatant portrait or tooltip.
                    this.box = this.settings.battleGains.box.Create();
                    title = this.settings.battleGains.GetTitle();
                    content = text.Item3;
                }

                if (this.box != null)
                {
                    this.box.Control = this;
                    this.box.SetContent(title, content);

                    if (portrait != null)
                    {
                        this.box.SetPortrait(new UIPortrait(portrait));
                    }

                    if (this.autoClose >= 0)
                    {
                        this.box.CloseAfter(this.autoClose);
                        // While auto closing, the box ignores input if accept is blocked, so it
                        // closes only by the timer.
                        this.box.IsControlable = !this.autoCloseBlockAccept;
                    }

                    this.box.Open();

                    Maki.UI.FocusBlocked = true;
                }
                else
                {
                    // If no box could be created, the text is skipped and the closed handling
                    // runs, moving on to the next text or finishing.
                    this.BoxClosed(null);
                }
            }
        }
    }
}

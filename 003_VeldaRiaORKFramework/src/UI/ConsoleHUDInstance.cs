using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Console HUD instance class.
    /// </summary>
    public class ConsoleHUDInstance : HUDInstance, IUIBoxControl, IUIBoxTab
    {

        /// <summary>
        /// Type settings reference.
        /// </summary>
        protected ConsoleHUDSetting typeSettings;
        /// <summary>
        /// The console types of this instance.
        /// </summary>
        protected List<ConsoleTypeAsset> consoleTypes;
        /// <summary>
        /// The tabs.
        /// </summary>
        protected List<UIButtonInputContent> tabs;
        /// <summary>
        /// The title content.
        /// </summary>
        protected UIContent titleContent;
        /// <summary>
        /// The box.
        /// </summary>
        protected IUIBox box;
        /// <summary>
        /// The screen layout reference.
        /// </summary>
        protected UIBaseLayout layout;

        /// ------------------------------
        /// Constructor
        /// ------------------------------
        public ConsoleHUDInstance(HUDSetting settings, ConsoleHUDSetting typeSettings)
        {
            this.settings = settings;
            this.typeSettings = typeSettings;

            // Null when no screen is set in the settings; the box is then opened without a layout.
            this.layout = this.typeSettings.layout.GetScreen();

            this.isCalled = true;

            this.consoleTypes = new List<ConsoleTypeAsset>();

            if (this.typeSettings.allConsoleTypes)
            {
                for (int i = 0; i < ORK.ConsoleTypes.Count; i++)
                {
                    this.consoleTypes.Add(ORK.ConsoleTypes.GetAsset(i));
                }
            }
            else
            {
                for (int i = 0; i < this.typeSettings.consoleType.Length; i++)
                {
                    if (this.typeSettings.consoleType[i].StoredAsset != null)
                    {
                        this.consoleTypes.Add(this.typeSettings.consoleType[i].StoredAsset);
                    }
                }
            }

            // A null entry stands for the all-types tab; it is first or last depending on
            // allTabFirst.
            if (this.typeSettings.showTabs && this.typeSettings.addAllTab)
            {
                if (this.typeSettings.allTabFirst)
                {
                    // Inserting at 0 shifts every type by one, so tab index i always matches
                    // consoleTypes[i].
                    this.consoleTypes.Insert(0, null);
                }
                else
                {
                    this.consoleTypes.Add(null);
                }
            }

            if (this.typeSettings.showTabs)
            {
                this.tabs = new List<UIButtonInputContent>();
                for (int i = 0; i < this.consoleTypes.Count; i++)
                {
                    UIButtonInputContent button = null;
                    // The null placeholder gets the all button; every other entry gets a button
                    // from its own settings.
                    if (this.consoleTypes[i] == null)
                    {
                        button = this.typeSettings.allButton.GetContent();
                    }
                    else
                    {
                        button = this.typeSettings.contentLayout.GetContent(this.consoleTypes[i].Settings);
                        if (this.typeSettings.enableTypeTooltip)
                        {
                            button.Tooltip = this.consoleTypes[i].Settings;
                        }
                    }
                    this.tabs.Add(button);
                }
            }

            // Runs after the tabs and types are built, because UpdateContent reads consoleTypes by
            // the selected tab.
            this.CreateHUD();

            this.Register();
        }

        /// <summary>
        /// Gets the input identifier of this instance.
        /// </summary>
        /// <value>The input identifier.</value>
        public virtual int InputID
        {
            get
            {
                return Maki.Control.InputID;
            }
        }

        /// <summary>
        /// Register this instance for calling.
        /// </summary>
        public override void Register()
        {
            if (!this.isRegistered)
            {
                this.isRegistered = true;
                // Each console change rebuilds the whole text, not just the new lines.
                ORK.Game.Console.Changed += this.ConsoleChanged;
            }
        }
        /// <summary>
        /// Unregisters this instance from calling.
        /// </summary>
        public override void Unregister()
        {
            if (this.isRegistered)
            {
                this.isRegistered = false;
                ORK.Game.Console.Changed -= this.ConsoleChanged;
            }
        }

        /// <summary>
        /// Called, when the console changed
        /// </summary>
        public virtual void ConsoleChanged()
        {
            this.UpdateContent(true);
        }

        /// <summary>
        /// Gets the UI object the cursor is over to. Otherwise returns null.
        /// </summary>
        /// <returns>The UIBase.</returns>
        public override IUIBase GetCursorOver()
        {
            if (this.box != null && this.box.IsCursorOver)
            {
                return this.box;
            }
            return null;
        }

        /// <summary>
        /// Creates the HUD.
        /// </summary>
        protected virtual void CreateHUD()
        {
            this.box = this.typeSettings.CreateHUD(this.settings) as IUIBox;
            if (this.box != null)
            {
                // No auto scroll here; the check below schedules one scroll by the setting alone,
                // because the box is not shown yet.
                this.UpdateContent(false);
                if (this.typeSettings.showTabs)
                {
                    // Selects tab 0 without the tab callback, so UpdateContent does not run again.
                    this.box.SelectTab(0, false);
                }
                if (this.typeSettings.autoScrollDown)
                {
                    Maki.StartCoroutine(this.ScrollToBottom());
                }
                if (this.isOpen)
                {
                    this.box.Open();
                }
            }
        }

        /// <summary>
        /// Updates the content.
        /// </summary>
        /// <param name="autoScroll">True, if auto scroll should be used.</param>
        protected virtual void UpdateContent(bool autoScroll)
        {
            if (this.box != null)
            {
                if (autoScroll)
                {
                    // Follows new lines only when always-scroll is set or the reader is already at
                    // the bottom, so scrolling up to read is not interrupted.
                    autoScroll = this.typeSettings.autoScrollDown && (
                        this.typeSettings.alwaysAutoScrollDown || this.box.IsScrolledBottom());
                }
                var content = this.typeSettings.message.GetContent();
                var message = "";
                // The all-types view or the null all tab gets every line; the selected tab indexes
                // consoleTypes and must stay in range.
                if ((this.typeSettings.showTabs && this.consoleTypes[this.box.SelectedTab] == null) ||
                    (!this.typeSettings.showTabs && this.typeSettings.allConsoleTypes))
                {
                    message = ORK.Game.Console.GetLines(
                        this.typeSettings.invert, (this.typeSettings.limitLines ? this.typeSettings.maxLines : -1));
                    content.ReplaceContent(null);
                }
                else if (this.typeSettings.showTabs)
                {
                    message = ORK.Game.Console.GetLines(
                        this.consoleTypes[this.box.SelectedTab], 
                        this.typeSettings.invert, 
                        (this.typeSettings.limitLines ? this.typeSettings.maxLines : -1));
                    content.ReplaceContent(this.consoleTypes[this.box.SelectedTab].Settings);
                }
                else
                {
                    message = ORK.Game.Console.GetLines(
                        this.consoleTypes, 
                        this.typeSettings.invert, 
                        (this.typeSettings.limitLines ? this.typeSettings.maxLines : -1));
                    content.ReplaceContent(null);
                }
                // The joined lines replace the <content> placeholder in the message template.
                content.Replace("<content>", message);
                this.box.SetContent(this.titleContent, content);

                if (autoScroll)
                {
                    Maki.StartCoroutine(this.ScrollToBottom());
                }
            }
        }

        /// <summary>
        /// Scrolls to bottom in the next frame.
        /// </summary>
        /// <returns>The to bottom.</returns>
        protected virtual IEnumerator ScrollToBottom()
        {
            // Waits one frame so the box has laid out the new text before scrolling; the box may
            // also be gone by then.
            yield return null;
            if (this.box != null)
            {
                this.box.ScrollToBottom();
            }
        }

        /// <summary>
        /// Called, if the instance is visible.
        /// </summary>
        protected override bool IsVisible()
        {
            return (this.box != null &&
                Maki.Game.Running &&
                this.typeSettings.gameState.Check() &&
                this.typeSettings.variableCondition.CheckVariables(this.call));
        }

        /// <summary>
        /// Opens this instance.
        /// </summary>
        protected override void Open()
        {
            if (this.box != null)
            {
                // Not focusable, so the console does not take input focus from menus.
                this.box.IsFocusable = false;
                this.box.Control = this;
                this.box.Layout = this.layout;
                if (this.typeSettings.showTabs)
                {
                    this.box.SetTabButtons(this.tabs);
                }
                // The title is fetched on each open, so changes to it show the next time the box
                // opens.
                this.titleContent = (this.typeSettings.useTitle ? this.typeSettings.title.GetContent() : null);
                this.UpdateContent(true);
                this.box.Open();
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        protected override void Close()
        {
            if (this.box != null)
            {
                this.box.Close();
            }
        }

        /// ------------------------------
        /// IUIBoxControl
        /// ------------------------------
        /// <summary>
        /// Called, when the box ticked.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual bool Tick(IUIBox origin)
        {
            return false;
        }
        /// <summary>
        /// Called, when the box ticked while unfocused.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual bool UnfocusedTick(IUIBox origin)
        {
            return false;
        }
        /// <summary>
        /// Called, when the box ticked while not controlable.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual bool NotControlableTick(IUIBox origin)
        {
            return false;
        }

        /// <summary>
        /// Called, when the box was opened
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void BoxOpened(IUIBox origin)
        {
        }
        /// <summary>
        /// Called, when the box was closed.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void BoxClosed(IUIBox origin)
        {
        }

        /// <summary>
        /// Called, when the box gained focused.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void FocusGained(IUIBox origin)
        {
        }
        /// <summary>
        /// Called, when the box lost focus.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void FocusLost(IUIBox origin)
        {
        }
        /// <summary>
        /// Called, when the out of box click was clicked.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void OutOfBoxClicked(IUIBox origin)
        {
        }
        /// <summary>
        /// Gets a value indicating whether to display the Ok button.
        /// </summary>
        /// <value><c>true</c>display; otherwise, <c>false</c>.</value>
        public virtual bool IsOkButtonVisible(IUIBox origin)
        {
            return false;
        }
        /// <summary>
        /// Gets a value indicating whether the Ok button is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public virtual bool IsOkButtonActive(IUIBox origin)
        {
            return false;
        }
        /// <summary>
        /// Called, when the ok button was pressed.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void Accepted(IUIBox origin)
        {
        }
        /// <summary>
        /// Gets a value indicating whether to display the Cancel button.
        /// </summary>
        /// <value><c>true</c>display; otherwise, <c>false</c>.</value>
        public virtual bool IsCancelButtonVisible(IUIBox origin)
        {
            return false;
        }
        /// <summary>
        /// Gets a value indicating whether the Cancel button is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public virtual bool IsCancelButtonActive(IUIBox origin)
        {
            return false;
        }
        /// <summary>
        /// Called, when the cancel button was pressed.
        /// </summary>
        /// <param name="origin">Origin.</param>
        public virtual void Canceled(IUIBox origin)
        {
        }

        /// <summary>
        /// Called, when a tab was pressed.
        /// </summary>
        /// <param name="index">The tab index.</param>
        public virtual void TabAccepted(IUIBox origin, int index)
        {
            // Switching tabs rebuilds the text for the newly selected type.
            this.UpdateContent(true);
        }

        /// <summary>
        /// Gets the HUD.
        /// </summary>
        /// <returns>The HUD.</returns>
        public override IUIBase GetHUD()
        {
            return this.box;
        }
    }
}

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Base option implementation.
    /// Options can be used for settings, input options, input rebinding, etc.
    /// </summary>
    public abstract class BaseOptionType : BaseTypeData, ISaveData
    {
        /// <summary>
        /// Custom input content settings.
        /// </summary>
        [EditorFoldout("Input Content", "The content of the input, e.g. the name of the option.", "")]
        public UICustomInputSettings customInput = new UICustomInputSettings();

        /// <summary>
        /// Content of the option.
        /// </summary>
        [EditorFoldout("Main Content", "The content of this input.")]
        [EditorEndFoldout]
        [EditorLanguageExport("InputOption")]
        public Content content = new Content("value", "<value>");

        /// <summary>
        /// Indicates if a description will be added.
        /// </summary>
        [EditorHelp("Add Description", "Add a description to the input.", "")]
        [EditorFoldout("Description", "Optionally add a description to the input.", "")]
        public bool addDescription = false;
        /// <summary>
        /// Description of the input.
        /// </summary>
        [EditorHelp("Description Content", "The description content of this input.", "")]
        [EditorEndFoldout(2)]
        [EditorCondition("addDescription", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("Description")]
        public LanguageData<TextImageContent> description;

        /// <summary>
        /// Gets the content of the input.
        /// </summary>
        /// <returns>Content of the input.</returns>
        /// <param name="menu">The options menu the input belongs to.</param>
        public abstract UIInputContent GetContent(OptionsMenu menu);

        /// <summary>
        /// Indicates if the value of the content can reset.
        /// </summary>
        /// <value><c>true</c> if can reset; otherwise, <c>false</c>.</value>
        public virtual bool CanReset
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Creates the content of the input.
        /// </summary>
        /// <returns>Content of the input.</returns>
        /// <typeparam name="V">The content type.</typeparam>
        protected virtual V CreateContent<V>() where V : UIInputContent, new()
        {
            // Built from the shared content settings first, so the description and custom input
            // settings below are applied on top of it and can override what it set.
            V content = this.content.GetContent<V>();

            // The description is only assigned when enabled; otherwise the content keeps whatever
            // the shared content gave it.
            if (this.addDescription == true)
            {
                content.Description = this.description.Current;
            }

            this.customInput.Use(content);

            return content;
        }

        /// <summary>
        /// Updates the content of the input.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        /// <param name="input">Content of the input.</param>
        public virtual void UpdateContent(OptionsMenu menu, UIInputContent input)
        {
            // Refreshes an existing input in place instead of building a new one, so the menu can
            // update entries without recreating them.
            this.content.UpdateContent(input);

            if (this.addDescription == true)
            {
                input.Description = this.description.Current;
            }
        }

        /// <summary>
        /// Indicates if the content is a button.
        /// </summary>
        /// <value><c>true</c> if is button; otherwise, <c>false</c>.</value>
        public virtual bool IsButton
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Use the button content to run an action.
        /// </summary>
        /// <param name="menu">Options menu instance.</param>
        /// <param name="input">Input content instance.</param>
        public virtual void UseButton(OptionsMenu menu, UIInputContent input)
        {

        }

        /// <summary>
        /// Sets the initial value of the option.
        /// Used to track the initial value when showing the menu.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public virtual void InitialValue(OptionsMenu menu)
        {

        }

        /// <summary>
        /// Updates the current value of the option.
        /// Used to track the current value of the input.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        /// <param name="input">The input instance.</param>
        /// <param name="setValue">Indicates if the value should be set.</param>
        public virtual void UpdateCurrentValue(OptionsMenu menu, UIInputContent input, bool setValue)
        {

        }

        /// <summary>
        /// Sets the initial value to the current value.
        /// Used when the options menu confirms the changed values.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public virtual void AcceptChange(OptionsMenu menu)
        {

        }

        /// <summary>
        /// Resets the current value to the intitial value.
        /// Used when the options menu resets the values.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public virtual void ResetValue(OptionsMenu menu)
        {

        }

        /// <summary>
        /// Gets the data save key.
        /// </summary>
        /// <value>The save key.</value>
        public virtual string SaveKey
        {
            get
            {
                // An empty key is the default for options that store nothing; SaveGame returns
                // null for them as well.
                return "";
            }
        }

        /// <summary>
        /// Saves the game data.
        /// </summary>
        /// <returns>The game data.</returns>
        public virtual DataObject SaveGame()
        {
            // Null means there is nothing to store for this option.
            return null;
        }

        /// <summary>
        /// Loads the game data.
        /// </summary>
        /// <param name="data">The game data.</param>
        public virtual void LoadGame(DataObject data)
        {

        }
    }

    /// <summary>
    /// Base option type for using a value.
    /// Used for settings, input options, input rebinding, etc.
    /// </summary>
    public abstract class BaseValueOptionType<T> : BaseOptionType
    {
        /// <summary>
        /// The initial value.
        /// </summary>
        protected T initialValue;
        /// <summary>
        /// The current value.
        /// </summary>
        protected T currentValue;

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        protected abstract T GetValue();

        /// <summary>
        /// Sets the value.
        /// </summary>
        protected abstract void SetValue();

        /// <summary>
        /// Gets the value from UIInputContent.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="input">Input.</param>
        protected abstract T GetInputValue(UIInputContent input);

        /// <summary>
        /// Sets the initial value of the option.
        /// Used to track the initial value when showing the menu.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override void InitialValue(OptionsMenu menu)
        {
            // Both values start equal, so an untouched option has nothing to accept or reset.
            this.initialValue = this.GetValue();
            this.currentValue = this.initialValue;
        }

        /// <summary>
        /// Updates the current value of the option.
        /// Used to track the current value of the input.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        /// <param name="input">The input instance.</param>
        /// <param name="setValue">Indicates if the value should be set.</param>
        public override void UpdateCurrentValue(OptionsMenu menu, UIInputContent input, bool setValue)
        {
            // The current value always follows the input, but it only reaches the setting when
            // setValue is true; otherwise it waits for AcceptChange.
            this.currentValue = this.GetInputValue(input);

            if (setValue == true)
            {
                this.SetValue();
            }
        }

        /// <summary>
        /// Resets the current value to the intitial value.
        /// Used when the options menu resets the values.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override void ResetValue(OptionsMenu menu)
        {
            // Resetting goes through AcceptChange so the initial value is applied to the setting
            // again and stays the baseline.
            this.currentValue = this.initialValue;
            this.AcceptChange(menu);
        }

        /// <summary>
        /// Sets the initial value to the current value.
        /// Used when the options menu confirms the changed values.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override void AcceptChange(OptionsMenu menu)
        {
            // The accepted value becomes the new baseline, so a later reset returns to it instead
            // of the value from when the menu opened.
            this.initialValue = this.currentValue;
            this.SetValue();
        }

        /// <summary>
        /// Saves the game data.
        /// </summary>
        /// <returns>The game data.</returns>
        public override DataObject SaveGame()
        {
            DataObject data = new DataObject();
            // Saves the value read from the setting, not currentValue, so a change not yet applied
            // is not stored.
            data.Set("value", this.GetValue());
            return data;
        }

        /// <summary>
        /// Loads the game data.
        /// </summary>
        /// <param name="data">The game data.</param>
        public override void LoadGame(DataObject data)
        {
            if (data != null)
            {
                // Seeding with the live value keeps it as the fallback when the data has no
                // "value" entry.
                this.currentValue = this.GetValue();
                data.Get("value", ref this.currentValue);
                // A loaded value counts as accepted, so a reset does not undo it.
                this.initialValue = this.currentValue;

                // Applies the loaded value to the setting right away.
                this.SetValue();
            }
        }
    }
}

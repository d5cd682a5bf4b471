using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Input rebind option type.
    /// </summary>
    [EditorSettingInfo("Input Rebind", "Starts rebinding of an input key.", listName = "Button/Input Rebind")]
    public class InputRebindOptionType : BaseOptionType
    {
        /// <summary>
        /// The intial binding.
        /// </summary>
        protected BaseInputIDKeySetting initialBinding;
        /// <summary>
        /// The current binding.
        /// </summary>
        protected BaseInputIDKeySetting currentBinding;

        /// <summary>
        /// The input key to rebind to another input.
        /// </summary>
        [EditorHelp("Input Key", "Select the input key to rebind to a different input.", "")]
        [EditorLabel("Input Text Codes:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<input> = input information (e.g. 'Space' for space key)")]
        public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

        /// <summary>
        /// Highlight input during rebinding.
        /// </summary>
        [EditorSeparator]
        [EditorHelp("Highlight Input Rebind", "Highlight the input with a defined color during input rebinding.")]
        public bool highlightInput = false;
        /// <summary>
        /// The color for highlighting the input.
        /// </summary>
        [EditorIndent]
        [EditorCondition("highlightInput", true)]
        [EditorHelp("Color", "Select the color used to highlight input during rebinding.")]
        [EditorEndCondition]
        public Color highlightColor = Color.white;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.InputRebindOptionType"/> class.
        /// </summary>
        public InputRebindOptionType()
        {

        }

        /// <summary>
        /// Returns a string that represents the current <see cref="VeldaRia.ORKFramework.UI.InputRebindOptionType"/>.
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            return "Input Rebind (" + this.inputKey.ToString() + ")";
        }

        /// <summary>
        /// Indicates if the content is a button.
        /// </summary>
        /// <value><c>true</c> if is button; otherwise, <c>false</c>.</value>
        public override bool IsButton
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the content of the input.
        /// </summary>
        /// <returns>Content of the input.</returns>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override UIInputContent GetContent(OptionsMenu menu)
        {
            // Content is rebuilt from the input key's settings on every call, so the shown binding
            // follows currentBinding.
            UIButtonInputContent content = CreateContent<UIButtonInputContent>();           

            if (this.inputKey.StoredAsset != null)
            {
                content.ReplaceContent(this.inputKey.StoredAsset.Settings);
                // currentBinding is set by InitialValue; it must run before this for a selected
                // key.
                content.Replace("<input>", this.currentBinding.GetInputInfo());
            }
            else
            {
                // With no key selected, the content is cleared and "<input>" is removed so no text
                // code is left in the label.
                content.ReplaceContent(null);
                content.Replace("<input>", "");
            }

            return content;
        }

        /// <summary>
        /// Updates the content of the input.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        /// <param name="input">Content of the input.</param>
        public override void UpdateContent(OptionsMenu menu, UIInputContent input)
        {
            // Base content comes first, since it can overwrite the text the replacements below
            // change.
            base.UpdateContent(menu, input);

            if (this.inputKey.StoredAsset != null)
            {
                input.ReplaceContent(this.inputKey.StoredAsset.Settings);
                input.Replace("<input>", this.currentBinding.GetInputInfo());
            }
            else
            {
                input.ReplaceContent(null);
                input.Replace("<input>", "");
            }
        }

        /// <summary>
        /// Use the button content to run an action.
        /// </summary>
        /// <param name="menu">Options menu instance.</param>
        /// <param name="input">Input content instance.</param>
        public override void UseButton(OptionsMenu menu, UIInputContent input)
        {
            // Without a selected key the button does nothing and rebinding never starts.
            if (this.inputKey.StoredAsset != null)
            {
                if (this.highlightInput == true)
                {
                    input.HighlightColor = this.highlightColor;
                }

                // The callback runs after the player picks a key, not during this call.
                ORK.Options.inputRebinding.Start(menu.InputID, this.inputKey.StoredAsset.Settings, this.currentBinding, (binding) => {

                    if (this.highlightInput == true)
                    {
                        // Returns the highlight to the custom input setting, or white, after the
                        // rebind.
                        input.HighlightColor = customInput.highlightInput ? customInput.highlightColor : Color.white;
                    }

                    // A null binding means the rebind did not finish; currentBinding stays as it
                    // was.
                    if (binding != null)
                    {
                        this.currentBinding = binding;

                        // Live update categories apply the binding at once; others only record it
                        // against initialBinding and refresh until changes are accepted.
                        if (menu.CurrentCategory.isLiveUpdate == true)
                        {
                            this.SetBinding(menu);
                        }
                        else
                        {
                            ORK.Options.InputRebind(menu.InputID, this.inputKey.StoredAsset.Settings, this.currentBinding, this.initialBinding);
                            
                            menu.Refresh();
                        }                        
                    }
                });
            }
        }

        /// <summary>
        /// Sets the key binding.
        /// </summary>
        /// <param name="menu">Options menu.</param>
        protected virtual void SetBinding(OptionsMenu menu)
        {
            // Refreshes only when the rebind succeeds, so a refused binding leaves the menu as it
            // is.
            if (this.inputKey.StoredAsset != null && 
                ORK.Options.inputRebinding.Rebind(menu.InputID, this.inputKey.StoredAsset.Settings, this.currentBinding) == true)
            {
                if (menu.CurrentCategory.isLiveUpdate == true)
                {
                    // In live update, other entries are read again because a rebind can move their
                    // keys.
                    ORK.Options.InitCurrentBindings(menu);
                }

                menu.Refresh();
            }
        }

        /// <summary>
        /// Sets the initial value of the option.
        /// Used to track the initial value when showing the menu.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override void InitialValue(OptionsMenu menu)
        {
            // With no key selected, both bindings stay unset.
            if (this.inputKey.StoredAsset != null)
            {
                this.initialBinding = this.inputKey.StoredAsset.Settings.GetBinding(menu.InputID);
                this.currentBinding = this.initialBinding;
            }
        }

        /// <summary>
        /// Sets the initial value to the current value.
        /// Used when the options menu confirms the changed values.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override void AcceptChange(OptionsMenu menu)
        {
            // Makes the binding the new baseline before applying it, so a later reset returns to
            // it.
            this.initialBinding = this.currentBinding;

            this.SetBinding(menu);
        }

        /// <summary>
        /// Resets the current value to the intitial value.
        /// Used when the options menu resets the values.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override void ResetValue(OptionsMenu menu)
        {
            // Applies the initial binding again so the stored keys match what the menu shows.
            this.currentBinding = this.initialBinding;

            this.SetBinding(menu);
        }

        /// <summary>
        /// Initializes the current binding.
        /// </summary>
        public virtual void InitCurrentBinding(OptionsMenu menu)
        {
            if (this.inputKey.StoredAsset != null)
            {
                this.currentBinding = this.inputKey.StoredAsset.Settings.GetBinding(menu.InputID);
            }
        }

        /// <summary>
        /// Checks if another input key was rebound to this option's current binding.
        /// In that case, this option takes over the other key's binding.
        /// </summary>
        public virtual void CheckRebindOther(int inputID, InputKey otherKey, BaseInputIDKeySetting newBinding, BaseInputIDKeySetting otherBinding)
        {
            // Only other keys whose current binding matches the new binding take over the
            // displaced binding, so two entries never show the same input.
            if (this.inputKey.StoredAsset != null && 
                this.inputKey.Is(otherKey) == false && 
                currentBinding.IsInput(-1, newBinding) == true)
            {
                this.currentBinding = otherBinding;
            }
        }

        /// <summary>
        /// Gets the data save key.
        /// </summary>
        /// <value>The save key.</value>
        public override string SaveKey
        {
            get
            {
                // The key includes the asset GUID so each rebindable key is saved separately; with
                // no asset selected the key is empty.
                return this.inputKey.StoredAsset != null ? "InputBinding:" + this.inputKey.StoredAsset.Settings.GUID : "";
            }
        }

        /// <summary>
        /// Saves the game data.
        /// </summary>
        /// <returns>The game data.</returns>
        public override DataObject SaveGame()
        {
            if (this.inputKey.StoredAsset != null)
            {
                // The binding data comes from the key settings, not from this option's fields.
                return this.inputKey.StoredAsset.Settings.SaveRebind();
            }

            return null;
        }

        /// <summary>
        /// Loads the game data.
        /// </summary>
        /// <param name="data">The game data.</param>
        public override void LoadGame(DataObject data)
        {
            // Ignored when there is no data or no selected key to load into.
            if (data != null && this.inputKey.StoredAsset != null)
            {
                this.inputKey.StoredAsset.Settings.LoadRebind(data);
            }
        }
    }
}

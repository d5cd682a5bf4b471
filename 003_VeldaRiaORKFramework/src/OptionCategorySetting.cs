/*
 * Keeps one options category's editor settings: optional title, message and header texts for its
 * UI box, plus an array of options whose settings objects hold the actual values. An options menu
 * drives the category by calling SetInitialValues, then either AcceptChanges or ResetValues. Each
 * of these calls is passed on to every option in array order. SetBoxContent fills a box with this
 * category's texts after placeholder replacement. SaveOptions and LoadOptions move option values
 * into and out of a DataObject, keyed by each option's SaveKey, and skip options whose key is
 * empty.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Options category settings.
    /// </summary>
    [TextCode(typeof(OptionCategoryAsset), "Option Category", "<optioncategory.",
        new string[] {
            "<optioncategory.name=",
            "<optioncategory.shortname=",
            "<optioncategory.description=",
            "<optioncategory.icon=",
            "<optioncategory.custom guid=\""
        },
        new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content" }
        )]
    [EditorLanguageExport("OptionCategory")]
    public class OptionCategorySetting : BaseLanguageData
    {
        #region Title

        /// <summary>
        /// Title box content.
        /// </summary>
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorLabel("Options Content:\n"
            + "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
            + "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'"
            )]
        [EditorCondition("useTitle", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("Title")]
        public Content title = null;

        #endregion

        #region Settings

        #region Category Settings

        /// <summary>
        /// Save the options in the options data file instead of the save game.
        /// </summary>
        [EditorHelp("Save In File", "The options of this category will be saved in the options data file defined in the general settings.\n" +
            "If disabled, the options will be saved as part of the save game.")]
        [EditorFoldout("Category Settings", "Define the settings for this options category.")]
        public bool saveInFile = true;
        /// <summary>
        /// Update the real value when changing the input's value.
        /// </summary>
        [EditorHelp("Live Update", "Update the real value of options when changing the input's value.\n" +
            "Closing/canceling the options menu without accepting will reset to the original value.\n" +
            "If disabled, the value will only be updated when accepting the changes.", "")]
        [EditorSeparator]
        public bool isLiveUpdate = true;
        /// <summary>
        /// Keep live updated value.
        /// </summary>
        [EditorHelp("Keep Value", "The value will not be reset when leaving without accepting the changes.\n" +
            "I.e. the live value will be used in any case.")]
        [EditorIndent]
        [EditorCondition("isLiveUpdate", true)]
        [EditorEndCondition]
        public bool keepLiveUpdateValue = false;

        #endregion

        #region Text Settings

        /// <summary>
        /// Use title.
        /// </summary>
        [EditorHelp("Show Title", "Display a title in the UI box.", "")]
        [EditorFoldout("UI Text Settings", "Define the title and message that'll by used when displaying this category in an options menu.")]
        public bool useTitle = false;
        /// <summary>
        /// Box message content.
        /// </summary>
        [EditorHelp("Message Content", "The content displayed in the box.")]
        [EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
        [EditorEndFoldout]
        [EditorLabel("Options Content:\n"
            + "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
            + "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'"
            )]
        [EditorLanguageExport("Message")]
        public Content message = new Content();

        /// <summary>
        /// Header icons and texts.
        /// </summary>
        [EditorFoldout("Header Texts", "The header texts displayed above the inputs.", "", initialState = false)]
        [EditorEndFoldout(3)]
        public Headers headers = new Headers();

        #endregion

        /// <summary>
        /// The options.
        /// </summary>
        [EditorFoldout("Options", "Define the options that are available in this category.")]
        [EditorEndFoldout]
        [EditorArray("Add Option", "Adds an option.", "", "Remove", "Removes this option.", "",
            isCopy = true, isMove = true, noRemoveCount = 1, foldout = true,
            foldoutText = new string[] { "Option", "Define option's type and content.", "" })]
        public Option[] inputOption = new Option[] { new Option() };

        #endregion

        /// <summary>
        /// Sets the title, message and header content of a box.
        /// </summary>
        /// <param name="box">The UI box.</param>
        public virtual void SetBoxContent(IUIBox box)
        {
            // The title is only fetched when useTitle is enabled. Otherwise null is handed to the
            // box, which leaves the title out.
            var title = this.useTitle ? this.title.GetContent() : null;
            if (title != null)
            {
                // Replacement is given this category so that placeholders such as <name> or
                // <typename>, as listed in the editor label, resolve against it.
                title.ReplaceContent(this);
            }
            var message = this.message.GetContent();
            // Unlike the title, the message goes through replacement on every call, whatever
            // useTitle is set to.
            message.ReplaceContent(this);
            box.SetContent(title, message);
            // Headers are set in a separate call after the title and message, and are passed on
            // without placeholder replacement.
            box.SetHeaderContent(this.headers.GetContent());
        }

        /// <summary>
        /// Sets the inital values.
        /// </summary>
        /// <param name="menu">Options menu.</param>
        public virtual void SetInitialValues(OptionsMenu menu)
        {
            // Lets every option record its starting value from the menu. This is the value a later
            // ResetValues returns to.
            for (int i = 0; i < this.inputOption.Length; i++)
            {
                this.inputOption[i].settings.InitialValue(menu);
            }
        }

        /// <summary>
        /// Changes are accepted.
        /// </summary>
        /// <param name="menu">Options menu.</param>
        public virtual void AcceptChanges(OptionsMenu menu)
        {
            // Commits each option's pending value through the menu, in array order.
            for (int i = 0; i < this.inputOption.Length; i++)
            {
                this.inputOption[i].settings.AcceptChange(menu);
            }
        }

        /// <summary>
        /// Resets the value.
        /// </summary>
        /// <param name="menu">Options menu.</param>
        public virtual void ResetValues(OptionsMenu menu)
        {
            // When keepLiveUpdateValue is true, no option is reset, so values changed live stay in
            // place after leaving without accepting. This check looks only at keepLiveUpdateValue
            // and not at isLiveUpdate, even though the editor shows the flag only while live
            // update is on.
            if (this.keepLiveUpdateValue == false)
            {
                for (int i = 0; i < this.inputOption.Length; i++)
                {
                    this.inputOption[i].settings.ResetValue(menu);
                }
            }
        }

        #region Save

        /// <summary>
        /// Saves the options.
        /// </summary>
        /// <param name="data">Data.</param>
        public virtual void SaveOptions(DataObject data)
        {
            for (int i = 0; i < this.inputOption.Length; i++)
            {
                // An empty SaveKey marks an option that is not persisted. Such an option is
                // skipped entirely.
                if (this.inputOption[i].settings.SaveKey != "")
                {
                    // The option builds its own data object. A null result means it has nothing to
                    // store, and no entry is written.
                    DataObject option = this.inputOption[i].settings.SaveGame();
                    if (option != null)
                    {
                        // Keys must be unique within the target data. For example, if options 0
                        // and 2 both use the key "volume", option 0's data is stored and option 2
                        // only logs a warning. The same happens if the data already held that key
                        // before this call.
                        if (data.Contains<DataObject>(this.inputOption[i].settings.SaveKey))
                        {
                            Debug.LogWarning($"Warning! Option data already contains data for: {this.inputOption[i].settings.SaveKey}\nDuplicate option data will not be saved.");
                        }
                        else
                        {
                            data.Set<DataObject>(this.inputOption[i].settings.SaveKey, option);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the options.
        /// </summary>
        /// <param name="data">Data.</param>
        public virtual void LoadOptions(DataObject data)
        {
            // A null data object loads nothing, so every option keeps its current value.
            if (data != null)
            {
                for (int i = 0; i < this.inputOption.Length; i++)
                {
                    // Options without a SaveKey were never saved, so there is nothing to look up
                    // for them.
                    if (this.inputOption[i].settings.SaveKey != "")
                    {
                        // The stored entry is looked up by the same key SaveOptions used. Options
                        // sharing a key therefore all load the single entry that was saved first.
                        DataObject option = data.GetFile(this.inputOption[i].settings.SaveKey);
                        if (option != null)
                        {
                            // A missing entry gives null and leaves the option untouched. Only
                            // options that have stored data are updated.
                            this.inputOption[i].settings.LoadGame(option);
                        }
                    }
                }
            }
        }

        #endregion
    }
}

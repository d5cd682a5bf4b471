/*
 * Holds the default content for the common menu buttons: back, use, give, equip, unequip, remove,
 * drop and level up. Each button is a public ContentInputCustom field created with its English
 * label. Each one is shown in its own collapsed editor foldout and tagged with its own language
 * export key, so translations can address every button separately. The class has no logic of its
 * own; callers read the fields directly.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Default Button settings.
    /// </summary>
    public class DefaultButtonSettings : BaseData
    {
        /// <summary>
        /// The default back button.
        /// </summary>
        [EditorFoldout("Back Button", "The default back button.", initialState = false)]
        [EditorEndFoldout]
        [EditorLanguageExport("BackButton")]
        public ContentInputCustom backButton = new ContentInputCustom("Back");


        /// <summary>
        /// The default use button.
        /// </summary>
        [EditorFoldout("Use Button", "The default use button.", initialState = false)]
        [EditorEndFoldout]
        [EditorLanguageExport("UseButton")]
        public ContentInputCustom useButton = new ContentInputCustom("Use");


        /// <summary>
        /// The default give button.
        /// </summary>
        [EditorFoldout("Give Button", "The default give button.", initialState = false)]
        [EditorEndFoldout]
        [EditorLanguageExport("GiveButton")]
        public ContentInputCustom giveButton = new ContentInputCustom("Give");


        /// <summary>
        /// The default equip button.
        /// </summary>
        [EditorFoldout("Equip Button", "The default equip button.", initialState = false)]
        [EditorEndFoldout]
        [EditorLanguageExport("EquipButton")]
        public ContentInputCustom equipButton = new ContentInputCustom("Equip");


        /// <summary>
        /// The default unequip button.
        /// </summary>
        [EditorFoldout("Unequip Button", "The default unequip button.", initialState = false)]
        [EditorEndFoldout]
        [EditorLanguageExport("UnequipButton")]
        public ContentInputCustom unequipButton = new ContentInputCustom("Unequip");


        /// <summary>
        /// The default remove button.
        /// </summary>
        [EditorFoldout("Remove Button", "The default remove button.", initialState = false)]
        [EditorEndFoldout]
        [EditorLanguageExport("RemoveButton")]
        public ContentInputCustom removeButton = new ContentInputCustom("Remove");


        /// <summary>
        /// The default drop button.
        /// </summary>
        [EditorFoldout("Drop Button", "The default drop button.", initialState = false)]
        [EditorEndFoldout]
        [EditorLanguageExport("DropButton")]
        public ContentInputCustom dropButton = new ContentInputCustom("Drop");


        /// <summary>
        /// Default content for the level up button, starting with the label "Level Up"; like the
        /// other buttons it sits in its own collapsed foldout and is exported for translation under
        /// the key LevelUpButton.
        /// </summary>
        [EditorFoldout("Level Up Button", "The default level up button.", initialState = false)]
        [EditorEndFoldout]
        [EditorLanguageExport("LevelUpButton")]
        public ContentInputCustom levelUpButton = new ContentInputCustom("Level Up");
    }
}

/*
 * Produces the title and message UI content for a choice message box whose message can carry UI
 * key HUD content. GetContent builds the optional title from a fixed Content and the message from
 * messageHUD. It then fills both with the content tags of the displayed content and, if enabled,
 * with its icons. SetData loads the settings and, when the data holds a "message" object, hands
 * that object to messageHUD for upgrading.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System;

namespace VeldaRia.ORKFramework.UI
{
    public class ChoiceMessageWithUIKeyHUD : BaseData
    {
        [EditorHelp("Title Content", "The title content of the box.", "")]
        [EditorFoldout("Title Content", "The title content of the box.", "")]
        [EditorEndFoldout]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("Title")]
        public Content title;
        [EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
        public bool useTitle = false;
        /// <summary>
        /// Only read when useTitle is true, since no title is built otherwise.
        /// </summary>
        [EditorHelp("Use Content Icon", "Use the icon of the displayed content as the title's icon instead of a defined icon.")]
        [EditorIndent]
        [EditorCondition("useTitle", true)]
        public bool titleUseContentIcon = false;
        /// <summary>
        /// Controls the message only; the title has its own flag above.
        /// </summary>
        [EditorHelp("Use Content Icon", "Use the icon of the displayed content as the message's icon instead of a defined icon.")]
        [EditorFoldout("Message Content", "The content displayed in the box.", "")]
        public bool useContentIcon = false;
        [EditorHelp("Message Content", "The content displayed in the box.", "")]
        [EditorEndFoldout]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        public ContentWithUIKeyHUD messageHUD = new ContentWithUIKeyHUD();

        public ChoiceMessageWithUIKeyHUD()
        {
            
        }

        /// <summary>
        /// The regular fields are loaded by base.SetData first; only when the data contains a
        /// "message" data object is that object passed to messageHUD.UpgradeFromContent.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("message"))
            {
                this.messageHUD.UpgradeFromContent(data.GetFile("message"));
            }
        }

        /// <summary>
        /// title is null whenever useTitle is false, so callers must handle a missing title, while
        /// message is produced on every call. hudUser and uiKeyContent are passed straight on to
        /// messageHUD.
        /// </summary>
        public virtual void GetContent(IContent content, object hudUser, object uiKeyContent,
            out UIContent title, out UIContent message)
        {
            if (this.useTitle)
            {
                title = this.title.GetContent();
                // The displayed content fills the name, icon and other content tags in the title
                // text before any icon override is applied.
                title.ReplaceContent(content);
                if (this.titleUseContentIcon)
                {
                    title.UseContentIcons(content);
                }
            }
            else
            {
                title = null;
            }

            message = this.messageHUD.GetContent(hudUser, uiKeyContent);
            // The message gets the same content tag replacement as the title, independent of
            // whether a title is shown.
            message.ReplaceContent(content);
            if (this.useContentIcon)
            {
                message.UseContentIcons(content);
            }
        }
    }
}

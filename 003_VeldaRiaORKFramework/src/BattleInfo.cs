/*
 * Holds one localized battle info text and shows it for a combatant. Show fills the user and
 * content placeholders into the current text. It then either attaches a box to the combatant's own
 * game object or queues a screen notification. Nothing is shown when the text is disabled, when
 * the battle's info text display is off, or when there is no user.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System;
using UnityEngine;
using Object = UnityEngine.Object;


namespace VeldaRia.ORKFramework {
    public class BattleInfo : BaseData {
        #region Fields
        [EditorHelp("Enable", "This info text will be displayed.",
                    "")]
        public Boolean enable = true;

        [EditorHelp("Text", "The text of this info.",
                    "")]
        [EditorCondition("enable", true)]
        [EditorEndCondition]
        public LanguageData<TextContent> text = new LanguageData<TextContent>();
        #endregion

        
        
        #region Constructor/Destructor
        public BattleInfo() {
        }
        
        /// <summary>
        /// Builds the text from a single string, and enable keeps its default of true.
        /// </summary>
        public BattleInfo(String text) {
            this.text = new LanguageData<TextContent>(text);
        }
        #endregion
        
        
        #region Functions
        /// <summary>
        /// Returns early on any of the three gates, so placeholders are never filled for a text
        /// that would not be shown.
        /// </summary>
        public void Show(Combatant user, IContent content) {
            if(this.enable == false || ORK.Battle.DisplayInfoTexts() == false || user == null) {
                return;
            }

            // Placeholder replacements below act on this UIText, and the same object is then
            // handed to the box.
            UIText display = this.text.Current;

            // insert user shortcuts
            display.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", 
                                         "<usericon>", "<usercustomcontent=", "<usertypename>", 
                                         "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", 
                                         "<usertypecustomcontent=");

            // insert content shortucts
            display.ReplaceContent(content);
            // insert currency quantity
            if(content is CurrencyShortcut) {
                display.Replace("<quantity>", ((CurrencyShortcut)content).QuantityFormatted);
            } else {
                // Content that is not a currency shortcut still has the quantity tag replaced with
                // an empty string, so the raw tag never appears.
                display.Replace("<quantity>", "");
            }

            // A per-combatant box needs a game object to anchor to; without one, or with the
            // setting off, the text goes to the shared notification queue.
            if(ORK.BattleTexts.infoAtCom == true && user != null && user.GameObject != null) {
                // use combatant instance infos
                if(user.UI.BattleInfo != null && user.UI.BattleInfo.IsClosingOrClosed == false &&
                   ORK.BattleTexts.infoComUpdate == true) {
                    // update time
                    user.UI.BattleInfo.CloseAfter(ORK.BattleTexts.infoTime);
                    // set text
                    user.UI.BattleInfo.SetContent(null, display);
                } else {
                    // Reached when the combatant has no open info box or updating is disabled. A
                    // new box is placed on the named child of the user's game object with
                    // infoPosOff. It is added through the combatant's UI using the queue type and
                    // maximum display count from the queue settings.
                    user.UI.AddBattleInfo(Maki.UI.CreateInfoBox(null, display, ORK.BattleTexts.infoBox, 
                                                               ORK.BattleTexts.infoTime, 
                                            TransformHelper.GetChildObject(ORK.BattleTexts.infoChildName, user.GameObject), 
                                                               ORK.BattleTexts.infoPosOff, false),
                        ORK.BattleTexts.queueInfos.QueueType, ORK.BattleTexts.queueInfos.MaxDisplayCount);
                }
            } else {
                // Screen box with no anchor object and a zero offset; its layout comes from the
                // battle text settings, and the queue decides when it shows under the BattleInfo
                // key.
                IUIBox info = Maki.UI.CreateInfoBox(null, display, ORK.BattleTexts.infoBox, 
                                                   ORK.BattleTexts.infoTime, null, 
                                                   Vector3.zero, false);
                info.Layout = ORK.BattleTexts.GetLayout();
                ORK.BattleTexts.queueInfos.AddNotification(NotificationKeys.BattleInfo, info);
            }
        }
        #endregion
    }
}

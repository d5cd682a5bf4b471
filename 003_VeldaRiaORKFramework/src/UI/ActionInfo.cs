/*
 * Builds a battle info text for a combatant's action and displays it. The current-language text
 * has its user, content and quantity placeholders filled, plus target placeholders in the two
 * target overloads. The result is shown either as an info box attached to the user's game object
 * or as a queued notification. All three Show overloads share the same guard, replacement order
 * and display branch, and differ only in how targets are filled in. An exception anywhere in that
 * path is logged as a warning and does not reach the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Action info.
    /// </summary>
    public class ActionInfo : BaseData
    {
        /// <summary>
        /// When false, every Show overload returns without creating or updating any box.
        /// </summary>
        [EditorHelp("Enable", "This info text will be displayed.", "")]
        public bool enable = true;

        [EditorHelp("Text", "The text of this info.", "")]
        [EditorCondition("enable", true)]
        [EditorEndCondition]
        public LanguageData<TextContent> text = new LanguageData<TextContent>();

        public ActionInfo()
        {
        }

        /// <summary>
        /// Wraps the given string as the language data for this info. The enable flag keeps its
        /// default of true.
        /// </summary>
        public ActionInfo(string text)
        {
            this.text = new LanguageData<TextContent>(text);
        }

        /// <summary>
        /// Shows the action info notification for a user with it's contenc
        /// </summary>
        /// <param name="settings">action object</param>
        /// <param name="user">user</param>
        /// <param name="content">Content.</param>
        public void Show(ActionInfoNotifications settings, Combatant user, IContent content)
        {
            // Placeholder replacement and box creation depend on the configured settings. Any
            // exception they raise is caught below and logged, so the action that asked for the
            // info continues.
            try
            {
                // All four conditions must hold to show anything. A null user ends the call early,
                // since every text uses the user placeholders.
                if (this.enable && !Maki.UI.NotificationsBlocked && settings.DisplayInfoTexts() && user != null)
                {
                    // The replacements below act on the UIText returned for the current language.
                    UIText text = this.text.Current;
                    // Fills the user's own tags and the tags of the user's type. The entries
                    // ending in '=' are passed as prefixes rather than complete tags.
                    text.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=", "<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
                    text.ReplaceContent(content);

                    // Only a CurrencyShortcut provides a quantity. For any other content the
                    // quantity tag is replaced with an empty string, so it never shows up as
                    // literal text.
                    if (content is CurrencyShortcut)
                    {
                        text.Replace("<quantity>", ((CurrencyShortcut)content).QuantityFormatted);
                    }
                    else
                    {
                        text.Replace("<quantity>", "");
                    }


                    // Attaching the box to the user needs a game object. Without one, or when
                    // infoAtCom is off, the text goes to the shared notification queue instead.
                    if (settings.infoAtCom && user != null && user.GameObject != null)
                    {

                        // If the user already has an open battle info box and updating is enabled,
                        // that box is reused. Its close timer restarts with infoTime and its
                        // content is replaced, so quick successive actions refresh one box instead
                        // of stacking new ones.
                        if (user.UI.BattleInfo != null && !user.UI.BattleInfo.IsClosingOrClosed && settings.infoComUpdate)
                        {
                            user.UI.BattleInfo.CloseAfter(settings.infoTime);
                            user.UI.BattleInfo.SetContent(null, text);
                        }
                        else
                        {
                            // Creates a new box placed at the configured child of the user's game
                            // object, offset by infoPosOff. It is handed to the user's UI along
                            // with the queue type and maximum display count from the settings.
                            user.UI.AddBattleInfo(
                                Maki.UI.CreateInfoBox(null, text, settings.infoBox, settings.infoTime, settings.childObject.GetChild(user.GameObject),
                                settings.infoPosOff, false),
                                    settings.queueInfos.QueueType, settings.queueInfos.MaxDisplayCount);
                        }
                    }
                    else
                    {
                        // The queued box has no parent and a zero offset. Its position comes from
                        // the layout set on the next line.
                        IUIBox infoBox = Maki.UI.CreateInfoBox(null, text, settings.infoBox, settings.infoTime, null, Vector3.zero, false);
                        infoBox.Layout = settings.GetLayout();
                        // Added under the BattleInfo key, so it is queued together with the other
                        // battle info notifications.
                        settings.queueInfos.AddNotification(NotificationKeys.BattleInfo, infoBox);
                    }
                }
            }
            catch (Exception e)
            {
                // Logs both message and stack trace, which helps trace which setting caused the
                // failure.
                Debug.LogWarning("Action info notification failed, please check your setup. Error:\n\n" + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Shows the action info notification for a user with it's contenc
        /// </summary>
        /// <param name="settings">action object</param>
        /// <param name="user">user</param>
        /// <param name="content">Content.</param>
        public void Show(ActionInfoNotifications settings, Combatant user, IContent content, List<Combatant> target)
        {
            try
            {
                // Uses the same guard and the same user, content and quantity steps as the first
                // overload. Target tags are filled only after those.
                if (this.enable && !Maki.UI.NotificationsBlocked && settings.DisplayInfoTexts() && user != null)
                {
                    UIText text = this.text.Current;
                    text.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=", "<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
                    text.ReplaceContent(content);

                    if (content is CurrencyShortcut)
                    {
                        text.Replace("<quantity>", ((CurrencyShortcut)content).QuantityFormatted);
                    }
                    else
                    {
                        text.Replace("<quantity>", "");
                    }

                    // Only the first target fills the single-target tags. For a list of A and B,
                    // <targetname> becomes A's name. A null or empty list passes null in place of
                    // a combatant.
                    text.ReplaceContent((target != null && target.Count > 0 ? target[0] : null),
                        "<targetname>", "<targetshortname>",
                        "<targetdescription>", "<targeticon>", "<targetcustomcontent=",
                        "<targettypename>", "<targettypeshortname>",
                        "<targettypedescription>", "<targettypeicon>",
                        "<targettypecustomcontent=");

                    // Unlike the single-target tags, <targetnames> is built from the whole list by
                    // the name-list settings. For a list of A and B, both names appear.
                    text.Replace("<targetnames>", ORK.TextDisplaySettings.combatantNameList.GetNames(target));

                    // The display branch matches the first overload: attach to the user when
                    // possible, otherwise queue.
                    if (settings.infoAtCom && user != null && user.GameObject != null)
                    {

                        if (user.UI.BattleInfo != null && !user.UI.BattleInfo.IsClosingOrClosed && settings.infoComUpdate)
                        {
                            user.UI.BattleInfo.CloseAfter(settings.infoTime);
                            user.UI.BattleInfo.SetContent(null, text);
                        }
                        else
                        {
                            user.UI.AddBattleInfo(
                                Maki.UI.CreateInfoBox(null, text, settings.infoBox, settings.infoTime, settings.childObject.GetChild(user.GameObject),
                                settings.infoPosOff, false),
                                    settings.queueInfos.QueueType, settings.queueInfos.MaxDisplayCount);
                        }
                    }
                    else
                    {
                        IUIBox infoBox = Maki.UI.CreateInfoBox(null, text, settings.infoBox, settings.infoTime, null, Vector3.zero, false);
                        infoBox.Layout = settings.GetLayout();
                        settings.queueInfos.AddNotification(NotificationKeys.BattleInfo, infoBox);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Action info notification failed, please check your setup. Error:\n\n" + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Shows the action info notification for a user with it's contenc
        /// </summary>
        /// <param name="settings">action object</param>
        /// <param name="user">user</param>
        /// <param name="content">Content.</param>
        public void Show(ActionInfoNotifications settings, Combatant user, IContent content, Combatant target)
        {
            try
            {
                // Uses the same guard as the other overloads. The target is not checked here, so a
                // null target is only handled by the replacement further down.
                if (this.enable && !Maki.UI.NotificationsBlocked && settings.DisplayInfoTexts() && user != null)
                {
                    UIText text = this.text.Current;
                    text.ReplaceContent(user, "<username>", "<usershortname>", "<userdescription>", "<usericon>", "<usercustomcontent=", "<usertypename>", "<usertypeshortname>", "<usertypedescription>", "<usertypeicon>", "<usertypecustomcontent=");
                    text.ReplaceContent(content);

                    if (content is CurrencyShortcut)
                    {
                        text.Replace("<quantity>", ((CurrencyShortcut)content).QuantityFormatted);
                    }
                    else
                    {
                        text.Replace("<quantity>", "");
                    }

                    // The single target is passed as it is, possibly null. This overload has no
                    // list, so it does not replace <targetnames>.
                    text.ReplaceContent(target,
                        "<targetname>", "<targetshortname>",
                        "<targetdescription>", "<targeticon>", "<targetcustomcontent=",
                        "<targettypename>", "<targettypeshortname>",
                        "<targettypedescription>", "<targettypeicon>",
                        "<targettypecustomcontent=");

                    // The display branch is identical to the other two overloads, so any change to
                    // how info boxes are placed or queued has to be made in all three.
                    if (settings.infoAtCom && user != null && user.GameObject != null)
                    {

                        if (user.UI.BattleInfo != null && !user.UI.BattleInfo.IsClosingOrClosed && settings.infoComUpdate)
                        {
                            user.UI.BattleInfo.CloseAfter(settings.infoTime);
                            user.UI.BattleInfo.SetContent(null, text);
                        }
                        else
                        {
                            user.UI.AddBattleInfo(
                                Maki.UI.CreateInfoBox(null, text, settings.infoBox, settings.infoTime, settings.childObject.GetChild(user.GameObject),
                                settings.infoPosOff, false),
                                    settings.queueInfos.QueueType, settings.queueInfos.MaxDisplayCount);
                        }
                    }
                    else
                    {
                        IUIBox infoBox = Maki.UI.CreateInfoBox(null, text, settings.infoBox, settings.infoTime, null, Vector3.zero, false);
                        infoBox.Layout = settings.GetLayout();
                        settings.queueInfos.AddNotification(NotificationKeys.BattleInfo, infoBox);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Action info notification failed, please check your setup. Error:\n\n" + e.Message + "\n" + e.StackTrace);
            }
        }
    }
}

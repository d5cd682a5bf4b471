/*
 * Renders information about a battle action: its content, the combatant using it, and its target
 * or targets. GetContent only accepts a BaseAction user. It fills the action content codes, then
 * the user codes, then the target codes, and finally resolves variable codes from either the
 * action's variables or the base variable origin. Register subscribes to target changes only when
 * the template uses a target code, and Unregister repeats that test before removing the
 * subscription.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    [global::VeldaRia.Makinom.EditorSettingInfo("Action Information", "Displays information of a battle action (e.g. actions displayed by 'Battle Action' HUDs).")]
    public class ActionInformationHUDStatusTextType : BaseHUDStatusTextType
    {
        #region Fields

        /// <summary>
        /// The icons come from the content returned by the action's GetContent.
        /// </summary>
        [global::VeldaRia.Makinom.EditorHelp("Use Content Icon", "Use the icon of the action.")]
        public bool useContentIcon = true;

        [global::VeldaRia.Makinom.EditorHelp("Use Content Variables", "Use variables attached to the shortcut for variable text codes (only for items, equipment and abilities).", "")]
        [global::VeldaRia.Makinom.EditorSeparator]
        public bool useContentVariables = false;

        [global::VeldaRia.Makinom.EditorHelp("Text", "The text that will be displayed.")]
        [global::VeldaRia.Makinom.EditorLabel("Action:\n<name> = name, <shortname> = short name, <description> = description, "
            + "<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, "
            + "<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
            + "User:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, "
            + "<usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, "
            + "<usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n"
            + "Target:\n<targetname> = name, <targetshortname> = short name, <targetdescription> = description, <targeticon> = icon, "
            + "<targetcustomcontent=KEY> = custom content 'KEY'\n<targettypename> = type name, <targettypeshortname> = type short name, "
            + "<targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'\n"
            + "<targetnames> = names of multiple targets (as defined in 'UI > Text Display Settings')")]
        [global::VeldaRia.Makinom.EditorLanguageExport("HUDText")]
        public global::VeldaRia.Makinom.LanguageData<global::VeldaRia.Makinom.TextContent> text = new global::VeldaRia.Makinom.LanguageData
            <global::VeldaRia.Makinom.TextContent>();
        #endregion
        #region Properties

        /// <summary>
        /// Hides the base variable origin setting whenever the action's own variables replace it.
        /// </summary>
        public override bool ShowVariableOrigin
        {
            get
            {
                return !this.useContentVariables;
            }
        }

        protected override string Text
        {
            get
            {
                return this.text.Current.text;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns null for any user that isn't a BaseAction. The default template is empty.
        /// </summary>
        public override global::VeldaRia.Makinom.UIText GetContent(global::VeldaRia.Makinom.DataCall call)
        {
            BaseAction action = call.User as BaseAction;
            if (action != null)
            {
                global::VeldaRia.Makinom.UIText result = this.text.Current;
                global::VeldaRia.Makinom.IContent content = action.GetContent();
                result.ReplaceContent(content);
                if (this.useContentIcon)
                {
                    result.UseContentIcons(content);
                }
                // The user codes take all ten positions, including the five type codes, all filled
                // from the action's user.
                result.ReplaceContent(action.User, "<username>", "<usershortname>", "<userdescription>",
                    "<usericon>", "<usercustomcontent=", "<usertypename>", "<usertypeshortname>", "<usertypedescription>",
                    "<usertypeicon>", "<usertypecustomcontent=");
                // The single-target codes come from the user for a DeathAction, and otherwise from
                // the first entry of the target list. They come from null when that list is null
                // or empty. For example, an action aimed at three combatants shows only the first
                // one here.
                result.ReplaceContent(
                    action is DeathAction
                        ? action.User
                        : (action.target != null && action.target.Count > 0) ? action.target[0] : null,
                    "<targetname>", "<targetshortname>", "<targetdescription>",
                    "<targeticon>", "<targetcustomcontent=", "<targettypename>", "<targettypeshortname>",
                    "<targettypedescription>", "<targettypeicon>", "<targettypecustomcontent=");
                // <targetnames> covers the whole target list, formatted by the text display
                // settings, not just the entry used above.
                result.Replace("<targetnames>", ORK.TextDisplaySettings.combatantNameList.GetNames(action.target));
                if (this.useContentVariables)
                {
                    global::VeldaRia.Makinom.IVariableSource iVariableSource = action as global::VeldaRia.Makinom.IVariableSource;
                    // An action that isn't a variable source, or that holds no variables, passes
                    // null.
                    result.ReplaceSpecials(iVariableSource != null && iVariableSource.HasVariables ? iVariableSource.Variables : null);
                }
                else
                {
                    result.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
                }
                return result;
            }
            return null;
        }

        public override void Register(global::VeldaRia.Makinom.DataCall call, global::VeldaRia.Makinom.Notify notify,
            ref List<global::VeldaRia.Makinom.VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
        {
            // The base registration is made only when GetContent reads variableOrigin, which
            // happens when content variables are off.
            if (!this.useContentVariables)
            {
                base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
            }
            BaseAction action = call.User as BaseAction;
            if (action != null)
            {
                if (this.useContentVariables)
                {
                    global::VeldaRia.Makinom.IVariableSource iVariableSource = action as global::VeldaRia.Makinom.IVariableSource;
                    if (iVariableSource != null)
                    {
                        // A change of the action's variables triggers a refresh. The handler is
                        // recorded in the ref list, which is taken from the pool when it is still
                        // null.
                        iVariableSource.Variables.Changed += notify;
                        if (unregisterHandlers == null)
                        {
                            unregisterHandlers = global::VeldaRia.Makinom.Maki.Pooling.VariableHandlerLists.Get();
                        }
                        unregisterHandlers.Add(iVariableSource.Variables);
                    }
                }
                // The prefix "<target" matches every target code, <targetnames> included, so any
                // of them subscribes the TargetsChanged event. A template with only action and
                // user codes skips it.
                if (this.text.Current.text.Contains("<target"))
                {
                    action.TargetsChanged += notify;
                }
            }
        }

        /// <summary>
        /// Calls base.Unregister whatever useContentVariables is set to, then removes the target
        /// subscription under the same prefix test that Register uses.
        /// </summary>
        public override void Unregister(global::VeldaRia.Makinom.DataCall call, global::VeldaRia.Makinom.Notify notify,
            ref List<global::VeldaRia.Makinom.VariableHandler> unregisterHandlers)
        {
            base.Unregister(call, notify, ref unregisterHandlers);
            BaseAction action = call.User as BaseAction;
            if (action != null)
            {
                if (this.text.Current.text.Contains("<target"))
                {
                    action.TargetsChanged -= notify;
                }
            }
        }
        #endregion
    }
}

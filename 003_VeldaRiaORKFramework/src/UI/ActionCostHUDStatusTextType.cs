/*
 * Shows the action cost of a shortcut that supports cost display as a formatted number, and
 * refreshes it when an ability level or the shortcut's variables change. GetContent converts the
 * call's user to a shortcut and asks it for its cost for a combatant: the call's own combatant, or
 * the active group's leader. It can hide a zero cost. useContentVariables switches variable codes
 * from the base variable origin to the shortcut's own variables, and Register switches its
 * subscriptions to match.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    [global::VeldaRia.Makinom.EditorSettingInfo("Action Cost", "Displays the action cost of a shortcut (e.g. ability, item, etc.).\n"
        + "In 'Turn Based' and 'Phase' battles, the action cost refers to the actions per turn.\n"
        + "In 'Active Time' battles, the action cost refers to the timebar cost.\nNot used in 'Real Time' battles.")]
    public class ActionCostHUDStatusTextType : BaseHUDStatusTextType
    {
        #region Fields

        /// <summary>
        /// Tested as "cost &gt; 0", so a negative cost is hidden as well.
        /// </summary>
        [global::VeldaRia.Makinom.EditorHelp("Hide Zero Cost", "Hide the action cost display when no action cost is used (cost of 0).")]
        public bool hideZeroCost = true;

        [global::VeldaRia.Makinom.EditorHelp("Use Content Variables", "Use variables attached to the shortcut for variable text codes (only for items, equipment and abilities).", "")]
        [global::VeldaRia.Makinom.EditorSeparator]
        public bool useContentVariables = false;
        
        /// <summary>
        /// Passed to float.ToString. For example, a cost of 1.4 shows as "1" with "0" and as "1.4"
        /// with "0.0".
        /// </summary>
        [global::VeldaRia.Makinom.EditorHelp("Format",  "Define the format that will be used for the actions per turn (float value).\n"
                                                            + "E.g.: 0.0 will display one decimal.", "")]
        [global::VeldaRia.Makinom.EditorWidth(true)]
        public string format = "0";
        
        [global::VeldaRia.Makinom.EditorHelp("Text", "The text that will be displayed.")]
        [global::VeldaRia.Makinom.EditorLabel("<value> = action cost value")]
        [global::VeldaRia.Makinom.EditorLanguageExport("HUDText")]
        public global::VeldaRia.Makinom.LanguageData<global::VeldaRia.Makinom.TextContent> text = new global::VeldaRia.Makinom.LanguageData
            <global::VeldaRia.Makinom.TextContent>("<value>");
        #endregion
        #region Properties
        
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
        /// Returns null when the user yields no shortcut, when the shortcut doesn't implement
        /// IUseCostDisplay, or when the cost is hidden.
        /// </summary>
        public override global::VeldaRia.Makinom.UIText GetContent(global::VeldaRia.Makinom.DataCall call)
        {
            IShortcut shortcut = call.User.ToShortcut();
            if (shortcut != null && shortcut is IUseCostDisplay)
            {
                IUseCostDisplay useCostDisplay = (IUseCostDisplay)shortcut;
                Combatant user = call.User.ToCombatant();
                // When no combatant stands behind the call, the cost is computed for the leader of
                // the active group.
                if (user == null)
                {
                    user = ORK.Game.ActiveGroup.Leader;
                }
                float actionCost = useCostDisplay.GetActionCost(user);
                // With hideZeroCost set, a cost of 0 returns null and nothing is shown. With it
                // cleared, the same cost shows as "0" in the default format.
                if (!this.hideZeroCost || actionCost > 0)
                {
                    global::VeldaRia.Makinom.UIText result = this.text.Current;
                    result.Replace("<value>", actionCost.ToString(this.format));
                    if (this.useContentVariables)
                    {
                        global::VeldaRia.Makinom.IVariableSource iVariableSource = shortcut as global::VeldaRia.Makinom.IVariableSource;
                        // A shortcut that isn't a variable source, or that has no variables,
                        // passes null to ReplaceSpecials.
                        result.ReplaceSpecials(iVariableSource != null && iVariableSource.HasVariables ? iVariableSource.Variables : null);
                    }
                    else
                    {
                        result.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
                    }
                    return result;
                }
            }
            return null;
        }

        public override void Register(global::VeldaRia.Makinom.DataCall call, global::VeldaRia.Makinom.Notify notify,
            ref List<global::VeldaRia.Makinom.VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
        {
            // The base registration is skipped when content variables are used, matching
            // GetContent, which then doesn't read variableOrigin.
            if (!this.useContentVariables)
            {
                base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
            }
            IShortcut shortcut = call.User.ToShortcut();
            if (shortcut != null && shortcut is IUseCostDisplay)
            {
                Combatant user = call.User.ToCombatant();
                if (user == null)
                {
                    user = ORK.Game.ActiveGroup.Leader;
                }
                // An ability's level can change its cost, so level changes trigger a refresh. A
                // link shortcut subscribes on the ability shortcut it links to.
                if (shortcut is AbilityShortcut)
                {
                    ((AbilityShortcut)shortcut).LevelChanged += notify;
                }
                else if (shortcut is AbilityLinkShortcut)
                {
                    ((AbilityLinkShortcut)shortcut).Shortcut.LevelChanged += notify;
                }
                if (this.useContentVariables)
                {
                    global::VeldaRia.Makinom.IVariableSource iVariableSource = shortcut as global::VeldaRia.Makinom.IVariableSource;
                    if (iVariableSource != null)
                    {
                        // The variables are also recorded in the ref list, which is taken from the
                        // pool when it is still null. That list is later passed to base.Unregister
                        // by ref.
                        iVariableSource.Variables.Changed += notify;
                        if (unregisterHandlers == null)
                        {
                            unregisterHandlers = global::VeldaRia.Makinom.Maki.Pooling.VariableHandlerLists.Get();
                        }
                        unregisterHandlers.Add(iVariableSource.Variables);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the level-change subscriptions that Register added, through the same type tests.
        /// </summary>
        public override void Unregister(global::VeldaRia.Makinom.DataCall call, global::VeldaRia.Makinom.Notify notify,
            ref List<global::VeldaRia.Makinom.VariableHandler> unregisterHandlers)
        {
            base.Unregister(call, notify, ref unregisterHandlers);
            IShortcut shortcut = call.User.ToShortcut();
            if (shortcut != null && shortcut is IUseCostDisplay)
            {
                Combatant user = call.User.ToCombatant();
                if (user == null)
                {
                    user = ORK.Game.ActiveGroup.Leader;
                }
                if (shortcut is AbilityShortcut)
                {
                    ((AbilityShortcut)shortcut).LevelChanged -= notify;
                }
                else if (shortcut is AbilityLinkShortcut)
                {
                    ((AbilityLinkShortcut)shortcut).Shortcut.LevelChanged -= notify;
                }
            }
        }
        #endregion
    }
}

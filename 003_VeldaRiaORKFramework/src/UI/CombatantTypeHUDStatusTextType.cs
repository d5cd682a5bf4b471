/*
 * Renders a combatant type. The type comes either from a combatant (its main type, or one of its
 * secondary types chosen by index) or from a CombatantType passed in directly. The type fills the
 * plain codes and its parent type fills the type codes. With useContentVariables set, variable
 * codes come from the combatant's own variables, and Register subscribes to their changes instead
 * of making the base registration.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    [global::VeldaRia.Makinom.EditorSettingInfo("Combatant Type", "Displays information of a combatant type or a combatant's combatant type or secondary combatant types.")]
    public class CombatantTypeHUDStatusTextType : BaseHUDStatusTextType
    {
        #region Fields

        [global::VeldaRia.Makinom.EditorHelp("Use Content Icon", "Use the icon of the combatant type.")]
        public bool useContentIcon = true;

        [global::VeldaRia.Makinom.EditorHelp("Use Content Variables", "Use variables attached to the shortcut for variable text codes (only for combatants).", "")]
        [global::VeldaRia.Makinom.EditorSeparator]
        public bool useContentVariables = false;

        /// <summary>
        /// Only read on the combatant path. A CombatantType user always shows itself.
        /// </summary>
        [global::VeldaRia.Makinom.EditorHelp("Use Secondary Type", "Use a secondary combatant type of a defined index (e.g. index 0 for the 1st secondary combatant type).\n"
            + "No combatant type will be displayed if no secondary type for the defined index exists.If disabled, uses the main combatant type.\n"
            + "Only used when displaying a combatant.")]
        [global::VeldaRia.Makinom.EditorSeparator]
        public bool useSecondaryType = false;

        /// <summary>
        /// Passed to the combatant setting's GetSecondaryType. A null result for this index makes
        /// GetContent return null.
        /// </summary>
        [global::VeldaRia.Makinom.EditorHelp("Secondary Type Index",  "Define the index of the secondary type that will be used.\n"
                                                                        + "e.g. index 0 for the 1st secondary combatant type, "
                                                                        + "index 1 for the 2nd secondary combatant type, etc.\n"
                                                                        + "No combatant type will be displayed if no secondary type for the defined index exists.")]
        [global::VeldaRia.Makinom.EditorLimit(0)]
        [global::VeldaRia.Makinom.EditorCondition("useSecondaryType", true)]
        [global::VeldaRia.Makinom.EditorEndCondition]
        public int secondaryTypeIndex = 0;
        
        [global::VeldaRia.Makinom.EditorHelp("Text", "The text that will be displayed.")]
        [global::VeldaRia.Makinom.EditorLabel("Combatant Type:\n"
            + "<name> = name, <shortname> = short name, <description> = description, "
            + "<icon> = icon, <customcontent=KEY> = custom content 'KEY'\nParent Combatant Type:\n"
            + "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, "
            + "<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        [global::VeldaRia.Makinom.EditorLanguageExport("HUDText")]
        public global::VeldaRia.Makinom.LanguageData<global::VeldaRia.Makinom.TextContent> text = new global::VeldaRia.Makinom.LanguageData
            <global::VeldaRia.Makinom.TextContent>();
        #endregion
        #region Properties

        /// <summary>
        /// Hides the base variable origin setting when the combatant's variables are used instead.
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
        /// The user is tried as a combatant first and is tested as a CombatantType only when it
        /// isn't one. A combatant whose chosen type is null reaches the final null return, not the
        /// else-if.
        /// </summary>
        public override global::VeldaRia.Makinom.UIText GetContent(global::VeldaRia.Makinom.DataCall call)
        {
            Combatant user = call.User.ToCombatant();
            if (user != null)
            {
                // For example, with useSecondaryType set and index 1, the combatant's second
                // secondary type is shown.
                CombatantType type = this.useSecondaryType ? user.Setting.GetSecondaryType(this.secondaryTypeIndex) : user.CombatantType;
                if (type != null)
                {
                    global::VeldaRia.Makinom.UIText result = this.text.Current;
                    // The second argument supplies the <type...> codes, so those codes show the
                    // parent of the displayed type.
                    result.ReplaceContent(type, type.ParentType);
                    if (this.useContentIcon)
                    {
                        result.UseContentIcons(type);
                    }
                    if (this.useContentVariables)
                    {
                        // A combatant without variables passes null.
                        result.ReplaceSpecials(user.HasVariables ? user.Variables : null);
                    }
                    else
                    {
                        result.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
                    }
                    return result;
                }
            }
            else if (call.User is CombatantType)
            {
                CombatantType type = call.User as CombatantType;
                global::VeldaRia.Makinom.UIText result = this.text.Current;
                result.ReplaceContent(type, type.ParentType);
                if (this.useContentIcon)
                {
                    result.UseContentIcons(type);
                }
                if (this.useContentVariables)
                {
                    // A bare combatant type has no variables to offer, so null is passed when
                    // content variables are on.
                    result.ReplaceSpecials(null);
                }
                else
                {
                    result.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// The base registration is skipped when content variables are on, because GetContent then
        /// doesn't read variableOrigin.
        /// </summary>
        public override void Register(global::VeldaRia.Makinom.DataCall call, global::VeldaRia.Makinom.Notify notify,
            ref List<global::VeldaRia.Makinom.VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
        {
            if (!this.useContentVariables)
            {
                base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
            }
            Combatant user = call.User.ToCombatant();
            if (user != null)
            {
                CombatantType type = this.useSecondaryType ? user.Setting.GetSecondaryType(this.secondaryTypeIndex) : user.CombatantType;
                // Subscribes only when a type resolves and content variables are on, matching the
                // case in which GetContent reads those variables. The variables are added to the
                // ref list, which is taken from the pool when it is null.
                if (type != null && this.useContentVariables)
                {
                    user.Variables.Changed += notify;
                    if (unregisterHandlers == null)
                    {
                        unregisterHandlers = global::VeldaRia.Makinom.Maki.Pooling.VariableHandlerLists.Get();
                    }
                    unregisterHandlers.Add(user.Variables);
                }
            }
        }
        #endregion
    }
}

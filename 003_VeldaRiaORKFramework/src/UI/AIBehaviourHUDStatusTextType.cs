/*
 * Builds HUD text for an AI behaviour, taken either from a combatant's AI behaviour slot or from
 * an AI behaviour shortcut, and keeps that text refreshed. GetContent first tests the call's user
 * as a slot and then as a shortcut. It fills the content, quantity and slot codes of the localized
 * template, and then resolves variable codes through the base class's variable origin. Register
 * and Unregister make the same branch tests, so each notify subscription that one side adds, the
 * other side removes.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
    [global::VeldaRia.Makinom.EditorSettingInfo("AI Behaviour", "Displays an AI behaviour or an AI behaviour slot and it's AI behaviour.")]
    public class AIBehaviourHUDStatusTextType : BaseHUDStatusTextType
    {
        #region Fields

        /// <summary>
        /// In the slot branch this icon call runs after any content icon call, so it is the last
        /// icon call made. The shortcut branch never reads this flag.
        /// </summary>
        [global::VeldaRia.Makinom.EditorHelp("Use Slot Icon", "Use the icon of the slot (if displayed) instead of the AI behaviour's icons.")]
        public bool useSlotIcon = false;

        /// <summary>
        /// Applies to whichever content fills the codes: the equipped behaviour, the AI behaviours'
        /// empty content for an unequipped slot, or the shortcut itself.
        /// </summary>
        [global::VeldaRia.Makinom.EditorHelp("Use Content Icon", "Use the icon of the equipped AI behaviour or empty content.")]
        [global::VeldaRia.Makinom.EditorCondition("useSlotIcon", false)]
        [global::VeldaRia.Makinom.EditorEndCondition]
        [global::VeldaRia.Makinom.EditorDefaultValue(false)]
        public bool useContentIcon = false;
        
        /// <summary>
        /// Defaults to "&lt;name&gt;". The slot codes are listed twice because the slot branch
        /// fills them from the AI behaviour slot and the shortcut branch fills them from the
        /// shortcut's slot origin. Only one branch runs for a given call.
        /// </summary>
        [global::VeldaRia.Makinom.EditorHelp("Text", "The text that will be displayed.")]
        [global::VeldaRia.Makinom.EditorFoldout("Text", "The text that will be displayed.")]
        [global::VeldaRia.Makinom.EditorEndFoldout]
        [global::VeldaRia.Makinom.EditorLabel("AI Behaviour:\n"
            + "<name> = name, <shortname> = short name, <description> = description, "
            + "<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, "
            + "<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
            + "<quantity> = quantity\n"
            + "Slot Content:\n"
            + "<slotname> = name, <slotshortname> = short name, <slotdescription> = description, "
            + "<sloticon> = icon, <slotcustomcontent=KEY> = custom content 'KEY'\n"
            + "Shortcut Slot (replaced by empty text if not a shortcut slot):\n"
            + "<slotname> = slot name, <slotshortname> = slot short name, <slotdescription> = slot description, "
            + "<sloticon> = slot icon, <slotcustomcontent=KEY> = slot custom content 'KEY'\n"
            + "<slotindex> = slot index")]
        [global::VeldaRia.Makinom.EditorLanguageExport("HUDText")]
        public global::VeldaRia.Makinom.LanguageData<global::VeldaRia.Makinom.TextContent> text = new global::VeldaRia.Makinom.LanguageData
            <global::VeldaRia.Makinom.TextContent>("<name>");
        #endregion
        #region Properties

        /// <summary>
        /// Gives the base class the raw template of the current language.
        /// </summary>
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
        /// Returns null when the user is neither an AI behaviour slot nor something whose
        /// ToShortcut yields an AI behaviour shortcut.
        /// </summary>
        public override global::VeldaRia.Makinom.UIText GetContent(global::VeldaRia.Makinom.DataCall call)
        {
            AI.AIBehaviourSlot slot = call.User as AI.AIBehaviourSlot;
            if (slot != null)
            {
                global::VeldaRia.Makinom.UIText result = this.text.Current;
                // An unequipped slot still renders text: its content codes come from the empty
                // content, and <quantity> becomes empty text.
                if (slot.Equipped)
                {
                    result.ReplaceContent(slot.AIBehaviour);
                    if (this.useContentIcon)
                    {
                        result.UseContentIcons(slot.AIBehaviour);
                    }
                    result.Replace("<quantity>", slot.AIBehaviour.QuantityFormatted);
                }
                else
                {
                    result.ReplaceContent(ORK.AIBehaviours.emptyContent);
                    if (this.useContentIcon)
                    {
                        result.UseContentIcons(ORK.AIBehaviours.emptyContent);
                    }
                    result.Replace("<quantity>", "");
                }
                // A slot has no index, so <slotindex> is cleared first. The slot's own content
                // then fills the name, short name, description, icon and custom content slot
                // codes. Empty strings stand in the five positions that other callers use for type
                // codes.
                result.Replace("<slotindex>", "");
                result.ReplaceContent(slot, "<slotname>", "<slotshortname>", "<slotdescription>",
                    "<sloticon>", "<slotcustomcontent=", "", "", "", "", "");
                // If both icon flags are set, this call comes after the content icon call.
                if (this.useSlotIcon)
                {
                    result.UseContentIcons(slot);
                }
                // Variable codes are resolved last, against the first handler that variableOrigin
                // gives for this call.
                result.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
                return result;
            }
            else
            {
                AIBehaviourShortcut shortcut = call.User.ToShortcut() as AIBehaviourShortcut;
                if (shortcut != null)
                {
                    global::VeldaRia.Makinom.UIText result = this.text.Current;
                    result.ReplaceContent(shortcut);
                    if (this.useContentIcon)
                    {
                        result.UseContentIcons(shortcut);
                    }
                    result.Replace("<quantity>", shortcut.QuantityFormatted);
                    // The user is tested as a DragShortcutWrapper only to find its slot origin.
                    // Any other user passes null.
                    DragShortcutWrapper wrapper = call.User as DragShortcutWrapper;
                    // The shortcut settings fill the slot codes first. The null-content pass that
                    // follows works on the same slot codes, so it only sees the codes that this
                    // call left in the text.
                    ORK.ShortcutSettings.ReplaceSlotContent(result, wrapper != null ? wrapper.SlotOrigin : null);
                    result.ReplaceContent(null, "<slotname>", "<slotshortname>", "<slotdescription>",
                        "<sloticon>", "<slotcustomcontent=", "", "", "", "", "");
                    result.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
                    return result;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// In the slot branch, the owner's AI change event is always subscribed, because equipping
        /// or clearing the slot changes every code shown. In the shortcut branch, quantity changes
        /// are subscribed only when the current template contains &lt;quantity&gt;, since no other
        /// shortcut output here is tied to an event.
        /// </summary>
        public override void Register(global::VeldaRia.Makinom.DataCall call, global::VeldaRia.Makinom.Notify notify,
            ref List<global::VeldaRia.Makinom.VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
        {
            base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
            AI.AIBehaviourSlot slot = call.User as AI.AIBehaviourSlot;
            if (slot != null)
            {
                slot.Owner.Events.AIChangedSimple += notify;
            }
            else
            {
                AIBehaviourShortcut shortcut = call.User.ToShortcut() as AIBehaviourShortcut;
                if (shortcut != null && this.text.Current.text.Contains("<quantity>"))
                {
                    shortcut.SimpleQuantityChanged += notify;
                }
            }
        }

        /// <summary>
        /// Repeats Register's tests, including the &lt;quantity&gt; check on the current-language
        /// text, so that each -= matches the += made in Register.
        /// </summary>
        public override void Unregister(global::VeldaRia.Makinom.DataCall call, global::VeldaRia.Makinom.Notify notify,
            ref List<global::VeldaRia.Makinom.VariableHandler> unregisterHandlers)
        {
            base.Unregister(call, notify, ref unregisterHandlers);
            AI.AIBehaviourSlot slot = call.User as AI.AIBehaviourSlot;
            if (slot != null)
            {
                slot.Owner.Events.AIChangedSimple -= notify;
            }
            else
            {
                AIBehaviourShortcut shortcut = call.User.ToShortcut() as AIBehaviourShortcut;
                if (shortcut != null && this.text.Current.text.Contains("<quantity>"))
                {
                    shortcut.SimpleQuantityChanged -= notify;
                }
            }
        }
        #endregion
    }
}

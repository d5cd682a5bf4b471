/*
 * Builds the UI content for a status value change's flying text and hands it, with text or a
 * number, to FlyingTextSettings. GetContent picks one of three templates in order of precedence.
 * The attribute-source template is used when enabled and the change has an IContent source and an
 * attack modifier attribute. Otherwise the source template is used when enabled and the source is
 * IContent. Otherwise the plain template is used. Each path fills placeholders through
 * ReplaceContent and may replace the main icon. The ShowText and ShowNumber overloads all run
 * GetContent and then pass the result to textSettings; the colour variants first insert a colour
 * code. The target object comes from the source when one is given.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System;
namespace VeldaRia.ORKFramework
{
    public class StatusValueFlyingTextContent : VeldaRia.Makinom.BaseData
    {
        /// <summary>
        /// Defined keeps the template's own icon; the other values take the icon from the status
        /// value or from the change's source.
        /// </summary>
        public enum SourceIconType
        {
            Defined,
            StatusValue,
            Source
        }
        /// <summary>
        /// Same choices as SourceIconType, plus Attribute, which takes the icon from the attack
        /// modifier attribute.
        /// </summary>
        public enum AttributeSourceIconType
        {
            Defined,
            StatusValue,
            Source,
            Attribute
        }
        [EditorFoldout("Content", "The content displayed in the flying text.", "")]
        [EditorHelp("Use Status Value Icon", "Use the icon of the status value instead of the icons defined here.\nThe icons here are used as a fallback if the status value doesn't have icons.\nThe icon is used for the main content, not additional contents.")]
        public bool useContentIcon = false;
        [EditorHelp("Content", "The content displayed in the flying text.", ""), EditorEndFoldout()]
        [EditorLabel("<value> = number (status value change)\nStatus Value:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <typecustomcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'"), EditorLanguageExport("FlyingText")]
        public Content content = new VeldaRia.Makinom.UI.Content();
        [EditorFoldout("Source Content", "Optionally display different content when the status value change has a source (e.g. an ability or status effect).\nAllows adding more information about the source.", "")]
        [EditorHelp("Use Source Content", "Display different content when the status value change has a source (e.g. an ability or status effect).\nAllows adding more information about the source.\nIf no source is available, falls back to using 'Content'.")]
        public bool useSourceContent = false;
        [EditorHelp("Used Icon", "Select which icon will be used (main content only):\n- Defined: The defined icon of the main content.\n- Status Value The icon of the status value.\n- Source: The icon of the source (e.g. ability, status effect, etc.)."), EditorCondition("useSourceContent", true)]
        public StatusValueFlyingTextContent.SourceIconType sourceIconType = StatusValueFlyingTextContent.SourceIconType.Defined;
        [EditorHelp("Source Content", "The content displayed in the flying text.", ""), EditorEndFoldout(), EditorEndCondition(), EditorAutoInit()]
        [EditorLabel("<value> = number (status value change)\nStatus Value:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <typecustomcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nSource Content:\n<sourcename> = source name, <sourceshortname> = source short name, <sourcedescription> = source description, <sourceicon> = source icon, <sourcetypecustomcontent=KEY> = source custom content 'KEY'\n<sourcetypename> = source type name, <sourcetypeshortname> = source type short name, <sourcetypedescription> = source type description, <sourcetypeicon> = source type icon, <sourcetypecustomcontent=KEY> = source type custom content 'KEY'"), EditorLanguageExport("FlyingText")]
        public VeldaRia.Makinom.UI.Content sourceContent;
        [EditorFoldout("Attribute Source Content", "Optionally display different content when the status value change has a source (e.g. an ability or status effect) and an attack modifier attribute.\nAllows adding more information about the source and attack modifier attribute.", "")]
        [EditorHelp("Use Attribute Source Content", "Display different content when the status value change has a source (e.g. an ability or status effect) and an attack modifier attribute.\nAllows adding more information about the source and attack modifier attribute.\nIf no source is available, falls back to using 'Content'.")]
        public bool useAttributeSourceContent = false;
        [EditorHelp("Used Icon", "Select which icon will be used (main content only):\n- Defined: The defined icon of the main content.\n- Status Value The icon of the status value.\n- Source: The icon of the source (e.g. ability, status effect, etc.).\n- Attribute: The icon of the attack modifier attribute."), EditorCondition("useAttributeSourceContent", true)]
        public StatusValueFlyingTextContent.AttributeSourceIconType attributeSourceIconType = StatusValueFlyingTextContent.AttributeSourceIconType.Defined;
        [EditorHelp("Attribute Source Content", "The content displayed in the flying text.", ""), EditorEndFoldout(), EditorEndCondition(), EditorAutoInit()]
        [EditorLabel("<value> = number (status value change)\nStatus Value:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <typecustomcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nSource Content:\n<sourcename> = source name, <sourceshortname> = source short name, <sourcedescription> = source description, <sourceicon> = source icon, <sourcetypecustomcontent=KEY> = source custom content 'KEY'\n<sourcetypename> = source type name, <sourcetypeshortname> = source type short name, <sourcetypedescription> = source type description, <sourcetypeicon> = source type icon, <sourcetypecustomcontent=KEY> = source type custom content 'KEY'\nAttack Modifier Attribute:\n<attributename> = attribute name, <attributeshortname> = attribute short name, <attributedescription> = attribute description, <attributeicon> = attribute icon, <attributetypecustomcontent=KEY> = attribute custom content 'KEY'\n<attributetypename> = attribute type name, <attributetypeshortname> = attribute type short name, <attributetypedescription> = attribute type description, <attributetypeicon> = attribute type icon, <attributetypecustomcontent=KEY> = attribute type custom content 'KEY'"), EditorLanguageExport("FlyingText")]
        public VeldaRia.Makinom.UI.Content attributeSourceContent;
        [EditorSeparator()]
        public FlyingTextSettings textSettings = new FlyingTextSettings();

        public virtual VeldaRia.Makinom.UI.UIContent GetContent(VeldaRia.Makinom.IContent contentInformation, StatusValueChangeSource source)
        {
            // A null source, or a source that does not implement IContent, skips both source
            // templates, even when their flags are on, and falls through to the plain content.
            if (source != null && source.source is VeldaRia.Makinom.IContent)
            {
                // The attribute template wins over the source template. With both flags on but a
                // null attribute, the source template is used; with only the attribute flag on,
                // the plain content is used.
                if (this.useAttributeSourceContent && source.attackModifierAttribute != null)
                {
                    VeldaRia.Makinom.IContent sourceContentObject = (VeldaRia.Makinom.IContent)source.source;
                    VeldaRia.Makinom.UI.UIContent uiContent = this.attributeSourceContent.GetContent();
                    // Placeholders are filled in three passes: the unprefixed status value tags,
                    // then the source-prefixed tags, then the attribute-prefixed tags.
                    uiContent.ReplaceContent(contentInformation);
                    uiContent.ReplaceContent(sourceContentObject, "<sourcename>", "<sourceshortname>", "<sourcedescription>", "<sourceicon>", "<sourcetypecustomcontent=", "<sourcetypename>", "<sourcetypeshortname>", "<sourcetypedescription>", "<sourcetypeicon>", "<sourcetypecustomcontent=");
                    uiContent.ReplaceContent(source.attackModifierAttribute, "<attributename>", "<attributeshortname>", "<attributedescription>", "<attributeicon>", "<attributetypecustomcontent=", "<attributetypename>", "<attributetypeshortname>", "<attributetypedescription>", "<attributetypeicon>", "<attributetypecustomcontent=");
                    VeldaRia.Makinom.IContent mainIconContent = null;
                    // Defined matches none of these branches, so mainIconContent stays null and
                    // the template's icon is kept.
                    if (StatusValueFlyingTextContent.AttributeSourceIconType.StatusValue == this.attributeSourceIconType)
                    {
                        mainIconContent = contentInformation;
                    }
                    else if (StatusValueFlyingTextContent.AttributeSourceIconType.Source == this.attributeSourceIconType)
                    {
                        mainIconContent = sourceContentObject;
                    }
                    else if (StatusValueFlyingTextContent.AttributeSourceIconType.Attribute == this.attributeSourceIconType)
                    {
                        mainIconContent = source.attackModifierAttribute;
                    }
                    if (mainIconContent != null)
                    {
                        // Sprite and texture are replaced separately. An icon object with a sprite
                        // but no texture swaps only the sprite and keeps the template's texture.
                        UnityEngine.Sprite sprite = mainIconContent.GetIconSprite();
                        if (sprite != null)
                        {
                            uiContent.mainContent.sprite = sprite;
                        }
                        UnityEngine.Texture texture = mainIconContent.GetIconTexture();
                        if (texture != null)
                        {
                            uiContent.mainContent.texture = texture;
                        }
                    }
                    return uiContent;
                }
                // Reached when the attribute path was skipped; it needs only the source flag and
                // an IContent source.
                if (this.useSourceContent)
                {
                    VeldaRia.Makinom.IContent sourceContentObject = (VeldaRia.Makinom.IContent)source.source;
                    VeldaRia.Makinom.UI.UIContent uiContent = this.sourceContent.GetContent();
                    uiContent.ReplaceContent(contentInformation);
                    uiContent.ReplaceContent(sourceContentObject, "<sourcename>", "<sourceshortname>", "<sourcedescription>", "<sourceicon>", "<sourcetypecustomcontent=", "<sourcetypename>", "<sourcetypeshortname>", "<sourcetypedescription>", "<sourcetypeicon>", "<sourcetypecustomcontent=");
                    VeldaRia.Makinom.IContent mainIconContent = null;
                    // Only StatusValue and Source pick an icon object here; Defined keeps the
                    // template's icon.
                    if (StatusValueFlyingTextContent.SourceIconType.StatusValue == this.sourceIconType)
                    {
                        mainIconContent = contentInformation;
                    }
                    else if (StatusValueFlyingTextContent.SourceIconType.Source == this.sourceIconType)
                    {
                        mainIconContent = sourceContentObject;
                    }
                    if (mainIconContent != null)
                    {
                        UnityEngine.Sprite sprite = mainIconContent.GetIconSprite();
                        if (sprite != null)
                        {
                            uiContent.mainContent.sprite = sprite;
                        }
                        UnityEngine.Texture texture = mainIconContent.GetIconTexture();
                        if (texture != null)
                        {
                            uiContent.mainContent.texture = texture;
                        }
                    }
                    return uiContent;
                }
            }
            // Plain path, also the fallback for every case the source branches skip; only
            // unprefixed placeholders are filled.
            UIContent u = content.GetContent();
            u.ReplaceContent(contentInformation);
            // The icon swap needs useContentIcon, non-null content information and a main content.
            // For example, with useContentIcon on but contentInformation null, the template icon
            // stays.
            if (this.useContentIcon && contentInformation != null && u.mainContent != null)
            {
                UnityEngine.Sprite sprite = contentInformation.GetIconSprite();
                if (sprite != null)
                {
                    u.mainContent.sprite = sprite;
                }
                UnityEngine.Texture texture = contentInformation.GetIconTexture();
                if (texture != null)
                {
                    u.mainContent.texture = texture;
                }
            }
            return u;
        }

        /// <summary>
        /// Passes a null source, so this overload always uses the plain content; the target object
        /// is supplied by the caller instead.
        /// </summary>
        public virtual FlyingText ShowText(string text, Combatant combatant, UnityEngine.GameObject targetObject, VeldaRia.Makinom.IContent contentInformation)
        {
            return this.textSettings.ShowText(this.GetContent(contentInformation, null), text, combatant, targetObject);
        }

        public virtual FlyingText ShowText(string text, Combatant combatant, VeldaRia.Makinom.IContent contentInformation, StatusValueChangeSource source)
        {
            // The target object is the source's flyingTextTargetObject, or null when there is no
            // source.
            return this.textSettings.ShowText(this.GetContent(contentInformation, source), text, combatant, (source != null) ? source.flyingTextTargetObject : null);
        }

        public virtual FlyingText ShowNumber(float value, VeldaRia.Makinom.FormatFloatValue numberFormatFunction, Combatant combatant, VeldaRia.Makinom.IContent contentInformation, StatusValueChangeSource source)
        {
            // The value and its format function are passed through unchanged; textSettings does
            // the formatting.
            return this.textSettings.ShowNumber(this.GetContent(contentInformation, source), value, numberFormatFunction, combatant, (source != null) ? source.flyingTextTargetObject : null);
        }

        public virtual FlyingText ShowText(string text, Combatant combatant, VeldaRia.Makinom.IContent contentInformation, StatusValueChangeSource source, UnityEngine.Color textColor)
        {
            UIContent content = this.GetContent(contentInformation, source);
            // The colour code comes from the UI system settings for the given colour and is
            // inserted into the built content before showing.
            content.Insert(Maki.UISystem.settings.GetColorTextCode(textColor));
            return this.textSettings.ShowText(content, text, combatant, (source != null) ? source.flyingTextTargetObject : null);
        }

        public virtual FlyingText ShowNumber(float value, VeldaRia.Makinom.FormatFloatValue numberFormatFunction, Combatant combatant, VeldaRia.Makinom.IContent contentInformation, StatusValueChangeSource source, UnityEngine.Color textColor)
        {
            UIContent content = this.GetContent(contentInformation, source);
            // Same colour step as the ShowText overload above, applied before the number is shown.
            content.Insert(Maki.UISystem.settings.GetColorTextCode(textColor));
            return this.textSettings.ShowNumber(content, value, numberFormatFunction, combatant, (source != null) ? source.flyingTextTargetObject : null);
        }
    }
}

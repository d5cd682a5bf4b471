/*
 * Builds the title, message and optional portrait for a description box. It reads them from the
 * selected content (e.g. an item or ability) or, when there is none, from the selected button's
 * input content. Each path can use a custom text with codes or fall back to a built-in
 * description. useCustomText decides this for content and useCustomTextGeneral for buttons, and
 * IsCustomContent reports which flag applies. SetData rebuilds messageHUD from a stored 'message'
 * entry when custom text is on. Outputs start as null and stay null for any disabled part; all
 * three are null when both content and input content are null.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class DescriptionContent : BaseData
	{
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Content (e.g. selected item or item type):\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<info> = content information (e.g. ability use costs, item quantity)")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("ContentTitle")]
		public Content title;

		[EditorHelp("Custom Content", "The content of the description box.", "")]
		[EditorFoldout("Custom Content", "The content of the description box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Content (e.g. selected item or item type):\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<info> = content information (e.g. ability use costs, item quantity)")]
		[EditorCondition("useCustomText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("ContentMessage")]
		public ContentWithUIKeyHUD messageHUD;

		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Content (from selected button):\n<name> = button text (main content), <description> = description\n<additionalcontent=KEY> = button additional content for content ID 'KEY'")]
		[EditorCondition("useTitleGeneral", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("GeneralTitle")]
		public Content titleGeneral;

		[EditorHelp("Custom Content", "The content of the description box.", "")]
		[EditorFoldout("Custom Content", "The content of the description box.", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("Content (from selected button):\n<name> = button text (main content), <description> = description\n<additionalcontent=KEY> = button additional content for content ID 'KEY'")]
		[EditorCondition("useCustomTextGeneral", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("GeneralMessage")]
		public Content messageGeneral;

		[EditorHelp("Use Content Icon", "Use the icon of the displayed content.")]
		[EditorFoldout("Content Description", "This title/content will be used when shown for an input with a content, e.g. an item, item type or ability.\nText codes can be used to add content information of the displayed content.")]
		public bool useContentIcon = true;
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		public bool useTitle = false;
		[EditorHelp("Use Custom Content", "Use a custom content to display the description.\nYou can use text codes to add content of the selected button's content.\nIf disabled, the description of the selected button will be used.", "")]
		[EditorSeparator]
		public bool useCustomText = false;

		[EditorHelp("Show Portraits", "Show portraits of the displayed content.")]
		[EditorFoldout("Portrait Content", "Optionally show portraits in the description box.", "")]
		public bool showPortraits = false;
		[EditorEndFoldout(2)]
		[EditorCondition("showPortraits", true)]
		[EditorEndCondition]
		public PortraitContent<PortraitSelection> portraits = new PortraitContent<PortraitSelection>();
		
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorFoldout("General Description", "This title/content will be used when shown for an input without content, e.g. a back button.\nText codes can be used to add content information of the displayed content.")]
		public bool useTitleGeneral = false;
		[EditorHelp("Use Custom Content", "Use a custom content to display the description.\nYou can use text codes to add content of the selected button.\nIf disabled, the description of the selected button will be used.", "")]
		[EditorSeparator]
		public bool useCustomTextGeneral = false;

		public DescriptionContent()
		{}

		public override void SetData(DataObject data)
		{
			// Base data is loaded first, so useCustomText already holds its stored value before it
			// is checked below.
			base.SetData(data);

			// When a 'message' entry is stored as a data object, messageHUD is replaced by a new
			// instance upgraded from that entry.
			if(this.useCustomText && data.Contains<DataObject>("message"))
			{
				this.messageHUD = new ContentWithUIKeyHUD();
				this.messageHUD.UpgradeFromContent(data.GetFile("message"));
			}
		}

		public virtual bool IsCustomContent(IContent content)
		{
			// A null content (e.g. a back button) returns useCustomTextGeneral; any non-null
			// content returns useCustomText.
			return content != null ? this.useCustomText : this.useCustomTextGeneral;
		}

		public virtual void GetContent(Combatant user, UIInputContent inputContent, IContent content, out UIContent tmpMessage, out UIContent tmpTitle, out UIPortrait portrait)
		{
			tmpMessage = null;
			tmpTitle = null;
			portrait = null;

			if(content != null)
			{
				var info = content as IContentCombatantInfo;
				if(this.useCustomText)
				{
					// Content codes are applied first. <info> is applied only when both combatant
					// info and a user are available, the same as for the title below.
					tmpMessage = this.messageHUD.GetContent(content, content);
					tmpMessage.ReplaceContent(content);
					if(info != null && user != null)
					{
						tmpMessage.Replace("<info>", info.GetInfo(user));
					}
				}
				else
				{
					// Without custom text, the content's own description is used as it is, with no
					// code replacement.
					tmpMessage = content.GetDescription();
				}

				// Icons are skipped when no message was produced.
				if(this.useContentIcon && tmpMessage != null)
				{
					tmpMessage.UseContentIcons(content);
				}

				// Unlike the message, the content title always comes from the title setting when
				// useTitle is on.
				if(this.useTitle)
				{
					tmpTitle = this.title.GetContent();
					tmpTitle.ReplaceContent(content);
					if(info != null && user != null)
					{
						tmpTitle.Replace("<info>", info.GetInfo(user));
					}
				}
				
				if(this.showPortraits && content is IPortraitContent)
				{
					portrait = this.portraits.GetPortrait((IPortraitContent)content);
				}
			}
			else if(inputContent != null)
			{
				if(this.useCustomTextGeneral)
				{
					tmpMessage = this.messageGeneral.GetContent();
					// <name> takes the main content text and <description> the button description.
					// Additional content codes are matched by the '<additionalcontent=' prefix.
					tmpMessage.Replace("<name>", inputContent.mainContent.Text);
					tmpMessage.Replace("<description>", inputContent.Description);
					tmpMessage.ReplaceAdditionalContent(inputContent, "<additionalcontent=");
				}
				else
				{
					// Without custom text, the button's description is returned directly.
					tmpMessage = inputContent.Description;
				}

				if(this.useTitleGeneral)
				{
					tmpTitle = this.titleGeneral.GetContent();
					tmpTitle.Replace("<name>", inputContent.mainContent.Text);
					tmpTitle.Replace("<description>", inputContent.Description);
					tmpTitle.ReplaceAdditionalContent(inputContent, "<additionalcontent=");
				}
			}
		}
	}
}

/*
 * Settings for a comparison box's title, message and portrait, built for each displayed content.
 * GetContent takes one of two paths. With a content, it fills the message HUD, and optionally the
 * title and portrait, with text codes from that content. With a null content, it uses the
 * unavailable message and the optional unavailable title. All three outputs start as null, so any
 * part that is disabled or does not apply is returned as null.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class ComparisonContent : BaseData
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

		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTitleUnavailable", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("UnavailableTitle")]
		public Content titleUnavailable;

		[EditorHelp("Use Content Icon", "Use the icon of the displayed content.")]
		[EditorFoldout("Comparison Available", "This title/content will be used if a content for comparison is available, e.g. an equipment slot, equipment or ability.\nText codes can be used to add content information of the displayed content.")]
		public bool useContentIcon = true;
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		public bool useTitle = false;

		[EditorHelp("Message Content", "The content of the comparison box.", "")]
		[EditorFoldout("Message Content", "The content of the comparison box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Content (e.g. selected item or item type):\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<info> = content information (e.g. ability use costs, item quantity)")]
		[EditorLanguageExport("ContentMessage")]
		public ContentWithUIKeyHUD messageHUD = new ContentWithUIKeyHUD();

		[EditorHelp("Show Portraits", "Show portraits of the displayed content.")]
		[EditorFoldout("Portrait Content", "Optionally show portraits in the description box.", "")]
		public bool showPortraits = false;
		[EditorEndFoldout(2)]
		[EditorCondition("showPortraits", true)]
		[EditorEndCondition]
		public PortraitContent<PortraitSelection> portraits = new PortraitContent<PortraitSelection>();
		
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorFoldout("Comparison Unavailable", "This title/content will be used if no content for comparison is available.")]
		public bool useTitleUnavailable = false;
		
		[EditorHelp("Message Content", "The content of the comparison box.", "")]
		[EditorFoldout("Message Content", "The content of the comparison box.", "")]
		[EditorEndFoldout(2)]
		[EditorLanguageExport("UnavailableMessage")]
		public Content messageUnavailable = new Content();

		public ComparisonContent()
		{}

		public virtual void GetContent(Combatant user, IContent content, out UIContent tmpMessage, out UIContent tmpTitle, out UIPortrait portrait)
		{
			tmpMessage = null;
			tmpTitle = null;
			portrait = null;
			
			if(content != null)
			{
				var info = content as IContentCombatantInfo;
				// The content is passed as both arguments of the HUD call, and ReplaceContent then
				// applies that content's text codes.
				tmpMessage = this.messageHUD.GetContent(content, content);
				tmpMessage.ReplaceContent(content);
				// <info> needs a user, so it is replaced only when the content offers combatant
				// info and a user is given. A null user means no <info> replacement is made here.
				if(info != null && user != null)
				{
					tmpMessage.Replace("<info>", info.GetInfo(user));
				}

				if(this.useContentIcon)
				{
					tmpMessage.UseContentIcons(content);
				}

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
			else
			{
				// No text codes are replaced on this path, since there is no content to read them
				// from.
				tmpMessage = this.messageUnavailable.GetContent();

				if(this.useTitleUnavailable)
				{
					tmpTitle = this.titleUnavailable.GetContent();
				}
			}
		}
	}
}

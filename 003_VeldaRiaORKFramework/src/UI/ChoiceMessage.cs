/*
 * Builds the title and message texts for a choice box from two editor-set content templates,
 * filling in their placeholders from one content source.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Choice message.
	/// </summary>
	public class ChoiceMessage : BaseData
	{
		#region editorfields
		// title
		[EditorFoldout("Title Content", "The title content of the box.", ""),
		EditorEndFoldout,
		EditorHelp("Title Content", "The title content of the box.", ""),
		EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
             "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'"),
		EditorCondition("useTitle", true),
		EditorEndCondition,
		EditorAutoInit, EditorLanguageExport("Title")]
		public Content title;
		
		// show name box
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		public bool useTitle = false;
		
		// message
		[EditorHelp("Message Content", "The content displayed in the box.", ""), 
		EditorFoldout("Message Content", "The content displayed in the box.", ""), EditorEndFoldout,
		EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
             "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		public Content message = new Content();
		#endregion
		
		#region constructors
		/// <summary>
		/// Initializes a new instance of the ChoiceMessage class.
		/// </summary>
		public ChoiceMessage()
		{
		}
		#endregion
		
		#region methods
		#region ormmethods
		/// <summary>
		/// Produces a fresh title and message from the stored templates, then fills the
		/// placeholders listed in the editor labels from content. Callers must handle a null title
		/// whenever useTitle is off.
		/// </summary>
		public virtual void GetContent(IContent content, out UIContent title, out UIContent message)
		{
			// The title template is only read when the title is turned on.
			if(this.useTitle)
			{
				title = this.title.GetContent();
				title.ReplaceContent(content);
			}
			else
			{
				// A null title signals the caller to show no title.
				title = null;
			}
			// The message is always built, whatever useTitle holds.
			message = this.message.GetContent();
			message.ReplaceContent(content);
		}
		#endregion
		#endregion
	}
}

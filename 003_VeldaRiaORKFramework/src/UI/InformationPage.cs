using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Information page.
	/// </summary>
	public class InformationPage : BaseData
	{
		/// <summary>
		/// The title content.
		/// </summary>
		[EditorHelp("Title", "The title of the information box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		/// <summary>
		/// Use the title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		public bool useTitle = false;

		/// <summary>
		/// The message content.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("Message")]
		public ContentWithHUD message = new ContentWithHUD();

		/// <summary>
		/// Sets the content.
		/// </summary>
		/// <param name="box">The information box.</param>
		/// <param name="hudUser">The messsage user.</param>
		public virtual void SetContent(IUIBox box, object hudUser = null)
		{
			// The title is only built when enabled; otherwise null leaves the box without a title,
			// and the HUD user fills the message.
			box.SetContent((this.useTitle ? this.title.GetContent() : null), this.message.GetContent(hudUser));
		}
	}
}

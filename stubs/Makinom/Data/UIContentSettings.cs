// Stand-in for the base framework (VeldaRia.Makinom): the content settings of UI boxes (a text in each
// language and additional texts by content ID), creating the UI content that is shown.
using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Text (and additional texts by content ID) that a UI box shows.
	/// </summary>
	public class Content : BaseData
	{
		/// <summary>
		/// An additional text shown in the content ID's place.
		/// </summary>
		public class Additional : BaseData
		{
			[EditorHelp("Content ID", "The content ID of the text's place.", "")]
			public string contentID = "";

			public LanguageData<TextContent> text = new LanguageData<TextContent>();

			public Additional()
			{
			}

			public Additional(string contentID, string text)
			{
				this.contentID = contentID;
				this.text = new LanguageData<TextContent>(new TextContent(text));
			}
		}

		[EditorHelp("Text", "The text that will be displayed.", "")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		public Additional[] additionalContent = new Additional[0];

		public Content()
		{
		}

		public Content(string text)
		{
			this.text = new LanguageData<TextContent>(new TextContent(text));
		}

		/// <summary>
		/// An additional text by content ID.
		/// </summary>
		public Content(string contentID, string additionalText) : this("", contentID, additionalText)
		{
		}

		/// <summary>
		/// A text and an additional text by content ID.
		/// </summary>
		public Content(string text, string contentID, string additionalText) : this(text)
		{
			this.additionalContent = new Additional[] { new Additional(contentID, additionalText) };
		}

		/// <summary>
		/// The UI content of the current language.
		/// </summary>
		public virtual UIContent GetContent()
		{
			UIContent content = new UIContent(new UIText(this.text.Current.text));
			this.AddAdditional(content, null, null, null);
			return content;
		}

		/// <summary>
		/// A UI content of the type (e.g. an input content) with the texts of the current language.
		/// </summary>
		public virtual T GetContent<T>() where T : UIContent, new()
		{
			T content = new T();
			this.UpdateContent(content);
			return content;
		}

		/// <summary>
		/// Sets the texts of the current language to an existing UI content.
		/// </summary>
		public virtual void UpdateContent(UIContent content)
		{
			if(content != null)
			{
				content.mainContent = new UIText(this.text.Current.text);
				content.additionalContent.Clear();
				this.AddAdditional(content, null, null, null);
			}
		}

		/// <summary>
		/// The UI content of the current language for a user (the user's content codes are replaced).
		/// </summary>
		public virtual UIContent GetContent(object user)
		{
			UIContent content = this.GetContent();
			content.ReplaceContent(user as IContent);
			return content;
		}

		/// <summary>
		/// The UI content of the current language, with variables and special codes of the call replaced.
		/// </summary>
		public virtual UIContent GetContent(IDataCall call, int actorID, VariableHandler variables)
		{
			object actor = actorID >= 0 ? (object)actorID : null;
			UIContent content = new UIContent(new UIText(this.text.Current.text, call, actor, variables));
			this.AddAdditional(content, call, actor, variables);
			return content;
		}

		protected virtual void AddAdditional(UIContent content, IDataCall call, object actor, VariableHandler variables)
		{
			if(this.additionalContent != null)
			{
				for(int i = 0; i < this.additionalContent.Length; i++)
				{
					if(this.additionalContent[i] != null)
					{
						content.Add(call != null || variables != null ?
							new UIText(this.additionalContent[i].text.Current.text, call, actor, variables) :
							new UIText(this.additionalContent[i].text.Current.text));
					}
				}
			}
		}

		public override string ToString()
		{
			return this.text.ToString();
		}
	}
}

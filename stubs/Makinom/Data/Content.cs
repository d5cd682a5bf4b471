// Stand-in for the base framework (VeldaRia.Makinom): content of data (name, description, icon, custom
// content), language data (the text of each language; the stand-in uses language 0) and text contents.
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Content of a data: name, short name, description, icon and custom content.
	/// </summary>
	public interface IContent
	{
		int ID { get; }

		string GetName();

		string GetShortName();

		string GetDescription();

		Sprite GetIconSprite();

		Texture GetIconTexture();

		string GetIconTextCode();

		string GetCustomContent(string contentKey);
	}

	/// <summary>
	/// Content that has a type (e.g. an item's item type).
	/// </summary>
	public interface ITypeContent
	{
		IContent GetTypeContent();
	}

	/// <summary>
	/// A value for each language.
	/// </summary>
	public class LanguageData<T> : BaseData where T : new()
	{
		public T[] data;

		public LanguageData()
		{
			this.data = new T[] { new T() };
		}

		public LanguageData(T value)
		{
			this.data = new T[] { value };
		}

		/// <summary>
		/// A language data with the value in the first language.
		/// </summary>
		public static implicit operator LanguageData<T>(T value)
		{
			return new LanguageData<T>(value);
		}

		/// <summary>
		/// A language data with the text in the first language (for text contents).
		/// </summary>
		public static implicit operator LanguageData<T>(string text)
		{
			return new LanguageData<T>((T)System.Activator.CreateInstance(typeof(T), text));
		}

		/// <summary>
		/// The value of the current language (the first language if the current one isn't set);
		/// texts are returned as copies.
		/// </summary>
		public virtual T Current
		{
			get
			{
				if(this.data == null || this.data.Length == 0)
				{
					this.data = new T[] { new T() };
				}
				T value = LanguageControl.Current < this.data.Length && this.data[LanguageControl.Current] != null ?
					this.data[LanguageControl.Current] : this.data[0];
				// texts are changed by their users (text codes are replaced), so a copy is returned
				TextContent text = value as TextContent;
				return text != null ? (T)(object)text.GetCopy() : value;
			}
		}

		/// <summary>
		/// The value of a language.
		/// </summary>
		public virtual T this[int index]
		{
			get { return index >= 0 && this.data != null && index < this.data.Length ? this.data[index] : this.Current; }
			set
			{
				if(this.data == null || index >= this.data.Length)
				{
					T[] tmp = new T[index + 1];
					if(this.data != null)
					{
						System.Array.Copy(this.data, tmp, this.data.Length);
					}
					this.data = tmp;
				}
				this.data[index] = value;
			}
		}

		public override string ToString()
		{
			T current = this.Current;
			return current != null ? current.ToString() : "";
		}
	}

	/// <summary>
	/// A text.
	/// </summary>
	public class TextContent : BaseData
	{
		[EditorHelp("Text", "The text.", "")]
		public string text = "";

		public TextContent()
		{
		}

		public TextContent(string text)
		{
			this.text = text != null ? text : "";
		}

		/// <summary>
		/// The text.
		/// </summary>
		public virtual string Text
		{
			get { return this.text; }
			set { this.text = value != null ? value : ""; }
		}

		/// <summary>
		/// A new text content with the same text.
		/// </summary>
		public virtual TextContent GetCopy()
		{
			return new TextContent(this.text);
		}

		/// <summary>
		/// Replaces a text code with a value.
		/// </summary>
		public virtual void Replace(string code, string value)
		{
			if(!string.IsNullOrEmpty(code))
			{
				this.text = this.text.Replace(code, value != null ? value : "");
			}
		}

		/// <summary>
		/// Replaces the content's text codes: &lt;name&gt;, &lt;shortname&gt;, &lt;description&gt;,
		/// &lt;icon&gt; and &lt;customcontent=KEY&gt;.
		/// </summary>
		public virtual void ReplaceContent(IContent content)
		{
			if(content == null)
			{
				return;
			}
			this.Replace("<name>", content.GetName());
			this.Replace("<shortname>", content.GetShortName());
			this.Replace("<description>", content.GetDescription());
			this.Replace("<icon>", content.GetIconTextCode());
			const string custom = "<customcontent=";
			int index = this.text.IndexOf(custom, System.StringComparison.Ordinal);
			while(index >= 0)
			{
				int end = this.text.IndexOf('>', index + custom.Length);
				if(end < 0)
				{
					break;
				}
				string key = this.text.Substring(index + custom.Length, end - index - custom.Length);
				string value = content.GetCustomContent(key);
				if(value == null)
				{
					value = "";
				}
				this.text = this.text.Substring(0, index) + value + this.text.Substring(end + 1);
				index = this.text.IndexOf(custom, index + value.Length, System.StringComparison.Ordinal);
			}
		}

		public static implicit operator string(TextContent content)
		{
			return content != null ? content.text : "";
		}

		public static implicit operator TextContent(string text)
		{
			return new TextContent(text);
		}

		public override string ToString()
		{
			return this.text;
		}
	}

	/// <summary>
	/// An image: sprite or texture.
	/// </summary>
	public class ImageContent : BaseData
	{
		[EditorHelp("Sprite", "The sprite of the image.", "")]
		public Sprite sprite;

		[EditorHelp("Texture", "The texture of the image.", "")]
		public Texture texture;

		public ImageContent()
		{
		}
	}

	/// <summary>
	/// An icon: an image and the text code that shows it in texts.
	/// </summary>
	public class IconContent : BaseData
	{
		public ImageContent image = new ImageContent();

		[EditorHelp("Icon Text Code", "The text code used to display the icon in texts.", "")]
		public string textCode = "";

		public IconContent()
		{
		}
	}

	/// <summary>
	/// A text with an image.
	/// </summary>
	public class TextImageContent : TextContent
	{
		public ImageContent image = new ImageContent();

		public TextImageContent()
		{
		}

		public TextImageContent(string text) : base(text)
		{
		}

		public override TextContent GetCopy()
		{
			TextImageContent copy = new TextImageContent(this.text);
			copy.image = this.image;
			return copy;
		}
	}

	/// <summary>
	/// Name, short name, description and icon of a language.
	/// </summary>
	public class ContentInformation : BaseData
	{
		[EditorHelp("Name", "The name.", "")]
		public TextContent name = new TextContent();

		[EditorHelp("Use Short Name", "Use a short name, else the name is used as short name.", "")]
		public bool useShortName = false;

		[EditorHelp("Short Name", "The short name.", "")]
		public TextContent shortName = new TextContent();

		[EditorHelp("Description", "The description.", "")]
		public TextContent description = new TextContent();

		public IconContent icon = new IconContent();

		public ContentInformation()
		{
		}

		public ContentInformation(string name)
		{
			this.name = new TextContent(name);
		}

		/// <summary>
		/// The short name, or the name if no short name is used.
		/// </summary>
		public virtual string ShortName
		{
			get { return this.useShortName ? (string)this.shortName : (string)this.name; }
		}

		public override string ToString()
		{
			return this.name;
		}
	}

	/// <summary>
	/// Custom content by key.
	/// </summary>
	public class CustomContentInformation : BaseData
	{
		[EditorHelp("Content Key", "The key used to find the custom content.", "")]
		public string contentKey = "";

		public LanguageData<TextContent> content = new LanguageData<TextContent>();

		public CustomContentInformation()
		{
		}

		/// <summary>
		/// The custom content of the key in a list, or "".
		/// </summary>
		public static string Get(string contentKey, CustomContentInformation[] list)
		{
			if(list != null)
			{
				for(int i = 0; i < list.Length; i++)
				{
					if(list[i] != null && list[i].contentKey == contentKey)
					{
						return list[i].content.Current;
					}
				}
			}
			return "";
		}
	}

	/// <summary>
	/// Content information in all languages, with custom content.
	/// </summary>
	public class LanguageContentInformation : BaseData, IContent
	{
		public LanguageData<ContentInformation> languageContent = new LanguageData<ContentInformation>();

		public CustomContentInformation[] customContent = new CustomContentInformation[0];

		public LanguageContentInformation()
		{
		}

		public LanguageContentInformation(string name)
		{
			this.languageContent = new LanguageData<ContentInformation>(new ContentInformation(name));
		}

		public virtual int ID
		{
			get { return -1; }
		}

		public virtual string GetName()
		{
			return this.languageContent.Current.name;
		}

		public virtual string GetShortName()
		{
			return this.languageContent.Current.ShortName;
		}

		public virtual string GetDescription()
		{
			return this.languageContent.Current.description;
		}

		public virtual Sprite GetIconSprite()
		{
			return this.languageContent.Current.icon.image.sprite;
		}

		public virtual Texture GetIconTexture()
		{
			return this.languageContent.Current.icon.image.texture;
		}

		public virtual string GetIconTextCode()
		{
			return this.languageContent.Current.icon.textCode;
		}

		public virtual string GetCustomContent(string contentKey)
		{
			return CustomContentInformation.Get(contentKey, this.customContent);
		}

		public override string ToString()
		{
			return this.GetName();
		}
	}

	/// <summary>
	/// Optionally overrides name, short name, description, icon and custom content of a content.
	/// </summary>
	public class OverrideLanguageContent : BaseData
	{
		[EditorHelp("Own Name", "Override the name.", "")]
		public bool ownName = false;

		[EditorCondition("ownName", true)]
		[EditorEndCondition]
		public LanguageData<TextContent> name = new LanguageData<TextContent>();

		[EditorHelp("Own Short Name", "Override the short name.", "")]
		public bool ownShortName = false;

		[EditorCondition("ownShortName", true)]
		[EditorEndCondition]
		public LanguageData<TextContent> shortName = new LanguageData<TextContent>();

		[EditorHelp("Own Description", "Override the description.", "")]
		public bool ownDescription = false;

		[EditorCondition("ownDescription", true)]
		[EditorEndCondition]
		public LanguageData<TextContent> description = new LanguageData<TextContent>();

		[EditorHelp("Own Icon", "Override the icon.", "")]
		public bool ownIcon = false;

		[EditorCondition("ownIcon", true)]
		[EditorEndCondition]
		public LanguageData<IconContent> icon = new LanguageData<IconContent>();

		[EditorArray("Add Custom Content", "Adds custom content that overrides the content's custom content of the same key.", "",
			"Remove", "Removes this custom content.", "")]
		public CustomContentInformation[] customContent = new CustomContentInformation[0];

		public OverrideLanguageContent()
		{
		}

		/// <summary>
		/// The overriding name, or the given name if it isn't overridden.
		/// </summary>
		public virtual string GetName(string name)
		{
			return this.ownName ? (string)this.name.Current : name;
		}

		/// <summary>
		/// The overriding short name, or the given short name if it isn't overridden.
		/// </summary>
		public virtual string GetShortName(string shortName)
		{
			return this.ownShortName ? (string)this.shortName.Current : shortName;
		}

		/// <summary>
		/// The overriding description, or the given description if it isn't overridden.
		/// </summary>
		public virtual string GetDescription(string description)
		{
			return this.ownDescription ? (string)this.description.Current : description;
		}

		/// <summary>
		/// The overriding custom content of the key, else the custom content of the key in the given list.
		/// </summary>
		public virtual string GetCustomContent(string contentKey, CustomContentInformation[] customContent)
		{
			if(this.customContent != null)
			{
				for(int i = 0; i < this.customContent.Length; i++)
				{
					if(this.customContent[i] != null && this.customContent[i].contentKey == contentKey)
					{
						return this.customContent[i].content.Current;
					}
				}
			}
			return CustomContentInformation.Get(contentKey, customContent);
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The used language and the dialogue to choose it; keeps its state, the UI shows nothing here.
	/// </summary>
	public class LanguageControl : BaseData
	{
		private static int current = 0;

		[EditorHelp("Language Count", "The number of available languages.", "")]
		public int languageCount = 1;

		protected Notify acceptCallback;

		protected Notify cancelCallback;

		protected int inputID = 0;

		protected bool isOpen = false;

		public LanguageControl()
		{
		}

		/// <summary>
		/// Index of the used language.
		/// </summary>
		public static int Current
		{
			get { return LanguageControl.current; }
			set { LanguageControl.current = value >= 0 ? value : 0; }
		}

		public virtual bool IsOpen
		{
			get { return this.isOpen; }
		}

		/// <summary>
		/// Shows the language dialogue.
		/// </summary>
		public virtual void Show(Notify accepted, Notify canceled, int inputID)
		{
			this.acceptCallback = accepted;
			this.cancelCallback = canceled;
			this.inputID = inputID;
			this.isOpen = true;
		}

		/// <summary>
		/// Selects a language and closes the dialogue.
		/// </summary>
		public virtual void Select(int index)
		{
			if(this.isOpen && index >= 0 && index < this.languageCount)
			{
				LanguageControl.Current = index;
				this.isOpen = false;
				if(this.acceptCallback != null)
				{
					this.acceptCallback();
				}
			}
		}

		/// <summary>
		/// Closes the dialogue without choosing.
		/// </summary>
		public virtual void Cancel()
		{
			if(this.isOpen)
			{
				this.isOpen = false;
				if(this.cancelCallback != null)
				{
					this.cancelCallback();
				}
			}
		}
	}
}

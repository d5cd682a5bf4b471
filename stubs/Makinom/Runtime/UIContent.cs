// Stand-in for the base framework (VeldaRia.Makinom): the contents shown by UI boxes and HUDs:
// texts with text codes, contents (text, icon, portrait), inputs (buttons and value inputs) and
// the settings that create them. The contents keep their texts and values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A text with text codes that are replaced (e.g. &lt;name&gt; by a content's name).
	/// </summary>
	public class UIText
	{
		/// <summary>
		/// The text.
		/// </summary>
		public string text = "";

		/// <summary>
		/// The texture shown with the text, or null.
		/// </summary>
		public Texture texture;

		/// <summary>
		/// The sprite shown with the text, or null.
		/// </summary>
		public Sprite sprite;

		/// <summary>
		/// A HUD shown with the text (e.g. for a UI key), or null.
		/// </summary>
		public UIHUD hud;

		public UIText()
		{
		}

		public UIText(string text)
		{
			this.text = text != null ? text : "";
		}

		/// <summary>
		/// A text for a call: the variable text codes are replaced with the call's or the given variables.
		/// </summary>
		public UIText(string text, IDataCall call, object actor, VariableHandler variables)
		{
			this.text = text != null ? text : "";
			this.ReplaceSpecials(variables != null ? variables : (call != null ? call.Variables : null));
		}

		/// <summary>
		/// The text.
		/// </summary>
		public string Text
		{
			get { return this.text; }
			set { this.text = value != null ? value : ""; }
		}

		/// <summary>
		/// True when the text is empty.
		/// </summary>
		public bool IsEmpty
		{
			get { return string.IsNullOrEmpty(this.text) && this.texture == null && this.sprite == null; }
		}

		/// <summary>
		/// True when the text contains a text.
		/// </summary>
		public bool Contains(string value)
		{
			return value != null && this.text.Contains(value);
		}

		/// <summary>
		/// Replaces a text code.
		/// </summary>
		public void Replace(string code, string value)
		{
			if(!string.IsNullOrEmpty(code))
			{
				this.text = this.text.Replace(code, value != null ? value : "");
			}
		}

		/// <summary>
		/// Replaces a text code with a content's text.
		/// </summary>
		public void Replace(string code, UI.UIContent value)
		{
			this.Replace(code, value != null ? value.mainContent.text : "");
		}

		/// <summary>
		/// Replaces the text codes of a content's name, short name, description, icon and custom
		/// content (&lt;customCode KEY&gt;), and the same of the content's type.
		/// </summary>
		public void ReplaceContent(IContent content, string nameCode = "<name>", string shortNameCode = "<shortname>",
			string descriptionCode = "<description>", string iconCode = "<icon>", string customCode = "<customcontent=",
			string typeNameCode = "<typename>", string typeShortNameCode = "<typeshortname>",
			string typeDescriptionCode = "<typedescription>", string typeIconCode = "<typeicon>",
			string typeCustomCode = "<typecustomcontent=")
		{
			ITypeContent typed = content as ITypeContent;
			this.ReplaceContent(content, typed != null ? typed.GetTypeContent() : null, nameCode, shortNameCode,
				descriptionCode, iconCode, customCode, typeNameCode, typeShortNameCode, typeDescriptionCode,
				typeIconCode, typeCustomCode);
		}

		/// <summary>
		/// Replaces the text codes of a content, and the type codes with the given type content
		/// (e.g. a type and its parent type).
		/// </summary>
		public void ReplaceContent(IContent content, IContent type, string nameCode = "<name>",
			string shortNameCode = "<shortname>", string descriptionCode = "<description>", string iconCode = "<icon>",
			string customCode = "<customcontent=", string typeNameCode = "<typename>",
			string typeShortNameCode = "<typeshortname>", string typeDescriptionCode = "<typedescription>",
			string typeIconCode = "<typeicon>", string typeCustomCode = "<typecustomcontent=")
		{
			this.Replace(nameCode, content != null ? content.GetName() : "");
			this.Replace(shortNameCode, content != null ? content.GetShortName() : "");
			this.Replace(descriptionCode, content != null ? content.GetDescription() : "");
			this.Replace(iconCode, content != null ? content.GetIconTextCode() : "");
			this.ReplaceCustom(customCode, content);
			this.Replace(typeNameCode, type != null ? type.GetName() : "");
			this.Replace(typeShortNameCode, type != null ? type.GetShortName() : "");
			this.Replace(typeDescriptionCode, type != null ? type.GetDescription() : "");
			this.Replace(typeIconCode, type != null ? type.GetIconTextCode() : "");
			this.ReplaceCustom(typeCustomCode, type);
		}

		/// <summary>
		/// Replaces the custom content codes (&lt;prefixKEY&gt;) with a content's custom content of the key.
		/// </summary>
		private void ReplaceCustom(string prefix, IContent content)
		{
			if(string.IsNullOrEmpty(prefix))
			{
				return;
			}
			int index = this.text.IndexOf(prefix);
			while(index >= 0)
			{
				int end = this.text.IndexOf('>', index);
				if(end < 0)
				{
					break;
				}
				string key = this.text.Substring(index + prefix.Length, end - index - prefix.Length).Trim('"');
				string value = content != null ? content.GetCustomContent(key) : "";
				if(value == null)
				{
					value = "";
				}
				this.text = this.text.Substring(0, index) + value + this.text.Substring(end + 1);
				index = this.text.IndexOf(prefix, index + value.Length);
			}
		}

		/// <summary>
		/// Replaces the special text codes: the global variables (&lt;var=key&gt;), the local
		/// variables (&lt;localvar=key&gt;) and the extensions' codes.
		/// </summary>
		public void ReplaceSpecials(VariableHandler variables)
		{
			this.ReplaceVariables("<var=", Maki.Game.Variables);
			if(variables != null)
			{
				this.ReplaceVariables("<localvar=", variables);
			}
			for(int i = 0; i < MakiExtensionCalls.TextHelper_ReplaceTextSpecials.Count; i++)
			{
				MakiExtensionCalls.TextHelper_ReplaceTextSpecials[i](this, variables);
			}
		}

		private void ReplaceVariables(string code, VariableHandler variables)
		{
			int index = this.text.IndexOf(code);
			while(index >= 0)
			{
				int end = this.text.IndexOf('>', index);
				if(end < 0)
				{
					break;
				}
				string key = this.text.Substring(index + code.Length, end - index - code.Length);
				string value = variables.ContainsString(key) ? variables.GetString(key) :
					variables.ContainsInt(key) ? variables.GetInt(key).ToString() :
					variables.ContainsFloat(key) ? variables.GetFloat(key).ToString() :
					variables.ContainsBool(key) ? variables.GetBool(key).ToString() : "";
				this.text = this.text.Substring(0, index) + value + this.text.Substring(end + 1);
				index = this.text.IndexOf(code, index + value.Length);
			}
		}

		/// <summary>
		/// Replaces the codes of a prefix and a key (&lt;prefixKEY&gt;) with a content's text of the key.
		/// </summary>
		public void ReplaceKeyed(string prefix, UI.UIContent source)
		{
			int index = this.text.IndexOf(prefix);
			while(index >= 0)
			{
				int end = this.text.IndexOf('>', index);
				if(end < 0)
				{
					break;
				}
				string key = this.text.Substring(index + prefix.Length, end - index - prefix.Length);
				UIText keyed;
				string value = source != null && source.keyedContent.TryGetValue(key, out keyed) && keyed != null ? keyed.text : "";
				this.text = this.text.Substring(0, index) + value + this.text.Substring(end + 1);
				index = this.text.IndexOf(prefix, index + value.Length);
			}
		}

		/// <summary>
		/// Takes the icon of a content as texture and sprite.
		/// </summary>
		public void UseContentIcons(IContent content)
		{
			if(content != null)
			{
				this.texture = content.GetIconTexture();
				this.sprite = content.GetIconSprite();
			}
		}

		public static implicit operator UIText(string text)
		{
			return new UIText(text);
		}

		public static implicit operator UIText(TextContent content)
		{
			return new UIText(content != null ? content.text : "");
		}

		public static implicit operator string(UIText text)
		{
			return text != null ? text.text : "";
		}

		public override string ToString()
		{
			return this.text;
		}
	}
}

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A content shown in a UI box or HUD: a main text, an icon and a portrait.
	/// </summary>
	public class UIContent : IContent
	{
		/// <summary>
		/// The main text.
		/// </summary>
		public UIText mainContent = new UIText();

		/// <summary>
		/// Additional texts (e.g. info and sub texts).
		/// </summary>
		public List<UIText> additionalContent = new List<UIText>();

		/// <summary>
		/// Additional texts by key (e.g. for &lt;additionalcontent=KEY&gt;).
		/// </summary>
		public Dictionary<string, UIText> keyedContent = new Dictionary<string, UIText>();

		/// <summary>
		/// The content the texts come from, or null.
		/// </summary>
		public IContent Content;

		/// <summary>
		/// The portrait, or null.
		/// </summary>
		public UIPortrait Portrait;

		/// <summary>
		/// The object the content belongs to (e.g. a combatant).
		/// </summary>
		public object SchematicContext;

		/// <summary>
		/// The content can be used.
		/// </summary>
		public bool IsActive = true;

		public UIContent()
		{
		}

		public UIContent(string text)
		{
			this.mainContent = new UIText(text);
		}

		public UIContent(UIText text)
		{
			this.mainContent = text != null ? text : new UIText();
		}

		public UIContent(IContent content)
		{
			this.Content = content;
			if(content != null)
			{
				this.mainContent = new UIText(content.GetName());
				this.mainContent.UseContentIcons(content);
			}
		}

		/// <summary>
		/// The main text.
		/// </summary>
		public string Text
		{
			get { return this.mainContent.text; }
		}

		/// <summary>
		/// True when the content has no text or icon.
		/// </summary>
		public bool IsEmpty
		{
			get { return this.mainContent.IsEmpty && this.additionalContent.Count == 0; }
		}

		/// <summary>
		/// The number of texts.
		/// </summary>
		public int Count
		{
			get { return 1 + this.additionalContent.Count; }
		}

		/// <summary>
		/// Replaces a text code in all texts.
		/// </summary>
		public void Replace(string code, string value)
		{
			this.mainContent.Replace(code, value);
			for(int i = 0; i < this.additionalContent.Count; i++)
			{
				this.additionalContent[i].Replace(code, value);
			}
		}

		/// <summary>
		/// Replaces a text code in all texts with a content's text.
		/// </summary>
		public void Replace(string code, UIContent value)
		{
			this.Replace(code, value != null ? value.mainContent.text : "");
		}

		/// <summary>
		/// Replaces the text codes of a content (and its type) in all texts.
		/// </summary>
		public void ReplaceContent(IContent content, string nameCode = "<name>", string shortNameCode = "<shortname>",
			string descriptionCode = "<description>", string iconCode = "<icon>", string customCode = "<customcontent=",
			string typeNameCode = "<typename>", string typeShortNameCode = "<typeshortname>",
			string typeDescriptionCode = "<typedescription>", string typeIconCode = "<typeicon>",
			string typeCustomCode = "<typecustomcontent=")
		{
			this.mainContent.ReplaceContent(content, nameCode, shortNameCode, descriptionCode, iconCode, customCode,
				typeNameCode, typeShortNameCode, typeDescriptionCode, typeIconCode, typeCustomCode);
			for(int i = 0; i < this.additionalContent.Count; i++)
			{
				this.additionalContent[i].ReplaceContent(content, nameCode, shortNameCode, descriptionCode, iconCode, customCode,
					typeNameCode, typeShortNameCode, typeDescriptionCode, typeIconCode, typeCustomCode);
			}
		}

		/// <summary>
		/// Replaces the text codes of a content in all texts, the type codes with the given type content.
		/// </summary>
		public void ReplaceContent(IContent content, IContent type)
		{
			this.mainContent.ReplaceContent(content, type);
			for(int i = 0; i < this.additionalContent.Count; i++)
			{
				this.additionalContent[i].ReplaceContent(content, type);
			}
		}

		/// <summary>
		/// Inserts a text at the start of the main text.
		/// </summary>
		public void Insert(string text)
		{
			this.mainContent.text = (text != null ? text : "") + this.mainContent.text;
		}

		/// <summary>
		/// Adds another content's text to the main text, after a separator.
		/// </summary>
		public void Add(UIContent other, string separator)
		{
			if(other != null)
			{
				this.mainContent.text += (this.mainContent.text.Length > 0 ? separator : "") + other.mainContent.text;
			}
		}

		/// <summary>
		/// The ID of the content (-1: the UI content isn't a data's content).
		/// </summary>
		public int ID
		{
			get { return this.Content != null ? this.Content.ID : -1; }
		}

		public string GetName()
		{
			return this.mainContent.text;
		}

		public string GetShortName()
		{
			return this.Content != null ? this.Content.GetShortName() : this.mainContent.text;
		}

		public virtual string GetDescription()
		{
			return this.Content != null ? this.Content.GetDescription() : "";
		}

		public Sprite GetIconSprite()
		{
			return this.mainContent.sprite;
		}

		public Texture GetIconTexture()
		{
			return this.mainContent.texture;
		}

		public string GetIconTextCode()
		{
			return this.Content != null ? this.Content.GetIconTextCode() : "";
		}

		public string GetCustomContent(string contentKey)
		{
			UIText keyed;
			return this.keyedContent.TryGetValue(contentKey, out keyed) && keyed != null ? keyed.text :
				(this.Content != null ? this.Content.GetCustomContent(contentKey) : "");
		}

		public static implicit operator UIContent(UIText text)
		{
			return text != null ? new UIContent(text) : null;
		}

		public static implicit operator UIContent(string text)
		{
			return text != null ? new UIContent(text) : null;
		}

		public static explicit operator UIText(UIContent content)
		{
			return content != null ? content.mainContent : null;
		}

		/// <summary>
		/// Replaces the codes of a prefix and a key (e.g. &lt;additionalcontent=KEY&gt;) with the
		/// source's additional text of the key.
		/// </summary>
		public void ReplaceAdditionalContent(UIContent source, string prefix)
		{
			this.mainContent.ReplaceKeyed(prefix, source);
			for(int i = 0; i < this.additionalContent.Count; i++)
			{
				this.additionalContent[i].ReplaceKeyed(prefix, source);
			}
		}

		/// <summary>
		/// Takes the icon of a content.
		/// </summary>
		public void UseContentIcons(IContent content)
		{
			this.mainContent.UseContentIcons(content);
		}

		/// <summary>
		/// Adds an additional text.
		/// </summary>
		public void Add(UIText text)
		{
			if(text != null)
			{
				this.additionalContent.Add(text);
			}
		}

		public override string ToString()
		{
			return this.mainContent.text;
		}
	}

	/// <summary>
	/// An input of a UI box (a button or a value input).
	/// </summary>
	public class UIInputContent : UIContent
	{
		/// <summary>
		/// The tooltip of the input, or null.
		/// </summary>
		public IContent Tooltip;

		/// <summary>
		/// The content dragged from the input, or null.
		/// </summary>
		public object DragContent;

		/// <summary>
		/// The description shown for the input.
		/// </summary>
		public UIText Description = new UIText();

		/// <summary>
		/// The input's highlight color.
		/// </summary>
		public Color HighlightColor = Color.white;

		/// <summary>
		/// The input can be dragged.
		/// </summary>
		public bool IsDragable = false;

		/// <summary>
		/// The input can be dragged while inactive.
		/// </summary>
		public bool DragInactive = false;

		/// <summary>
		/// Clicks needed to start a drag (0: none).
		/// </summary>
		public int ClickDragCount = 0;

		/// <summary>
		/// Sorting by drag is blocked.
		/// </summary>
		public bool BlockDragSort = false;

		/// <summary>
		/// Called when the input's active state changed (e.g. by its input component).
		/// </summary>
		public Notify ActiveStateCallback;

		/// <summary>
		/// The input is hidden.
		/// </summary>
		public bool IsHidden = false;

		/// <summary>
		/// Fired when the input's content or value changed.
		/// </summary>
		public event Notify Changed;

		/// <summary>
		/// Fires the changed event.
		/// </summary>
		public void FireChanged()
		{
			if(this.Changed != null)
			{
				this.Changed();
			}
		}

		/// <summary>
		/// Sets the input's value back to its initial value (inputs without a value keep their content).
		/// </summary>
		public virtual void ResetValue()
		{
			this.FireChanged();
		}

		public UIInputContent()
		{
		}

		public UIInputContent(string text) : base(text)
		{
		}

		public UIInputContent(UIText text) : base(text)
		{
		}

		public UIInputContent(IContent content) : base(content)
		{
		}

		/// <summary>
		/// True when the input can be dragged now.
		/// </summary>
		public bool CanDrag
		{
			get { return this.IsDragable && (this.IsActive || this.DragInactive) && this.DragContent != null; }
		}

		/// <summary>
		/// The description of the input.
		/// </summary>
		public override string GetDescription()
		{
			return this.Description != null ? this.Description.text : "";
		}
	}

	/// <summary>
	/// A button input.
	/// </summary>
	public class UIButtonInputContent : UIInputContent
	{
		/// <summary>
		/// The shortcut the button shows, or null.
		/// </summary>
		public object Shortcut;

		public UIButtonInputContent()
		{
		}

		public UIButtonInputContent(string text) : base(text)
		{
		}

		public UIButtonInputContent(UIText text) : base(text)
		{
		}

		public UIButtonInputContent(IContent content) : base(content)
		{
		}
	}

	/// <summary>
	/// A value input: its value, the value it started with, and its range.
	/// </summary>
	public abstract class UIValueInputContent<T> : UIInputContent
	{
		/// <summary>
		/// The value.
		/// </summary>
		protected T value;

		/// <summary>
		/// The value it started with.
		/// </summary>
		protected T initialValue;

		public UIValueInputContent()
		{
		}

		public UIValueInputContent(string text) : base(text)
		{
		}

		public UIValueInputContent(T value, UIText mainContent, UIText description) : base(mainContent)
		{
			this.value = value;
			this.initialValue = value;
			this.Description = description != null ? description : new UIText();
		}

		/// <summary>
		/// The value.
		/// </summary>
		public virtual T Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		/// <summary>
		/// The value it started with.
		/// </summary>
		public T InitialValue
		{
			get { return this.initialValue; }
			set { this.initialValue = value; }
		}

		/// <summary>
		/// Sets the value and the initial value.
		/// </summary>
		public virtual void InitValue(T value)
		{
			this.value = value;
			this.initialValue = value;
		}

		/// <summary>
		/// Sets the value back to the initial value.
		/// </summary>
		public override void ResetValue()
		{
			this.value = this.initialValue;
			this.FireChanged();
		}
	}

	/// <summary>
	/// An int value input: changes in steps within a range.
	/// </summary>
	public class UIIntInputContent : UIValueInputContent<int>
	{
		/// <summary>
		/// The lowest value.
		/// </summary>
		protected int minValue = int.MinValue;

		/// <summary>
		/// The highest value.
		/// </summary>
		protected int maxValue = int.MaxValue;

		/// <summary>
		/// The lowest value that can really be used (the input shows down to minValue).
		/// </summary>
		protected int realMinValue = int.MinValue;

		/// <summary>
		/// The highest value that can really be used.
		/// </summary>
		protected int realMaxValue = int.MaxValue;

		/// <summary>
		/// The change of a horizontal input.
		/// </summary>
		protected int changeHorizontal = 1;

		/// <summary>
		/// The change of a vertical input (0: none).
		/// </summary>
		public int ChangeVertical = 0;

		/// <summary>
		/// The value loops at the ends with horizontal input.
		/// </summary>
		public bool LoopHorizontal = false;

		/// <summary>
		/// The value loops at the ends with vertical input.
		/// </summary>
		public bool LoopVertical = false;

		/// <summary>
		/// The number format of the value.
		/// </summary>
		public string Formatting = "";

		public UIIntInputContent()
		{
		}

		public UIIntInputContent(string text) : base(text)
		{
		}

		public UIIntInputContent(int value, UIText mainContent, UIText description) : base(value, mainContent, description)
		{
		}

		/// <summary>
		/// The lowest value.
		/// </summary>
		public int MinValue
		{
			get { return this.minValue; }
		}

		/// <summary>
		/// The highest value.
		/// </summary>
		public int MaxValue
		{
			get { return this.maxValue; }
		}

		/// <summary>
		/// Sets the value, its range and its change.
		/// </summary>
		public virtual void InitValue(int value, int minimumValue, int maximumValue, int change)
		{
			this.InitValue(value, minimumValue, minimumValue, maximumValue, maximumValue, change);
		}

		/// <summary>
		/// Sets the value, its shown and real range and its change.
		/// </summary>
		public virtual void InitValue(int value, int minimumValue, int realMinimumValue, int maximumValue, int realMaximumValue, int change)
		{
			this.minValue = minimumValue;
			this.realMinValue = realMinimumValue;
			this.maxValue = maximumValue;
			this.realMaxValue = realMaximumValue;
			this.changeHorizontal = change;
			this.InitValue(Mathf.Clamp(value, realMinimumValue, realMaximumValue));
		}

	}

	/// <summary>
	/// A float value input: changes in steps within a range.
	/// </summary>
	public class UIFloatInputContent : UIValueInputContent<float>
	{
		/// <summary>
		/// The lowest value.
		/// </summary>
		protected float minValue = float.MinValue;

		/// <summary>
		/// The highest value.
		/// </summary>
		protected float maxValue = float.MaxValue;

		/// <summary>
		/// The change of a horizontal input.
		/// </summary>
		protected float changeHorizontal = 1;

		/// <summary>
		/// The value loops at the ends with horizontal input.
		/// </summary>
		public bool LoopHorizontal = false;

		/// <summary>
		/// The number format of the value.
		/// </summary>
		public string Formatting = "";

		public UIFloatInputContent()
		{
		}

		public UIFloatInputContent(string text) : base(text)
		{
		}

		public UIFloatInputContent(float value, UIText mainContent, UIText description) : base(value, mainContent, description)
		{
		}

		/// <summary>
		/// Sets the value, its range and its change.
		/// </summary>
		public virtual void InitValue(float value, float minimumValue, float maximumValue, float change)
		{
			this.minValue = minimumValue;
			this.maxValue = maximumValue;
			this.changeHorizontal = change;
			this.InitValue(Mathf.Clamp(value, minimumValue, maximumValue));
		}

	}

	/// <summary>
	/// A bool value input.
	/// </summary>
	public class UIBoolInputContent : UIValueInputContent<bool>
	{
		public UIBoolInputContent()
		{
		}

		public UIBoolInputContent(string text) : base(text)
		{
		}

		public UIBoolInputContent(bool value, UIText mainContent, UIText description) : base(value, mainContent, description)
		{
		}
	}

	/// <summary>
	/// A string value input.
	/// </summary>
	public class UIStringInputContent : UIValueInputContent<string>
	{
		public UIStringInputContent()
		{
		}

		public UIStringInputContent(string text) : base(text)
		{
		}

		public UIStringInputContent(string value, UIText mainContent, UIText description) : base(value, mainContent, description)
		{
		}
	}

	/// <summary>
	/// The text of a button in the settings.
	/// </summary>
	public class ContentInput : BaseData
	{
		/// <summary>
		/// The button's text.
		/// </summary>
		public LanguageData<TextContent> content = new LanguageData<TextContent>();

		public ContentInput()
		{
		}

		public ContentInput(string text)
		{
			this.content = new LanguageData<TextContent>(new TextContent(text));
		}

		/// <summary>
		/// Creates the button content.
		/// </summary>
		public UIButtonInputContent GetContent()
		{
			UIButtonInputContent button = new UIButtonInputContent(new UIText(this.content.Current));
			button.mainContent.ReplaceSpecials(null);
			return button;
		}
	}

	/// <summary>
	/// The content of a button in the settings: a text, an icon.
	/// </summary>
	public class ContentInputCustom : ContentInput
	{
		/// <summary>
		/// The button's icon.
		/// </summary>
		public AssetSource<Sprite> icon = new AssetSource<Sprite>();

		public ContentInputCustom()
		{
		}

		public ContentInputCustom(string text) : base(text)
		{
		}

		/// <summary>
		/// Creates the button content.
		/// </summary>
		public new UIButtonInputContent GetContent()
		{
			UIButtonInputContent button = base.GetContent();
			button.mainContent.sprite = this.icon.StoredAsset;
			return button;
		}
	}

	/// <summary>
	/// The content of a custom button in the settings.
	/// </summary>
	public class ContentButtonCustom : ContentInputCustom
	{
		public ContentButtonCustom()
		{
		}

		public ContentButtonCustom(string text) : base(text)
		{
		}
	}

	/// <summary>
	/// How a button shows a content: a text with the content's text codes.
	/// </summary>
	public class ButtonContentLayout : BaseData
	{
		/// <summary>
		/// The button's text, &lt;name&gt;, &lt;shortname&gt;, &lt;description&gt; and &lt;icon&gt;
		/// are replaced by the content's.
		/// </summary>
		public LanguageData<TextContent> content = new LanguageData<TextContent>(new TextContent("<name>"));

		/// <summary>
		/// Shows the content's icon.
		/// </summary>
		public bool useIcon = true;

		/// <summary>
		/// Lays out a button: shows the icon of its content when used.
		/// </summary>
		public virtual UIButtonInputContent GetContent(UIButtonInputContent button)
		{
			if(button != null && this.useIcon && button.Content != null)
			{
				button.mainContent.UseContentIcons(button.Content);
			}
			return button;
		}

		/// <summary>
		/// Creates the button content of a content.
		/// </summary>
		public UIButtonInputContent GetContent(IContent content)
		{
			UIButtonInputContent button = new UIButtonInputContent(new UIText(this.content.Current));
			button.Content = content;
			button.mainContent.ReplaceContent(content);
			if(this.useIcon)
			{
				button.mainContent.UseContentIcons(content);
			}
			return button;
		}
	}

	/// <summary>
	/// How a button shows a content, with a layout type for its texts.
	/// </summary>
	public class ButtonContentLayout<T> : ButtonContentLayout
	{
	}

	/// <summary>
	/// A content with a text: a title or message of a UI box.
	/// </summary>
	public class ContentWithHUD : BaseData
	{
		/// <summary>
		/// The text.
		/// </summary>
		public LanguageData<TextContent> content = new LanguageData<TextContent>();

		public ContentWithHUD()
		{
		}

		public ContentWithHUD(string text)
		{
			this.content = new LanguageData<TextContent>(new TextContent(text));
		}

		/// <summary>
		/// Creates the content.
		/// </summary>
		public UIContent GetContent()
		{
			return new UIContent(new UIText(this.content.Current));
		}

		/// <summary>
		/// Creates the content with the text codes of a user (when it is a content) replaced.
		/// </summary>
		public UIContent GetContent(object user)
		{
			return this.GetContent<UIContent>(user);
		}

		/// <summary>
		/// Creates the content as a kind of content, with the text codes of a user replaced.
		/// </summary>
		public T GetContent<T>(object user) where T : UIContent, new()
		{
			T result = new T();
			result.mainContent = new UIText(this.content.Current);
			IContent content = user as IContent;
			if(content != null)
			{
				result.Content = content;
				result.ReplaceContent(content);
			}
			return result;
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A portrait shown with a content (an image or a content's portrait).
	/// </summary>
	public class UIPortrait
	{
		/// <summary>
		/// The portrait.
		/// </summary>
		public IPortrait Portrait;

		/// <summary>
		/// The image, or null.
		/// </summary>
		public Texture Image;

		/// <summary>
		/// The additional portraits shown with it.
		/// </summary>
		public List<UIPortrait> AdditionalPortraits = new List<UIPortrait>();

		public UIPortrait(IPortrait portrait)
		{
			this.Portrait = portrait;
		}

		public UIPortrait(Texture image)
		{
			this.Image = image;
		}

		/// <summary>
		/// The additional portraits by content ID.
		/// </summary>
		public Dictionary<string, IPortrait> AdditionalByID = new Dictionary<string, IPortrait>();

		/// <summary>
		/// Adds an additional portrait.
		/// </summary>
		public void AddAdditionalPortrait(UIPortrait portrait)
		{
			if(portrait != null)
			{
				this.AdditionalPortraits.Add(portrait);
			}
		}

		/// <summary>
		/// Adds an additional portrait shown for a content ID.
		/// </summary>
		public void AddAdditionalPortrait(string contentID, IPortrait portrait)
		{
			if(portrait != null)
			{
				this.AdditionalByID[contentID != null ? contentID : ""] = portrait;
			}
		}
	}
}

using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;

	/// <summary>
	/// Base dropdown option.
	/// </summary>
	[System.Serializable()]
	public class BaseDropdownOption : BaseData
	{
		public LanguageData<TextImageContent> optionContent = new LanguageData<TextImageContent>();

		/// <summary>
		/// Gets the content.
		/// </summary>
		public virtual IContent GetContent()
		{
			// The cast assumes the current language entry is a UIText; any other content type
			// throws an InvalidCastException here.
			UIText uiText = this.optionContent.Current;
			// Tooltip title and text slots are passed empty; only the label text, sprite and
			// texture carry over.
			return new TooltipContent(uiText.Text, "", "", uiText.sprite, uiText.texture);
		}
	}

	/// <summary>
	/// Generic dropdown option.
	/// </summary>
	[System.Serializable()]
	public class GenericDropdownOption<T> : BaseDropdownOption
	{
		[EditorHelp("Value", "Define the value that'll be used for this dropdown option.")]
		public T value = default(T);

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.GenericDropdownOption`1"/> class.
		/// </summary>
		public GenericDropdownOption()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.GenericDropdownOption`1"/> class.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="text">Text.</param>
		public GenericDropdownOption(T value, string text)
		{
			this.value = value;
			// Replaces the default language data so the given text becomes the option's label.
			this.optionContent = new LanguageData<TextImageContent>(new TextImageContent(text));
		}
	}
}

/*
 * Lets the player pick a screen resolution from a dropdown built from Unity's Screen.resolutions.
 * InitialValue fills the resolutions list with one entry per distinct width and height. The
 * dropdown code translates between indices into that list and currentValue, so the list must be
 * filled before GetContent runs, or the dropdown has no entries. SetValue applies the chosen size.
 * Saving stores the current screen width and height, and loading applies them at once.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Options: Changes the screen resolution via a dropdown.
	/// </summary>
	[EditorSettingInfo("Screen Resolution (Dropdown)", 
		"Changes the application's screen resolution based on a dropdown selection.\n" +
		"The available resolutions are determined by 'Screen.resolutions' (see Unity documentation for details).", 
		listName = "Graphics/Screen Resolution (Dropdown)")]
	public class ScreenResolutionDropdownOptionType : BaseValueOptionType<Resolution>
	{
		#region Attributes

		[EditorFoldout("Resolution Dropdown Option Text", 
			"Define the text and image of dropdown options representing resolutions.\n" +
			"Use <width> and <height> to add the width and height information of the resolution.")]
		[EditorEndFoldout]
		[EditorLabel("Resolution Text Codes:\n" +
		             "<width> = width, <height> = height")] //text codes
		public LanguageData<TextImageContent> optionContent =
			new LanguageData<TextImageContent>(new TextImageContent("<width> x <height>"));

		protected List<Resolution> resolutions = new List<Resolution>();

		#endregion Attributes

		#region Override Methods

		public override string ToString()
		{
			return "Screen Resolution (Dropdown)";
		}

		public override UIInputContent GetContent(OptionsMenu menu)
		{
			var list = new List<IContent>();
			for (int i = 0; i < resolutions.Count; i++)
			{
				//set text codes in the content
				var content = (UIText) this.optionContent.Current;
				content.Replace("<width>", this.resolutions[i].width.ToString());
				content.Replace("<height>", this.resolutions[i].height.ToString());

				list.Add(new TooltipContent(content.Text, "", "", content.sprite, content.texture));
			}

			var input = this.CreateContent<UIDropdownInputContent>();
			input.InitValue(this.GetCurrentIndex(), list);
			return input;
		}

		public override void UpdateContent(OptionsMenu menu, UIInputContent input)
		{
			base.UpdateContent(menu, input); //this will update the text and images, as well as hidden

			UIDropdownInputContent content = input as UIDropdownInputContent;
			if (content != null)
				content.Value = this.GetCurrentIndex();
		}

		public override void InitialValue(OptionsMenu menu)
		{
			base.InitialValue(menu);

			this.resolutions.Clear();
			var lookup = new HashSet<string>();

			// Keeps the first resolution seen for each size, so 1920x1080 listed at both 60 Hz and
			// 144 Hz gives one entry with the refresh rate that comes first in the array.
			for (int i = 0; i < Screen.resolutions.Length; i++)
			{
				string res = Screen.resolutions[i].width + "x" + Screen.resolutions[i].height;
				if (lookup.Contains(res) == false)
				{
					lookup.Add(res);
					this.resolutions.Add(Screen.resolutions[i]);
				}
			}
		}

		protected override Resolution GetValue()
		{
			// Uses the current screen or window size, not the monitor's resolution, and leaves the
			// refresh rate unset.
			return new Resolution() {width = Screen.width, height = Screen.height};
		}

		protected override void SetValue()
		{
			// Keeps the current full-screen mode and the monitor's current refresh rate, changing
			// only the size.
			Screen.SetResolution(this.currentValue.width, this.currentValue.height, Screen.fullScreenMode, Screen.currentResolution.refreshRate);
		}

		protected override Resolution GetInputValue(UIInputContent input)
		{
			var content = input as UIDropdownInputContent;
			if (content != null)
			{
				int index = content.Value;
				// An out-of-range index, such as from an empty list, keeps currentValue.
				if (index >= 0 && index < this.resolutions.Count)
					return this.resolutions[index];
			}

			return this.currentValue;
		}

		protected virtual int GetCurrentIndex()
		{
			for (int i = 0; i < this.resolutions.Count; i++)
			{
				if (this.resolutions[i].width == this.currentValue.width &&
				    this.resolutions[i].height == this.currentValue.height)
					return i;
			}

			// Falls back to the first entry when the current size is not in the list, for example
			// a window resized to a size the display does not report.
			return 0;
		}
		#endregion Override Methods

		#region Long-Term Saving

		public override string SaveKey
		{
			get { return "ScreenResolution"; }
		}

		public override DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("width", Screen.width);
			data.Set("height", Screen.height);
			return data;
		}

		/// <summary>
		/// Starts from the monitor's current resolution so fields other than size are filled. Width
		/// and height are seeded from it so they stay unchanged if Get leaves them untouched. The
		/// loaded size then becomes both the current and the initial value before it is applied.
		/// Null data does nothing.
		/// </summary>
		public override void LoadGame(DataObject data)
		{
			if (data != null)
			{
				this.currentValue = Screen.currentResolution;
				int width = this.currentValue.width;
				data.Get("width", ref width);
				this.currentValue.width = width;
				int height = currentValue.height;
				data.Get("height", ref height);
				this.currentValue.height = height;
				this.initialValue = this.currentValue;
				this.SetValue();
			}
		}

		#endregion Long-Term Saving
	}
}

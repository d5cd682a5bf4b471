/*
 * Turns the configured option array into a dropdown input and maps the chosen index back to a
 * value. GetContent builds one content entry per option in array order and selects
 * GetCurrentIndex, UpdateContent re-selects that index on refresh, and GetInputValue reads the
 * index back.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Generic dropdown option type.
	/// </summary>
	public abstract class GenericDropdownOptionType<T> : BaseValueOptionType<T>
	{
		[EditorArray("Add Option", "Adds an option to the dropdown.", "", "Remove", "Removes this option.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{"Option", "Define the value, text and image of the option.", ""})]
		public GenericDropdownOption<T>[] option = new GenericDropdownOption<T>[0];
		
		protected GenericDropdownOptionType()
		{
		}
		
		/// <summary>
		/// Subclasses return the position in option that matches the current value, which seeds and
		/// refreshes the dropdown selection.
		/// </summary>
		protected abstract int GetCurrentIndex();

		public override UIInputContent GetContent(OptionsMenu menu)
		{
			List<IContent> content = new List<IContent>();
			for(int i = 0; i < this.option.Length; i++)
			{
				content.Add(this.option[i].GetContent());
			}
			UIDropdownInputContent input = this.CreateContent<UIDropdownInputContent>();
			input.InitValue(this.GetCurrentIndex(), content);
			return input;
		}

		public override void UpdateContent(OptionsMenu menu, UIInputContent input)
		{
			base.UpdateContent(menu, input);
			
			UIDropdownInputContent dropdown = input as UIDropdownInputContent;
			if(dropdown != null)
			{
				dropdown.Value = this.GetCurrentIndex();
			}
		}
		
		protected override T GetInputValue(UIInputContent input)
		{
			if(input is UIDropdownInputContent)
			{
				int value = ((UIDropdownInputContent)input).Value;
				// An out-of-range index, e.g. -1 or 3 with three options, keeps currentValue
				// instead of throwing.
				if(value >= 0 && value < this.option.Length)
				{
					return this.option[value].value;
				}
			}
			return this.currentValue;
		}
	}
}

using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A dropdown input: a list of option contents, the value is the index of the selected option.
	/// </summary>
	public class UIDropdownInputContent : UIValueInputContent<int>
	{
		/// <summary>
		/// The contents of the dropdown's options.
		/// </summary>
		public List<IContent> Options = new List<IContent>();

		/// <summary>
		/// Creates a new dropdown input.
		/// </summary>
		public UIDropdownInputContent()
		{
		}

		/// <summary>
		/// Sets the options and the selected option (also as the initial value).
		/// </summary>
		/// <param name="value">The index of the selected option.</param>
		/// <param name="options">The contents of the options.</param>
		public virtual void InitValue(int value, List<IContent> options)
		{
			this.Options = options != null ? options : new List<IContent>();
			this.InitValue(value);
		}
	}
}

using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Notify the options menu to accept the changes that where made.
	/// </summary>
	[EditorSettingInfo("Accept", "Accept the changes that where made to options.", listName = "Button/Accept")]
	public class AcceptOptionType : BaseOptionType
	{
		/// <summary>
		/// Accepting closes the options menu.
		/// </summary>
		[EditorHelp("Close Menu", "Accepting closes the options menu.")]
		public bool close = true;
		
		public AcceptOptionType()
		{
		}

		public override string ToString()
		{
			return this.close ? "Accept (Close)" : "Accept";
		}
		
		/// <summary>
		/// A button has no value, so the reset key never applies to it.
		/// </summary>
		public override bool CanReset
		{
			get
			{
				return false;
			}
		}
		
		public override bool IsButton
		{
			get
			{
				return true;
			}
		}

		public override UIInputContent GetContent(OptionsMenu menu)
		{
			return this.CreateContent<UIButtonInputContent>();
		}

		/// <summary>
		/// Accepting before closing matters: Close with no follow-up menu resets any changes that
		/// haven't been accepted.
		/// </summary>
		public override void UseButton(OptionsMenu menu, UIInputContent input)
		{
			menu.AcceptChanges();
			if(this.close)
			{
				menu.Close();
			}
		}
	}
}

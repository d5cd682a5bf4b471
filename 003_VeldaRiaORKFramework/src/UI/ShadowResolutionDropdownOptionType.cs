/*
 * Offers Unity's shadow resolution as a four-entry dropdown from Low to Very High, reading and
 * writing QualitySettings.shadowResolution. The constructor fills the option array whose order
 * defines the dropdown indices, and GetCurrentIndex maps currentValue back to its index.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Options: Changes the shadow resolution via a dropdown.
	/// </summary>
	[EditorSettingInfo("Shadow Resolution (Dropdown)", 
		"Changes the shadow resolution based on a dropdown selection.",
		listName = "Graphics/Shadow Resolution (Dropdown)")]
	public class ShadowResolutionDropdownOptionType : GenericDropdownOptionType<ShadowResolution>
	{
		public override string ToString()
		{
			return "Shadow Resolution (Dropdown)";
		}

		public ShadowResolutionDropdownOptionType()
		{
			// Array order is the dropdown order: index 0 is Low and index 3 is Very High.
			this.option = new GenericDropdownOption<ShadowResolution>[]
			{
				new GenericDropdownOption<ShadowResolution>(ShadowResolution.Low, "Low"),
				new GenericDropdownOption<ShadowResolution>(ShadowResolution.Medium, "Medium"),
				new GenericDropdownOption<ShadowResolution>(ShadowResolution.High, "High"),
				new GenericDropdownOption<ShadowResolution>(ShadowResolution.VeryHigh, "Very High"),
			};
		}

		protected override ShadowResolution GetValue()
		{
			return QualitySettings.shadowResolution;
		}

		protected override void SetValue()
		{
			QualitySettings.shadowResolution = this.currentValue;
		}

		/// <summary>
		/// Returns the first entry whose value matches, or 0, the Low entry, when none matches.
		/// </summary>
		protected override int GetCurrentIndex()
		{
			for (int i = 0; i < this.option.Length; i++)
			{
				if (this.option[i].value == this.currentValue)
					return i;
			}

			return 0;
		}

		public override string SaveKey
		{
			get { return "ShadowResolution"; }
		}
	}
}

/*
 * Offers Unity's shadow quality setting as a three-entry dropdown (Disable, Hard Only, All),
 * reading and writing QualitySettings.shadows. The constructor fills the option array that maps
 * dropdown positions to values, and GetCurrentIndex finds the position of currentValue.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Options: Changes the shadow quality via a dropdown.
	/// </summary>
	[EditorSettingInfo("Shadow Quality (Dropdown)", 
		"Changes the shadow quality based on a dropdown selection.",
		listName = "Graphics/Shadow Quality (Dropdown)")]
	public class ShadowQualityDropdownOptionType : GenericDropdownOptionType<ShadowQuality>
	{
		public override string ToString()
		{
			return "Shadow Quality (Dropdown)";
		}

		public ShadowQualityDropdownOptionType()
		{
			this.option = new GenericDropdownOption<ShadowQuality>[]
			{
				new GenericDropdownOption<ShadowQuality>(ShadowQuality.Disable, "Disable"),
				new GenericDropdownOption<ShadowQuality>(ShadowQuality.HardOnly, "Hard Only"),
				new GenericDropdownOption<ShadowQuality>(ShadowQuality.All, "All"),
			};
		}

		protected override ShadowQuality GetValue()
		{
			return QualitySettings.shadows;
		}

		protected override void SetValue()
		{
			QualitySettings.shadows = this.currentValue;
		}

		/// <summary>
		/// Linear search by value; returns 0, the Disable entry, if currentValue is not among the
		/// options.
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
			get { return "ShadowQuality"; }
		}
	}
}

/*
 * Turns Unity's shadow quality into an on/off toggle, where on means All and off means Disable.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Options: Changes the shadow quality via a toggle.
	/// </summary>
	[EditorSettingInfo("Shadow Quality (Toggle)", 
		"Changes the shadow quality between two values based on a toggle.",
		listName = "Graphics/Shadow Quality (Toggle)")]
	public class ShadowQualityToggleOptionType : GenericToggleOptionType<ShadowQuality>
	{
		public override string ToString()
		{
			return "Shadow Quality (Toggle)";
		}

		public ShadowQualityToggleOptionType()
		{
			this.enabledValue = ShadowQuality.All;
			this.disabledValue = ShadowQuality.Disable;
		}

		/// <summary>
		/// Only All reads as on, so a current quality of Hard Only shows the toggle as off.
		/// </summary>
		protected override bool GetValue()
		{
			return QualitySettings.shadows == this.enabledValue;
		}

		protected override void SetValue()
		{
			// Writing maps back to the two fixed values, so Hard Only is never set here.
			QualitySettings.shadows = this.currentValue ? enabledValue : disabledValue;
		}

		public override string SaveKey
		{
			get { return "ShadowQualityToggle"; }
		}
	}
}

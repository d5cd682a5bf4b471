using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Data container for UI status effect settings.
	/// </summary>
	public class KeyUIStatusEffectSettings : BaseData, IUISystemChanged
	{
		/// <summary>
		/// Key.
		/// </summary>
		[EditorHelp("Key", "Define the key that identifies this UI setup." +
			"\nOther UI displaying a status effect can use different UI setup by using the matching key.",
			"")]
		[EditorWidth(true)]
		public string key = "";
		/// <summary>
		/// Status effect settings.
		/// </summary>
		public BaseUIStatusEffectSettings settings =
			Maki.UISystem.settings.Create<BaseUIStatusEffectSettings>();
		
		/// <summary>
		/// Creates the data container.
		/// </summary>
		public KeyUIStatusEffectSettings()
		{
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// Base data is loaded first, so the settings object may be of a type made by a
			// different UI system; the check below replaces it when needed.
			base.SetData(data);
			this.CheckUIData ();
		}

		/// <summary>
		/// Checks the UI data.
		/// </summary>
		public virtual void CheckUIData()
		{
			// Only swaps the settings when their type doesn't match the current UI system's type,
			// keeping matching instances untouched.
			if (!Maki.UISystem.settings.CheckType<BaseUIStatusEffectSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		/// <summary>
		/// Called when the UI system changed.
		/// </summary>
		public virtual void UISystemChanged()
		{
			// The old data is read before replacing the instance, so configured values carry over
			// to the new UI system's type.
			var data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIStatusEffectSettings>();
			this.settings.SetData(data);
		}
	}
}

/*
 * Status effect counterpart of the keyed shortcut UI settings: a default status effect UI setup,
 * keyed alternatives, and a check after loading that rebuilds the default setup in the current UI
 * system's type while keeping its data. Get picks the first entry whose key matches and otherwise
 * returns the default.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class UIStatusEffectSettings : BaseData, IUISystemChanged
	{
		/// <summary>
		/// The concrete settings type comes from the UI system in use.
		/// </summary>
		public BaseUIStatusEffectSettings settings = Maki.UISystem.settings.Create<BaseUIStatusEffectSettings>();

		[EditorArray("Add Key Setup", "You can use different UI setup based on a defined key.\nThe UI displaying the status effect determines which UI setup to use by a matching key.\nIf no matching key is found, the default setup (defined above without a key) will be used.", "", "Remove", "Remove this key UI setup.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Key Status Effect UI", "Define the key and UI setup.\nThe UI displaying the status effect determines which UI setup to use by a matching key.\nIf no matching key is found, the default setup (defined above without a key) will be used.", "" })]
		public KeyUIStatusEffectSettings[] keySettings = new KeyUIStatusEffectSettings[0];


		public UIStatusEffectSettings()
		{
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Must run after the base load, since it checks and possibly replaces the freshly
			// loaded settings object.
			this.CheckUIData();
		}

		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUIStatusEffectSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		public virtual void UISystemChanged()
		{
			// Saving the data first lets the replacement object start with the same values.
			DataObject data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIStatusEffectSettings>();
			this.settings.SetData(data);
		}

		public virtual BaseUIStatusEffectSettings Get(string key)
		{
			// First equal key wins; without any match the default setup is returned.
			for (int i = 0; i < this.keySettings.Length; i++)
			{
				if (this.keySettings[i].key == key)
				{
					return this.keySettings[i].settings;
				}
			}
			return this.settings;
		}
	}
}

/*
 * Holds a default shortcut UI setup plus keyed alternatives, and keeps each setup object in the
 * type the current UI system expects. After loading data, each class asks the UI system whether
 * its settings object has the right type; if not, it saves the object's data, creates a new object
 * of the current type and loads the data back into it. Get returns the setup for a key, or the
 * default when no entry has that key.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class UIShortcutSettings : BaseData, IUISystemChanged
	{
		/// <summary>
		/// Created through the UI system, so the concrete type depends on which UI system is
		/// active.
		/// </summary>
		public BaseUIShortcutSettings settings = Maki.UISystem.settings.Create<BaseUIShortcutSettings>();

		[EditorArray("Add Key Setup", "You can use different UI setup based on a defined key.\nThe UI displaying the shortcut determines which UI setup to use by a matching key.\nIf no matching key is found, the default setup (defined above without a key) will be used.", "", "Remove", "Remove this key UI setup.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Key Shortcut UI", "Define the key and UI setup.\nThe UI displaying the shortcut determines which UI setup to use by a matching key.\nIf no matching key is found, the default setup (defined above without a key) will be used.", "" })]
		public KeyUIShortcutSettings[] keySettings = new KeyUIShortcutSettings[0];


		public UIShortcutSettings()
		{
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Runs after base.SetData so the type check sees the settings object that was just
			// loaded.
			this.CheckUIData();
		}

		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUIShortcutSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		public virtual void UISystemChanged()
		{
			// The data is read before the object is replaced, so the configured values carry over
			// into the new type.
			DataObject data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIShortcutSettings>();
			this.settings.SetData(data);
		}

		public virtual BaseUIShortcutSettings Get(string key)
		{
			// Linear scan where the first entry with an equal key wins; later entries with the
			// same key are never returned.
			for (int i = 0; i < this.keySettings.Length; i++)
			{
				if (this.keySettings[i].key == key)
				{
					return this.keySettings[i].settings;
				}
			}
			// Fallback when no keyed entry matches, including when keySettings is empty.
			return this.settings;
		}
	}

	public class KeyUIShortcutSettings : BaseData, IUISystemChanged
	{
		[EditorHelp("Key", "Define the key that identifies this UI setup.\nOther UI displaying a shortcut can use different UI setup by using the matching key.", "")]
		[EditorWidth(true)]
		public string key = "";

		public BaseUIShortcutSettings settings = Maki.UISystem.settings.Create<BaseUIShortcutSettings>();


		public KeyUIShortcutSettings()
		{
		}
	
		/// <summary>
		/// Each keyed entry rebuilds its own settings object on load in the same way as the default
		/// setup.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.CheckUIData();
		}

		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUIShortcutSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		public virtual void UISystemChanged()
		{
			DataObject data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIShortcutSettings>();
			this.settings.SetData(data);
		}
	}
}

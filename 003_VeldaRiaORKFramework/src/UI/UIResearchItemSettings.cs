/*
 * Holds a default research item UI setup plus an array of keyed setups, and returns one by key.
 * After data is loaded, the default setup is checked against the type the current UI system
 * creates; on a mismatch it is rebuilt and its old data copied in. Keyed entries run the same
 * check in their own SetData.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Represents the Research Item settings and keysettings.
	/// </summary>
	public class UIResearchItemSettings : BaseData, IUISystemChanged
	{
		/// <summary>
		/// Settings without a key.
		/// </summary>
		public BaseUIResearchItemSettings settings = Maki.UISystem.settings.Create<BaseUIResearchItemSettings>();
		
		/// <summary>
		/// Additional settings with keys.
		/// </summary>
		[EditorArray(
			"Add Key Setup",
			"You can use different UI setup based on a defined key.\nThe UI displaying the research item determines which UI setup to use by a matching key.\nIf no matching key is found, the default setup (defined above without a key) will be used.",
			"",
			"Remove",
			"Remove this key UI setup.",
			"",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Key Research Item UI", "Define the key and UI setup.\nThe UI displaying the research item determines which UI setup to use by a matching key.\nIf no matching key is found, the default setup (defined above without a key) will be used.", "" })]
		public KeyUIResearchItemSettings[] keySettings = new KeyUIResearchItemSettings[0];

		public UIResearchItemSettings()
		{
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Runs after base.SetData so the check sees the loaded settings object, not the one
			// from the field initializer.
			this.CheckUIData();
		}

		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUIResearchItemSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		public virtual void UISystemChanged()
		{
			// Data is read before the field is replaced, so the values carry over to the new type.
			DataObject data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIResearchItemSettings>();
			this.settings.SetData(data);
		}

		public virtual BaseUIResearchItemSettings Get(string key)
		{
			// The first matching key wins, so a duplicate key later in the array is never
			// returned. With keys "a" and "b", Get("c") returns the default settings.
			for (int n = 0; n < this.keySettings.Length; n++)
			{
				if (this.keySettings[n].key == key)
				{
					return this.keySettings[n].settings;
				}
			}

			return this.settings;
		}
	}
}

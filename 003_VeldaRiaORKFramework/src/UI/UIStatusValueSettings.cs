using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Data container for UI status value settings.
	/// </summary>
	public class UIStatusValueSettings : BaseData, IUISystemChanged
	{
		/// <summary>
		/// Status value settings.
		/// </summary>
		public BaseUIStatusValueSettings settings =
			Maki.UISystem.settings.Create<BaseUIStatusValueSettings>();
		/// <summary>
		/// Key status value settings.
		/// </summary>
		[EditorArray("Add Key Setup", "You can use different UI setup based on a defined key."
			+ "\nThe UI displaying the status value determines which UI setup to use by a matching key."
			+ "\nIf no matching key is found, the default setup (defined above without a key) will be used.",
			"", "Remove", "Remove this key UI setup.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{
				"Key Status Value UI", "Define the key and UI setup."
				+ "\nThe UI displaying the status value determines which UI setup to use by a matching key."
				+ "\nIf no matching key is found, the default setup (defined above without a key) will be used.", ""})]
		public KeyUIStatusValueSettings[] keySettings = new KeyUIStatusValueSettings[0];


		/// <summary>
		/// Creates the data container.
		/// </summary>
		public UIStatusValueSettings()
		{
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// After loading, the default settings are checked against the current UI system; key
			// setups check themselves in their own SetData.
			base.SetData(data);
			this.CheckUIData ();
		}
	
		/// <summary>
		/// Checks the UI data.
		/// </summary>
		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUIStatusValueSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		/// <summary>
		/// Called when the UI system changed.
		/// </summary>
		public virtual void UISystemChanged()
		{
			// The data is copied out first, since the new instance from Create starts with
			// defaults.
			var data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIStatusValueSettings>();
			this.settings.SetData(data);
		}

		/// <summary>
		/// Gets the status value setting by the key.
		/// </summary>
		/// <returns>The status value setting by the key.</returns>
		/// <param name="key">Key.</param>
		public virtual BaseUIStatusValueSettings Get(string key)
		{
			// get by key
			for (var i = 0; i < this.keySettings.Length; i++)
			{
				// The first matching key wins, so duplicate keys after it are never used; an empty
				// key can match a key setup whose key was left empty.
				if (this.keySettings[i].key == key)
					return this.keySettings[i].settings;
			}
			// use default
			return this.settings;
		}
	}

	/// <summary>
	/// Data container for key UI status value settings.
	/// </summary>
	public class KeyUIStatusValueSettings : BaseData, IUISystemChanged
	{
		/// <summary>
		/// Key.
		/// </summary>
		[EditorHelp("Key", "Define the key that identifies this UI setup." +
			"\nOther UI displaying a status value can use different UI setup by using the matching key.",
			"")]
		[EditorWidth(true)]
		public string key = "";
		/// <summary>
		/// Status value settings.
		/// </summary>
		public BaseUIStatusValueSettings settings =
			Maki.UISystem.settings.Create<BaseUIStatusValueSettings>();

		
		/// <summary>
		/// Creates the data container.
		/// </summary>
		public KeyUIStatusValueSettings()
		{
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// Same load-then-check order as the default setup, so every key setup follows the
			// active UI system.
			base.SetData(data);
			this.CheckUIData ();
		}

		/// <summary>
		/// Checks the UI data.
		/// </summary>
		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUIStatusValueSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		/// <summary>
		/// Called when the UI system changed.
		/// </summary>
		public virtual void UISystemChanged()
		{
			// Keeps the configured values while switching to the settings type of the current UI
			// system.
			var data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIStatusValueSettings>();
			this.settings.SetData(data);
		}
	}
}

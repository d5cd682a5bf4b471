using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// UI setup for a key in Research item UI settings.
	/// </summary>
	public class KeyUIResearchItemSettings : BaseData, IUISystemChanged
	{
		/// <summary>
		/// The UI settings key.
		/// </summary>
		[EditorHelp("Key", "Define the key that identifies this UI setup.\nOther UI displaying a research item can use different UI setup by using the matching key.", "")]
		[EditorWidth(true)]
		public string key = "";
		/// <summary>
		/// The UI settings.
		/// </summary>
		public BaseUIResearchItemSettings settings = Maki.UISystem.settings.Create<BaseUIResearchItemSettings>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.KeyUIResearchItemSettings"/>class.
		/// </summary>
		public KeyUIResearchItemSettings()
		{

		}

		/// <summary>
		/// Sets the data of this instance.
		/// </summary>
		/// <param name="data">The data object.</param>
		public override void SetData(DataObject data)
		{
			// Loading can yield settings of a type that differs from the active UI system's, so
			// the type is checked after the data is set.
			base.SetData(data);

			this.CheckUIData();
		}

		/// <summary>
		/// Checks if the setting matches the right instance and type.
		/// </summary>
		public virtual void CheckUIData()
		{
			// The settings are rebuilt only if their type does not match the active UI system.
			if (!Maki.UISystem.settings.CheckType<BaseUIResearchItemSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		/// <summary>
		/// If the UI system has been changed, create new settings and transfer the data.
		/// </summary>
		public virtual void UISystemChanged()
		{
			// The data is taken before the swap, so the key's setup survives the type change; the
			// key field itself is untouched.
			DataObject data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIResearchItemSettings>();
			this.settings.SetData(data);
		}
	}
}

/*
 * Wraps one research tree UI setup created by the UI system. After data is loaded, a setup whose
 * type doesn't match the current UI system is recreated, with its stored data carried over.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Represents the Research Tree settings.
	/// </summary>
	public class UIResearchTreeSettings : BaseData, IUISystemChanged
	{
		/// <summary>
		/// The UI settings.
		/// </summary>
		public BaseUIResearchTreeSettings settings = Maki.UISystem.settings.Create<BaseUIResearchTreeSettings>();
		
		public UIResearchTreeSettings()
		{
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.CheckUIData();
		}

		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUIResearchTreeSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		public virtual void UISystemChanged()
		{
			// Read before replacement; otherwise the old values would be lost.
			DataObject data = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIResearchTreeSettings>();
			this.settings.SetData(data);
		}
	}
}

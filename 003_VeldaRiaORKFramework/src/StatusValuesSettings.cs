using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for status values.
	/// </summary>
	public class StatusValuesSettings : GenericAssetListSettings<StatusValueAsset, StatusValueSetting>
	{
		public override string Filename
		{
			get { return "Status Values"; }
		}

		public StatusValuesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}

		/// <summary>
		/// Gets the experience status value used for class levels.
		/// </summary>
		/// <returns>The first class level experience status value, or null if there is none.</returns>
		public StatusValueSetting GetClassLevel()
		{
			for (int i = 0; i < this.assets.Count; i++)
			{
				if (this.assets[i].Settings.IsExperience() &&
					ExperienceType.ClassLevel == this.assets[i].Settings.expType)
				{
					return this.assets[i].Settings;
				}
			}
			return null;
		}
	}
}

/*
 * Holds formation settings as a generic asset list loaded from a project.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for formations.
	/// </summary>
	public class FormationsSettings : GenericAssetListSettings<FormationAsset, Formation>
	{
		public override string Filename
		{
			get { return "Formations"; }
		}

		public FormationsSettings(MakinomProjectAsset project)
		{
			// Loads before the GUID lookup is built.
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

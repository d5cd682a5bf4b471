/*
 * Class settings kept as a generic asset list under the fixed name "Classes", filled from the
 * given project when constructed.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for classes.
	/// </summary>
	public class ClassesSettings : GenericAssetListSettings<ClassAsset, Class>
	{
		public override string Filename
		{
			get { return "Classes"; }
		}

		public ClassesSettings(MakinomProjectAsset project)
		{
			// The project is loaded before the GUID lookup is created.
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

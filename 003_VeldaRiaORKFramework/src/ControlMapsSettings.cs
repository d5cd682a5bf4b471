/*
 * Holds the project's control map assets, loaded from a Makinom project asset, with "Control Maps"
 * as their file name.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for control maps.
	/// </summary>
	public class ControlMapsSettings : GenericAssetListSettings<ControlMapAsset, ControlMap>
	{
		public override string Filename
		{
			get { return "Control Maps"; }
		}

		/// <summary>
		/// CreateGUIDLookup runs after LoadProject, so the lookup is made from the loaded maps.
		/// </summary>
		public ControlMapsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

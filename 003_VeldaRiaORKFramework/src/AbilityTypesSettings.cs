/*
 * Generic asset list of ability type assets whose constructor loads the given project and then
 * creates its GUID lookup; its file name is "Ability Types".
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for ability types.
	/// </summary>
	public class AbilityTypesSettings : GenericAssetListSettings<AbilityTypeAsset, AbilityType>
	{
		public override string Filename
		{
			get { return "Ability Types"; }
		}

		public AbilityTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

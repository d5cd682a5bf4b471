/*
 * Generic asset list of ability assets whose constructor loads the given project and then creates
 * its GUID lookup; its file name is fixed as "Abilities".
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for abilities.
	/// </summary>
	public class AbilitiesSettings : GenericAssetListSettings<AbilityAsset, Ability>
	{
		public override string Filename
		{
			get { return "Abilities"; }
		}

		public AbilitiesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

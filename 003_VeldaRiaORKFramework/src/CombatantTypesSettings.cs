/*
 * Holds the project's combatant type assets under the file name "Combatant Types"; the constructor
 * loads the project before creating the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for combatant types.
	/// </summary>
	public class CombatantTypesSettings : GenericAssetListSettings<CombatantTypeAsset, CombatantType>
	{
		public override string Filename
		{
			get { return "Combatant Types"; }
		}

		public CombatantTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

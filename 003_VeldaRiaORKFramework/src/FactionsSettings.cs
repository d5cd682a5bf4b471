/*
 * Keeps faction settings as a generic asset list plus an initially empty sympathy array; the
 * constructor loads the project first and only then builds the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for factions.
	/// </summary>
	public class FactionsSettings : GenericAssetListSettings<FactionAsset, FactionSetting>
	{
		[EditorArray("Add Sympathy", "Adds the initial sympathy between two factions.", "",
			"Remove", "Removes this sympathy.", "")]
		public FactionSympathy[] sympathy = new FactionSympathy[0];

		public override string Filename
		{
			get { return "Factions"; }
		}

		public FactionsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

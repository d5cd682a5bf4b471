/*
 * Holds the equipment list settings, which the constructor loads from a project before creating
 * the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for equipment.
	/// </summary>
	public class EquipmentSettings : GenericAssetListSettings<EquipmentAsset, Equipment>
	{
		public override string Filename
		{
			get { return "Equipment"; }
		}

		public EquipmentSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			// The lookup is created only after LoadProject has run.
			this.CreateGUIDLookup();
		}
	}
}

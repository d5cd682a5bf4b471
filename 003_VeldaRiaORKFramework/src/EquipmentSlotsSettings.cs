/*
 * Holds the equipment slot list settings, loaded from the given project when constructed, after
 * which a GUID lookup is created.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for equipment slots.
	/// </summary>
	public class EquipmentSlotsSettings : GenericAssetListSettings<EquipmentSlotAsset, EquipmentSlotSetting>
	{
		/// <summary>
		/// The returned file name is the fixed text "Equipment Slots".
		/// </summary>
		public override string Filename
		{
			get { return "Equipment Slots"; }
		}

		public EquipmentSlotsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

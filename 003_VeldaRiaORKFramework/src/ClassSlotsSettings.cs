/*
 * Class slot settings kept as a generic asset list under the fixed name "Class Slots", filled from
 * the given project when constructed.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for class slots.
	/// </summary>
	public class ClassSlotsSettings : GenericAssetListSettings<ClassSlotAsset, ClassSlotSetting>
	{
		public override string Filename
		{
			get { return "Class Slots"; }
		}

		public ClassSlotsSettings(MakinomProjectAsset project)
		{
			// The project is loaded before the GUID lookup is created.
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

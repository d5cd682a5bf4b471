/*
 * Holds the item type list as a generic asset list. The constructor loads the given project and
 * then creates the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for item types.
	/// </summary>
	public class ItemTypesSettings : GenericAssetListSettings<ItemTypeAsset, ItemType>
	{
		public override string Filename
		{
			get { return "Item Types"; }
		}

		public ItemTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

/*
 * Holds the item list as a generic asset list. The constructor loads the given project and then
 * creates the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for items.
	/// </summary>
	public class ItemsSettings : GenericAssetListSettings<ItemAsset, Item>
	{
		public override string Filename
		{
			get { return "Items"; }
		}

		public ItemsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

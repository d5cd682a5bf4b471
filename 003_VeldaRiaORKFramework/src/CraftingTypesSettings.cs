/*
 * Holds the project's crafting type assets, loaded from a Makinom project asset, with "Crafting
 * Types" as their file name.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for crafting types.
	/// </summary>
	public class CraftingTypesSettings : GenericAssetListSettings<CraftingTypeAsset, CraftingType>
	{
		public override string Filename
		{
			get { return "Crafting Types"; }
		}

		/// <summary>
		/// The GUID lookup is created only after LoadProject has read the project.
		/// </summary>
		public CraftingTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

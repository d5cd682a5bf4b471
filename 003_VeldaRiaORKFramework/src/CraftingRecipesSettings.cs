/*
 * Holds the project's crafting recipe assets, loaded from a Makinom project asset, with "Crafting
 * Recipes" as their file name.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for crafting recipes.
	/// </summary>
	public class CraftingRecipesSettings : GenericAssetListSettings<CraftingRecipeAsset, CraftingRecipe>
	{
		public override string Filename
		{
			get { return "Crafting Recipes"; }
		}

		/// <summary>
		/// The GUID lookup is created only after LoadProject has read the project.
		/// </summary>
		public CraftingRecipesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

/*
 * Binds the CraftingRecipe data type to CraftingTypeAsset as a typed Makinom asset named "Crafting
 * Recipe".
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[Serializable]
	public class CraftingRecipeAsset : MakinomGenericAssetWithType<CraftingRecipe, CraftingTypeAsset>
	{
		public override string DataName { get { return "Crafting Recipe"; } }
	}
}

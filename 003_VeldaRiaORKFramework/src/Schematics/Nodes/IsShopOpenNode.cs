/*
 * Branches on whether a shop menu is open. It checks either the selected shop asset's settings or
 * any shop at all, using the menu state. In 'specific shop' mode, a shop selection with no asset
 * always reports 'Closed'.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.ORKFramework.UI;

	[EditorHelp("Is Shop Open", "Checks if a defined or any shop is currently opened.\nIf the shop is open, 'Open' will be executed, otherwise 'Closed'.", "")]
	[NodeInfo("UI/Shop", "Check/UI")]
	public class IsShopOpenNode : BaseSchematicCheckNode
	{
		#region Fields

		/// <summary>
		/// When enabled, the shop selection is ignored and only the menu's AnyShop state is
		/// checked.
		/// </summary>
		[EditorHelp("Any", "Checks if any shop is currently opened.", "")]
		public bool any = false;
		[EditorCondition("any", false)]
		[EditorHelp("Shop", "Select the shop that will be checked for.", "")]
		[EditorEndCondition]
		public AssetSelection<ShopAsset> shop = new AssetSelection<ShopAsset>();

		#endregion



		#region Execute

		public override void Execute(Schematic schematic)
		{
			// The two modes are exclusive because each side tests any. The null check on the asset
			// comes before Settings is read.
			if ((!this.any
				&& this.shop.StoredAsset != null
				&& ORK.Menu.IsShopOpen(this.shop.StoredAsset.Settings))
				|| (this.any && ORK.Menu.AnyShop))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		#endregion



		#region GetNodeDetails
		#pragma warning disable 0108

		public override string GetNodeDetails()
		{
			return (this.any ? "Any Shop" : this.shop.ToString());
		}

		#endregion
		#region GetNextName

		/// <summary>
		/// Names the node's two outputs: index 0 is 'Open' and index 1 is 'Closed'. Any other index
		/// gets an empty name.
		/// </summary>
		public override string GetNextName(int index)
		{
			switch (index)
			{
				case 0:
					return ("Open");
				case 1:
					return ("Closed");
			}

			return ("");
		}

		#endregion
	}
}

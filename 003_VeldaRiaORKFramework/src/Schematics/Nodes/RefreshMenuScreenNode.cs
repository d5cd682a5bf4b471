/*
 * Marks menus for refresh, either all open menus or the selected screen's settings, and then
 * always continues; with all disabled and no screen selected it only continues.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.ORKFramework.UI;

	[EditorHelp("Refresh Menu Screen", "Marks all parts of a menu screen to be refreshed in the next frame.", ""), NodeInfo("UI/Menu")]
	public class RefreshMenuScreenNode : BaseSchematicNode
	{
		[EditorHelp("Refresh All", "All open menu screens will be refreshed.\nIf disabled, only a selected menu screen will be refreshed.", "")]
		public bool								all = false;
		[EditorHelp("Menu Screen", "Select the menu screen that will be refreshed.\nOnly refreshes if the menu screen is currently open.", "")]
		[EditorCondition("all", false), EditorEndCondition]
		public AssetSelection<MenuScreenAsset>	screen = new AssetSelection<MenuScreenAsset>();
		// constructors /////
		public RefreshMenuScreenNode()
		{
		}
		public override void Execute(Schematic schematic)
		{
			if (this.all == true)
			{
				ORK.Menu.RefreshAllMenus();
			}
			else if (this.screen.StoredAsset != null)
			{
				// Only marks the refresh; no update runs inside this node, so the schematic does
				// not wait for it.
				this.screen.StoredAsset.Settings.MarkRefresh();
			}
			schematic.NodeFinished(this.next);
		}
		public override string	GetNodeDetails()
		{
			// Editor label: "All" or the selected screen's name.
			return (this.all == true ? "All" : this.screen.ToString());
		}
	}
}

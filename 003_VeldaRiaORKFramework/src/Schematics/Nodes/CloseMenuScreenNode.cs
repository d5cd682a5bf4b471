/*
 * Closes either every open menu screen or one selected screen, optionally clearing it first, and
 * always continues with the next node, even when no screen is selected.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.ORKFramework.UI;

	[EditorHelp("Close Menu Screen", "Closes a menu screen or all menu screens.", ""), NodeInfo("UI/Menu")]
	public class CloseMenuScreenNode : BaseSchematicNode
	{
		[EditorHelp("Close All", "All open menu screens will be closed.\nIf disabled, only a selected menu screen will be closed.", "")]
		public bool								all = false;
		[EditorHelp("Menu Screen", "Select the menu screen that will be closed.", "")]
		[EditorCondition("all", false), EditorEndCondition]
		public AssetSelection<MenuScreenAsset>	screen = new AssetSelection<MenuScreenAsset>();
		[EditorHelp("Clear Screen", "The menu screen will be cleared before closing it, i.e. it won't notify other menu screens or schematics that opened the closing screen.", "")]
		public bool								clear = true;
		// constructors /////
		public CloseMenuScreenNode()
		{
		}
		public override void Execute(Schematic schematic)
		{
			if (this.all == true)
			{
				// The clear flag is forwarded so the same no-notify behaviour applies to every
				// closed menu.
				ORK.Menu.CloseAllMenus(this.clear, true);
			}
			else if (this.screen.StoredAsset != null)
			{
				MenuScreen	settings = screen.StoredAsset.Settings;
				// Clearing has to come before Close, so that closing does not notify the screens
				// or schematics that opened it.
				if (this.clear)
				{
					settings.Clear(true);
				}
				settings.Close();
			}
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Editor label: "All" or the selected screen's name.
		/// </summary>
		public override string	GetNodeDetails()
		{
			return (this.all == true ? "All" : this.screen.ToString());
		}
	}
}

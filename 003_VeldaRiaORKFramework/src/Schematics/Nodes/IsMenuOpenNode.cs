/*
 * Branches a schematic on whether menus are open: 'Open' follows next, 'Closed' follows nextFail.
 * With any set, the global any-menu flag decides; otherwise the selected screen must be assigned
 * and open, so an unset screen counts as closed.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.ORKFramework.UI;

	[EditorHelp("Is Menu Open", "Checks if a defined or any menu is currently opened.\nIf the menu is open, 'Open' will be executed, otherwise 'Closed'.", ""), NodeInfo("UI/Menu", "Check/UI")]
	public class IsMenuOpenNode : BaseSchematicCheckNode
	{
		[EditorHelp("Any", "Checks if any menu screen is currently opened.", "")]
		public bool								any = false;
		[EditorHelp("Menu Screen", "Select the menu screen that will be checked for.", "")]
		[EditorCondition("any", false), EditorEndCondition]
		public AssetSelection<MenuScreenAsset>	screen = new AssetSelection<MenuScreenAsset>();
		// constructors /////
		public IsMenuOpenNode()
		{
		}
		public override void Execute(Schematic schematic)
		{
			if (this.any ? ORK.Menu.AnyMenu : (this.screen.StoredAsset != null
				&& ORK.Menu.IsMenuOpen(this.screen.StoredAsset.Settings)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		public override string	GetNodeDetails()
		{
			return (this.any ? "Any Menu" : this.screen.ToString());
		}
		/// <summary>
		/// Output labels for the editor: index 0 is 'Open', 1 is 'Closed', any other index gets an
		/// empty name.
		/// </summary>
		public override string	GetNextName(int index)
		{
			if (index == 0)	return ("Open");
			if (index == 1)	return ("Closed");
			return ("");
		}
	}
}

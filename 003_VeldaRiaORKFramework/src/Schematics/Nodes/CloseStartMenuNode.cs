/*
 * Closes the global start menu and continues the schematic immediately, without waiting on the
 * menu.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	[EditorHelp("Close Start Menu", "Closes the start menu ('UI > Start Menu') without using any of the options.", "")]
	[NodeInfo("UI/Menu")]
	public class CloseStartMenuNode : BaseSchematicNode
	{
		// constructors /////
		public CloseStartMenuNode()
		{
		}
		public override void Execute(Schematic schematic)
		{
			ORK.StartMenu.menu.CloseStartMenu();
			schematic.NodeFinished(this.next);
		}
	}
}

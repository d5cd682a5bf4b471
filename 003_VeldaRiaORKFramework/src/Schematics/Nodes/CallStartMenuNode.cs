/*
 * Shows the global start menu and continues the schematic right away, without waiting for any
 * choice in it.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	[EditorHelp("Call Start Menu", "Calls the start menu ('UI > Start Menu').\nPlease note that the start menu shouldn't be called during a running game.", "")]
	[NodeInfo("UI/Menu")]
	public class CallStartMenuNode : BaseSchematicNode
	{
		// constructors /////
		public CallStartMenuNode()
		{
		}
		public override void Execute(Schematic schematic)
		{
			ORK.StartMenu.menu.Show();
			schematic.NodeFinished(this.next);
		}
	}
}

/*
 * Opens either the default options menu from the global options or this node's own options menu,
 * passing the schematic's input ID. With wait, a callback that finishes the node is handed to the
 * menu so the schematic resumes when it closes; without wait the callback stays null and the node
 * finishes right after showing.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.ORKFramework.UI;

	[EditorHelp("Call Options Menu", "Opens an options category menu.", ""), NodeInfo("UI/Menu")]
	public class CallOptionsMenuNode : BaseSchematicNode
	{
		[EditorHelp("Wait", "Wait for the options menu to close before continuing the schematic.\nIf disabled, the schematic will continue immediately.")]
		public bool												wait = false;
		[EditorHelp("Use Custom Menu", "Use a custom options menu.\nIf disabled, the default options menu defined in 'UI > Option Categories > General Settings' will be used.")]
		public bool												useCustomMenu = false;
		[EditorCondition("useCustomMenu", true), EditorEndCondition(), EditorAutoInit]
		public OptionsMenu										optionsMenu;
		// constructors /////
		public CallOptionsMenuNode()
		{
		}
		public override void Execute(Schematic schematic)
		{
			Notify	call = null;
			if (this.wait)
			{
				// The delegate captures the schematic and is run by the menu when it closes.
				call = delegate()
				{
					schematic.NodeFinished(this.next);
				};
			}
			if (this.useCustomMenu)
			{
				this.optionsMenu.Show(call, schematic.InputID);
			}
			else
			{
				ORK.Options.optionsMenu.Show(call, schematic.InputID);
			}
			if (this.wait == false)
			{
				schematic.NodeFinished(this.next);
			}
		}
	}
}

/*
 * Schematic node that shows the teleport choice dialogue configured in dialogue and exposes its
 * links to the editor. Link 0 is next, and link 1 is the dialogue's cancelNext.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Teleport Choice", "Displays a choice dialogue listing all available teleports.\n"
	                               + "The player group will be transferred to the selected teleport target.\n"
	                               + "If no teleports are available (due to variable conditions), the teleport choice dialogue won't be displayed and 'Cancel' will be executed.", "")]
	[NodeInfo("UI/Dialogue", "Game/Scene")]
	public class TeleportChoiceNode : BaseSchematicNode
	{
		public TeleportControl dialogue = new TeleportControl();

		public override void Execute(Schematic schematic)
		{
			// A new runtime is created on each execution, pairing this node's settings with the
			// running schematic.
			new TeleportControl.Runtime(this, schematic).Show();
		}

		public override string GetNodeDetails()
		{
			return this.dialogue.ToString();
		}

		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Next";
			}

			if (index == 1)
			{
				return "Cancel";
			}

			return "";
		}

		/// <summary>
		/// The Cancel link only exists while allowCancel is set. Its stored target in cancelNext is
		/// not reset here when the option is turned off.
		/// </summary>
		public override int GetNextCount()
		{
			return dialogue.allowCancel ? 2 : 1;
		}

		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return this.next;
			}
			
			if (index == 1)
			{
				return dialogue.cancelNext;
			}

			return -1;
		}
		
		public override void SetNext(int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index == 1)
			{
				dialogue.cancelNext = next;
			}
		}
	}
}

// Stand-in for the base framework (VeldaRia.Makinom): the bases of schematic nodes. A node is
// executed by its schematic and finishes with the index of the next node.
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Base of schematic nodes: one next node.
	/// </summary>
	public abstract class BaseSchematicNode : BaseNode
	{
		/// <summary>
		/// The node is still executed when the schematic is stopped before reaching it.
		/// </summary>
		public bool executeOnStop = false;

		/// <summary>
		/// Executes the node; the node calls schematic.NodeFinished with its next node when done.
		/// </summary>
		public abstract void Execute(Schematic schematic);
	}

	/// <summary>
	/// Base of check nodes: a success (next) and a failed (nextFail) output.
	/// </summary>
	public abstract class BaseSchematicCheckNode : BaseSchematicNode
	{
		/// <summary>
		/// The index of the node used when the check fails.
		/// </summary>
		public int nextFail = -1;

		public override int GetNextCount()
		{
			return 2;
		}

		public override int GetNext(int index)
		{
			return index == 0 ? this.next : this.nextFail;
		}

		public override void SetNext(int index, int next)
		{
			if(index == 0)
			{
				this.next = next;
			}
			else
			{
				this.nextFail = next;
			}
		}

		public override string GetNextName(int index)
		{
			return index == 0 ? "Success" : "Failed";
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Base of the nodes of schematics and formulas: one next node.
	/// </summary>
	public abstract class BaseNode : BaseData
	{
		/// <summary>
		/// The index of the next node (-1: none, the schematic or formula ends).
		/// </summary>
		public int next = -1;

		/// <summary>
		/// The details shown for the node.
		/// </summary>
		public virtual string GetNodeDetails()
		{
			return "";
		}

		/// <summary>
		/// The node's color in the editor.
		/// </summary>
		public virtual Color EditorColor
		{
			get { return Maki.EditorSettings.baseNodeColor; }
		}

		/// <summary>
		/// The number of next nodes.
		/// </summary>
		public virtual int GetNextCount()
		{
			return 1;
		}

		/// <summary>
		/// The next node of an output.
		/// </summary>
		public virtual int GetNext(int index)
		{
			return this.next;
		}

		/// <summary>
		/// Sets the next node of an output.
		/// </summary>
		public virtual void SetNext(int index, int next)
		{
			this.next = next;
		}

		/// <summary>
		/// The name of an output.
		/// </summary>
		public virtual string GetNextName(int index)
		{
			return "Next";
		}
	}
}

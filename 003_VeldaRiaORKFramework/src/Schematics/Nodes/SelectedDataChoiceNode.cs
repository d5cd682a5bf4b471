namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.Makinom.UI;
	using UnityEngine;

	/// <summary>
	/// Selected data choice node.
	/// </summary>
	[EditorHelp("Selected Data Choice", "Displays a choice dialogue with selected data information.\n" +
		"When selecting a listed selected data value, the value will be stored in another selected data list.\n" +
		"If you enable canceling, 'Cancel' is executed next, otherwise 'Accept' is executed next.")]
	[NodeInfo(new string[2] { "UI/Dialogue", "Value/Selected Data" })]
	public class SelectedDataChoiceNode : BaseSchematicNode
	{

		/// <summary>
		/// The selected data dialogue.
		/// </summary>
		public SelectedDataControl<SchematicObjectSelection> dialogue =
			new SelectedDataControl<SchematicObjectSelection>();

		/// <summary>
		/// The next node when the dialogue is canceled.
		/// </summary>
		[EditorCondition("dialogue.allowCancel", true)]
		[EditorEndCondition]

		[EditorDefaultValue(-1)]
		[EditorHide]
		public int cancelNext = -1;


		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedDataChoiceNode"/> class.
		/// </summary>
		public SelectedDataChoiceNode()
			: base()
		{

		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The runtime is held alive by the Cancel and Accept callbacks given to the dialogue.
			new Runtime(this, schematic);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.dialogue.ToString();
		}

		/// <summary>
		/// Gets the name of the next.
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Accept";
			}

			if (index == 1 && this.dialogue.allowCancel)
			{
				return "Cancel";
			}

			return "";
		}

		/// <summary>
		/// Gets the number of the next.
		/// </summary>
		/// <returns>The next count.</returns>
		public override int GetNextCount()
		{
			// Must match the index 1 checks in GetNextName, GetNext and SetNext.
			return this.dialogue.allowCancel ? 2 : 1;
		}

		/// <summary>
		/// Gets the next.
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="index">Index.</param>
		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return this.next;
			}
			else if (index == 1 && this.dialogue.allowCancel)
			{
				return this.cancelNext;
			}

			// Index 1 without canceling, or any higher index, has no output.
			return -1;
		}

		/// <summary>
		/// Sets the next.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="next">Next.</param>
		public override void SetNext(int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index == 1 && this.dialogue.allowCancel)
			{
				this.cancelNext = next;
			}
		}

		/// <summary>
		/// Gets the editor color.
		/// </summary>
		/// <value>The editor color.</value>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}


		/// <summary>
		/// Actual runtime class of the node.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<SelectedDataChoiceNode>
		{

			/// <summary>
			/// Initializes a new instance of the <see cref="SelectedDataChoiceNode.Runtime"/> class.
			/// </summary>
			/// <param name="settings">Settings.</param>
			/// <param name="schematic">Schematic.</param>
			public Runtime(SelectedDataChoiceNode settings, Schematic schematic)
				: base(settings, schematic)
			{
				// Cancel comes before Accept in this call, the reverse of the output order.
				this.settings.dialogue.Show(this.schematic, this.Cancel, this.Accept);
			}

			/// <summary>
			/// Accept this instance.
			/// </summary>
			public virtual void Accept()
			{
				this.schematic.NodeFinished(this.settings.next);
			}

			/// <summary>
			/// Cancel this instance.
			/// </summary>
			public virtual void Cancel()
			{
				// Goes to cancelNext even if it was never connected, which leaves it at -1.
				this.schematic.NodeFinished(this.settings.cancelNext);
			}

			/// <summary>
			/// Stop this instance.
			/// </summary>
			public override void Stop()
			{
				// Closes the dialogue when the schematic stops so no callback runs after that.
				this.settings.dialogue.Close();
			}
		}
	}
}

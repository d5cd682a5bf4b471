namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.Makinom.UI;
	using UnityEngine;

	/// <summary>
	/// Selected data question dialogue node.
	/// </summary>
	[EditorHelp("Selected Data Question Dialogue", "Displays a question dialogue with selected data information.\n" +
		"If the dialogue is accepted, 'Accept will be executed, otherwise 'Cancel'.")]
	[NodeInfo(new string[2] { "UI/Dialogue", "Value/Selected Data" })]
	public class SelectedDataQuestionDialogueNode : BaseSchematicCheckNode
	{

		/// <summary>
		/// The selected data question dialogue.
		/// </summary>
		public SelectedDataQuestionControl<SchematicObjectSelection> dialogue =
			new SelectedDataQuestionControl<SchematicObjectSelection>();


		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedDataQuestionDialogueNode"/> class.
		/// </summary>
		public SelectedDataQuestionDialogueNode()
			: base()
		{

		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The dialogue keeps the runtime reachable through QuestionClosed.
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

			// Unlike the choice nodes, Cancel is always present here, backed by nextFail from the
			// check node base.
			if (index == 1)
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
			// Fixed at two outputs because a question dialogue always has both answers.
			return 2;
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
			else if (index == 1)
			{
				return this.nextFail;
			}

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
			else if (index == 1)
			{
				this.nextFail = next;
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
		public class Runtime : SchematicRuntimeNode<SelectedDataQuestionDialogueNode>
		{

			/// <summary>
			/// Initializes a new instance of the <see cref="SelectedDataQuestionDialogueNode.Runtime"/> class.
			/// </summary>
			/// <param name="settings">Settings.</param>
			/// <param name="schematic">Schematic.</param>
			public Runtime(SelectedDataQuestionDialogueNode settings, Schematic schematic)
				: base(settings, schematic)
			{
				// No input ID is passed here, unlike the quest choice node.
				this.settings.dialogue.Show(this.schematic, this.QuestionClosed);
			}

			/// <summary>
			/// Questions the closed.
			/// </summary>
			/// <param name="accepted">If set to <c>true</c> accepted.</param>
			public virtual void QuestionClosed(bool accepted)
			{
				// Any answer other than accepted, including cancel, goes to nextFail.
				this.schematic.NodeFinished(accepted ? this.settings.next : this.settings.nextFail);
			}

			/// <summary>
			/// Stop this instance.
			/// </summary>
			public override void Stop()
			{
				// Closes the question when the schematic is stopped.
				this.settings.dialogue.Close();
			}
		}
	}
}

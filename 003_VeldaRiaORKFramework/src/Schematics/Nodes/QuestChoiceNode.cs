namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.Makinom.UI;
	using UnityEngine;

	/// <summary>
	/// Quest choice node.
	/// </summary>
	[EditorHelp("Quest Choice", "Displays a dialogue or choice dialogue with quest information of a selected quest.\n" +
		"The selected quest won't be added to the quest list when accepted - the dialogue only displays the quest's information " +
		"using the quest layout settings. To add the quest to the quest list, use the 'Add Quest' node.\n" +			
		"If you enable canceling (i.e. declining) the quest info, 'Cancel' is executed next, otherwise the quest is accepted and 'Accept' is executed next.")]
	[NodeInfo(new string[2] { "UI/Dialogue", "Game/Quest" })]
	public class QuestChoiceNode : BaseSchematicNode
	{

		/// <summary>
		/// The quest dialogue.
		/// </summary>
		public QuestControl<SchematicObjectSelection> dialogue = new QuestControl<SchematicObjectSelection>();

		/// <summary>
		/// The next node when the dialogue is canceled.
		/// </summary>
		[EditorCondition("dialogue.allowCancel", true)]
		[EditorEndCondition]

		[EditorDefaultValue(-1)]
		[EditorHide]
		public int cancelNext = -1;


		/// <summary>
		/// Initializes a new instance of the <see cref="QuestChoiceNode"/> class.
		/// </summary>
		public QuestChoiceNode()
			: base()
		{

		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The runtime object is not kept here; the dialogue holds it through the Closed
			// callback until the node finishes.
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
			// Output 0 is always Accept; output 1 exists only while canceling is allowed.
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
			// Must agree with GetNextName, GetNext and SetNext, which all treat index 1 as absent
			// without cancel.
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

			// Unknown or hidden outputs report -1, the same value cancelNext starts with.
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
		public class Runtime : SchematicRuntimeNode<QuestChoiceNode>
		{

			/// <summary>
			/// Initializes a new instance of the <see cref="QuestChoiceNode.Runtime"/> class.
			/// </summary>
			/// <param name="settings">Settings.</param>
			/// <param name="schematic">Schematic.</param>
			public Runtime(QuestChoiceNode settings, Schematic schematic)
				: base(settings, schematic)
			{
				// The schematic's input ID is passed so the dialogue reacts to the same input
				// source as the schematic.
				this.settings.dialogue.Show(this.schematic, this.Closed, this.schematic.InputID);
			}

			/// <summary>
			/// Closed the specified accepted.
			/// </summary>
			/// <param name="accepted">If set to <c>true</c> accepted.</param>
			public virtual void Closed(bool accepted)
			{
				// Accepting only moves on to 'Accept'; the quest itself is not added to any list.
				if (accepted)
				{
					this.schematic.NodeFinished(this.settings.next);
				}
				else
				{
					this.schematic.NodeFinished(this.settings.cancelNext);
				}
			}

			/// <summary>
			/// Stop this instance.
			/// </summary>
			public override void Stop()
			{
				// Called when the schematic stops, so an open dialogue does not outlive it and
				// fire Closed later.
				this.settings.dialogue.Close();
			}
		}
	}
}

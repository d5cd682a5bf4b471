using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Bestiary Dialogue schematic node.
	/// </summary>
	[EditorHelp("Bestiary Dialogue", "Displays a dialogue with bestiary information of a selected game object or combatant.", 
		"")]
	[NodeInfo("Game/Bestiary", "UI/Dialogue")]
	public class BestiaryDialogueNode : BaseSchematicNode
	{
		[EditorSeparator]
		[EditorTitleLabel("Object Settings")]
		/// <summary>
		/// The combatant object.
		/// </summary>
		[EditorCondition("useObject", true)]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;

		/// <summary>
		/// Flag for using a combatant.
		/// </summary>
		[EditorHelp("Use Object", "Use a combatant from an object (e.g. actor).\n" +
			"If the object doesn't have a combatant, nothing will be displayed and the schematic continues.",
			"")]
		public bool useObject = false;

		[EditorElseCondition]
		[EditorEndCondition]
		/// <summary>
		/// The entry.
		/// </summary>
		public BestiaryLearnSetting entry = new BestiaryLearnSetting();

		[EditorSeparator]
		/// <summary>
		/// The dialogue.
		/// </summary>
		public BestiaryControl dialogue = new BestiaryControl();

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The runtime shows the dialogue. The schematic only continues once the dialogue
			// closes, so Execute must not call NodeFinished itself.
			new Runtime(this, schematic);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.useObject ? this.usedObject.ToString() : this.entry.combatant.ToString();
		}

		/// <summary>
		/// The runtime.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<BestiaryDialogueNode>
		{
			/// <summary>
			/// Initializes a new instance of the 
			/// <see cref="VeldaRia.ORKFramework.Schematics.Nodes.BestiaryDialogueNode.Runtime"/> class.
			/// </summary>
			/// <param name="settings">The settings.</param>
			/// <param name="schematic">The schematic.</param>
			public Runtime(BestiaryDialogueNode settings, Schematic schematic) : base(settings, schematic)
			{
				// Stays null when the object has no non-null combatant or the entry isn't found.
				// Show is still called with null.
				Combatant combatant = null;
				if(this.settings.useObject)
				{
					var list = this.settings.usedObject.GetCombatants(this.schematic);
					// Only the first non-null combatant is shown, and the rest are ignored.
					for(int i = 0; i < list.Count; i++)
					{
						if(list[i] != null)
						{
							combatant = list[i];
							break;
						}
					}
				}
				else
				{
					var entry = this.settings.entry.Get();
					if(entry != null)
					{
						combatant = entry.GetCombatant();
					}
				}
				// Closed is the callback that resumes the schematic. The schematic's input ID is
				// passed along with it.
				this.settings.dialogue.Show(combatant, true, true, this.Closed, null, this.schematic.InputID);
			}

			/// <summary>
			/// Called when the dialogue is closed.
			/// </summary>
			/// <param name="accepted">Confirm button.</param>
			public virtual void Closed(bool accepted)
			{
				// Accepted or not, the schematic always continues with next.
				this.schematic.NodeFinished(this.settings.next);
			}

			/// <summary>
			/// Stops this node.
			/// </summary>
			public override void Stop()
			{
				// Closes the dialogue so it doesn't stay open when the schematic stops this node.
				this.settings.dialogue.Close();
			}
		}
	}
}

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Remove Bestiary Entry schematic node.
	/// </summary>
	[EditorHelp("Remove From Bestiary", "Removes a combatant's entry from the bestiary.", "")]
	[NodeInfo("Game/Bestiary")]
	public class RemoveFromBestiaryNode : BaseSchematicNode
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
		[EditorHelp("Use Object", "Use a game object (e.g. actor) for the combatant.\n" +
			"If the game object doesn't have a combatant, nothing will be removed from the bestiary.",
			"")]
		public bool useObject = false;

		[EditorElseCondition]
		[EditorEndCondition]
		/// <summary>
		/// The entry.
		/// </summary>
		[EditorAutoInit]
		public BestiaryLearnSetting entry = new BestiaryLearnSetting();

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// In object mode, every combatant the selection yields is removed. Otherwise the
			// configured entry removes itself.
			if (this.useObject)
			{
				var list = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < list.Count; i++)
				{
					// An empty combatant list removes nothing, and the schematic still continues.
					ORK.Game.Bestiary.Remove(list[i]);
				}
			}
			else
			{
				this.entry.Remove();
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.useObject ? this.usedObject.ToString() : this.entry.combatant.ToString();
		}
	}
}

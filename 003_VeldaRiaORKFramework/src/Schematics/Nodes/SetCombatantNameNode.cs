using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
	/// Schematic node for setting a combatant name.
	/// </summary>
	[EditorHelp("Set Combatant Name", "Changes the name of a combatant of the active player group or a defined combatant.\n" +
        "Use an empty name field to reset to the default combatant name.\n" +
        "Please note that this only changes the name of an existing combatant's instance and doesn't change the name in the combatant settings.", "")]
    [NodeInfo("Combatant/Combatant")]
	public class SetCombatantNameNode : BaseSchematicNode
	{
        /// <summary>
        /// The use actor flag.
        /// </summary>
        [EditorHelp("Use Object", "The combatant of an object is used.\n" +
            "If disabled, a member (active or inactive) of the active player group is used.", "")]
		public bool useObject = false;

		/// <summary>
		/// The used actor.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		[EditorCondition("useObject", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// The used combatant if not using an actor.
		/// </summary>
		[EditorHelp("Combatant", "Select the combatant that will be renamed.", "")]
		[EditorElseCondition()]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

		/// <summary>
		/// The name variable.
		/// </summary>
		[EditorHelp("Name", "Define the name that will be used.")]
		[EditorSeparator()]
		public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();

		/// <summary>
		/// If the name count should be reset.
		/// </summary>
		[EditorHelp("Reset Name Count", "Reset the combatant's name count coming from the 'Enemy Count' setting of the battle system.")]
		public bool resetNameCount = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="SetCombatantNameNode"/> class.
		/// </summary>
		public SetCombatantNameNode()
		{
		}

		/// <summary>
		/// Sets the node data.
		/// </summary>
		/// <param name="data">The node data.</param>
		public override void SetData(DataObject data)
		{
			// The base data is read first so the older "actor" key below can overwrite useObject
			// when present.
			base.SetData(data);

			// Older data stored the object flag under "actor"; it is only applied if that key
			// holds a bool, otherwise the value loaded by the base call stays.
			if(data.Contains<bool>("actor"))
			{
				data.Get("actor", ref this.useObject);
			}
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
            if(this.useObject)
            {
                // Only the first non-null combatant found through the object selection is renamed,
                // because of the break below.
                List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
                for(int i = 0; i < combatants.Count; i++)
                {
                    if(combatants[i] != null)
                    {
                        // An empty name resets to the default combatant name, as the node help
                        // states.
                        combatants[i].RenameableName = this.value.GetValue(schematic);
                        if(this.resetNameCount)
                        {
                            // Clearing the name count drops the suffix coming from the battle
                            // system's enemy count setting.
                            combatants[i].NameCount = "";
                        }
                        break;
                    }
                }
            }
			else if(this.combatant.StoredAsset != null)
			{
				// Looks up the group member by its settings; if the active group has no member
				// with those settings, nothing is changed.
				Combatant combatant = ORK.Game.ActiveGroup.GetMember(this.combatant.StoredAsset.Settings);
				if(combatant != null)
				{
					combatant.RenameableName = this.value.GetValue(schematic);
					if(this.resetNameCount)
					{
						combatant.NameCount = "";
					}
				}
			}

			// The node always continues with next, even if no combatant was found or renamed.
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>The node's details.</returns>
		public override string GetNodeDetails()
		{
			// Shows the selection that is actually used, so the text switches with useObject.
			return (this.useObject ? this.usedObject.ToString() : this.combatant.ToString()) + ": " + this.value.ToString(); 
		}
	}
}

/*
 * A schematic node that attaches the configured body-part settings to every combatant found by the
 * object selection, then passes control to the next node. Execute resolves the combatants only
 * when at least one body part is configured. GetNodeDetails builds the editor summary from the
 * same selection and list.
 */
using System.Collections.Generic;
using System.Text;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;

using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node adding body parts to a combatant.
	/// </summary>
	[EditorHelp("Add Combatant Body Part", "Adds body parts to a combatant." +
		"\nPlease note that you can't add body parts to body parts.", "")]
	[NodeInfo("Combatant/Body Part")]
	public class AddCombatantBodyPartNode : BaseSchematicNode
	{
		/* editor properties */
		
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/* custom properties */
		
		[EditorArray("Add Body Part", "Adds a body part to the combatant." +
			"\nBody parts are separate targets on a combatant and use a combatant setup for their status definition." +
			"\nIndividual combatants can add to or replace the default body parts.", "",
			"Remove", "Removes the body part.", "", isCopy=true, isMove=true,
			foldout=true, foldoutText=new string[]{"Body Part", "Select the base combatant and other settings for the body part.", ""})]
		public CombatantBodyPartSetting[] bodyPart = new CombatantBodyPartSetting[0];

		/* methods */
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute (Schematic schematic)
		{
			// With an empty body-part list the combatant lookup is skipped entirely, but the node
			// still finishes below.
			if (this.bodyPart.Length > 0)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for (int i = 0; i < combatants.Count; i++)
				{
					// Null entries from the selection are skipped rather than stopping the loop.
					if (combatants[i] != null)
					{
						// The whole array is handed over once per combatant, so every selected
						// combatant receives the same set of parts.
						combatants[i].AddBodyParts(this.bodyPart);
					}
				}
			}
			// Reached on every path, so the schematic continues through next whether or not
			// anything was added.
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			StringBuilder sb = new StringBuilder(this.usedObject.ToString());
			if (this.bodyPart.Length > 0)
			{
				// The first entry is appended without a separator so commas appear only between
				// entries, e.g. three parts give "Selection: A, B, C".
				sb.Append(": ").Append(this.bodyPart[0].ToString());
				for (int i = 1; i < this.bodyPart.Length; ++i)
				{
					sb.Append(", ").Append(this.bodyPart[i].ToString());
				}
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Body-part nodes use the game object node colour in the editor.
		/// </summary>
		public override Color EditorColor {get {return Maki.EditorSettings.gameObjectNodeColor;}}
	}
}

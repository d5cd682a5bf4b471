/*
 * Removes combatant body parts in one of two modes. In the first, selected combatants that are
 * themselves body parts are detached from their parent. In the second, the chosen body-part
 * combatant setup is looked up on each selected combatant and removed. The node always continues
 * to next.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;

using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node removing body parts from a combatant.
	/// </summary>
	[EditorHelp("Remove Combatant Body Part", "Removes a body part from a combatant." +
		"\nThe body part will also be removed from battle.", "")]
	[NodeInfo("Combatant/Body Part")]
	public class RemoveCombatantBodyPartNode : BaseSchematicNode
	{
		/* editor properties */
		
		[EditorHelp("Body Part Combatant", "Select the body part combatant that'll be removed.", "")]
		[EditorCondition("isBodyPart", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<CombatantAsset> bodyPart;
		
		/// <summary>
		/// In body-part mode this selects the parts themselves; otherwise it selects the parent
		/// combatants.
		/// </summary>
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Defaults to treating the selected combatants as body parts.
		/// </summary>
		[EditorHelp("Is Body Part", "The selected combatant (setting above) is a body part and will be removed from it's parent combatant." +
			"\nIf disabled, a defined body part will be removed from the selected combatant (setting above).")]
		[EditorSeparator]
		public bool isBodyPart = true;

		/* methods */
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute (Schematic schematic)
		{
			// Resolved once and used by both modes.
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			if (this.isBodyPart)
			{
				for (int i = 0; i < combatants.Count; i++)
				{
					// The as-cast turns null entries and ordinary combatants into null, so only
					// actual body parts are processed.
					CombatantBodyPart body_part = combatants[i] as CombatantBodyPart;
					if (body_part != null)
					{
						// Removal goes through the part's parent, which owns the part.
						body_part.Parent.RemoveBodyPart(body_part);
					}
				}
			}
			else
			{
				// Without a selected asset nothing is removed, but the node still finishes.
				if (this.bodyPart.StoredAsset != null)
				{
					for (int i = 0; i < combatants.Count; i++)
					{
						// Combatants without body parts are skipped before the lookup.
						if (combatants[i] != null && combatants[i].HasBodyParts == true)
						{
							// The lookup matches the asset's settings, and at most the one part
							// returned is removed per combatant.
							CombatantBodyPart body_part = combatants[i].GetBodyPart(this.bodyPart.StoredAsset.Settings);
							if (body_part != null)
							{
								combatants[i].RemoveBodyPart(body_part);
							}
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails ()
		{
			// Summary notes body-part mode or names the part being removed.
			return this.usedObject.ToString() + (this.isBodyPart == true ? " (body part)" : ": " + this.bodyPart.ToString());
		}
		
		public override Color EditorColor {get {return Maki.EditorSettings.gameObjectNodeColor;}}
	}
}

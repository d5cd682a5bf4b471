/*
 * A check node that tests whether the chosen status effect on the combatants from userObject was
 * applied by the combatants from targetObject. Every holder and caster pair is tested, and the
 * result goes to next on success or nextFail otherwise. Without a selected status effect it always
 * takes nextFail.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node checking from which combatant a status effect on a combatant was added by.
	/// </summary>
	[EditorHelp("Status Effect Added By", "Checks if a combatant's status effect was added by a defined combatant." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Combatant/Status")]
	public class StatusEffectAddedByNode : BaseSchematicCheckNode
	{
		/* editor properties */

		[EditorTitleLabel("Combatant with Status Effect")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();

		/// <summary>
		/// The combatants that must have added the effect.
		/// </summary>
		[EditorTitleLabel("Check For Combatant")]
		[EditorSeparator]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();

		[EditorHelp("Status Effect", "Select the status effect that will be checked for.", "")]
		[EditorSeparator]
		public AssetSelection<StatusEffectAsset> effect = new AssetSelection<StatusEffectAsset>();

		/// <summary>
		/// One succeeds on the first matching pair; All fails on the first non-matching pair.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the checks must be valid.", "")]
		public Needed needed = Needed.All;
		
		/* methods */
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute (Schematic schematic)
		{
			// No asset means nothing to check, so the fail branch is taken.
			if (this.effect.StoredAsset != null)
			{
				if (this.DoCheck(this.userObject.GetCombatants(schematic), this.targetObject.GetCombatants(schematic), schematic) == true)
				{
					schematic.NodeFinished(this.next);
				}
				else
				{
					schematic.NodeFinished(this.nextFail);
				}
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Tests each non-null holder against each non-null caster. One returns true on the first
		/// match, and All returns false on the first mismatch. Otherwise the result is true only if
		/// some pair matched, e.g. All with two holders both affected by one caster gives true,
		/// while empty lists give false.
		/// </summary>
		private bool DoCheck (List<Combatant> user, List<Combatant> target, Schematic schematic)
		{
			bool valid = false;
			for (int i = 0; i < user.Count; i++)
			{
				if (user[i] != null)
				{
					for (int t = 0; t < target.Count; t++)
					{
						// Null entries are skipped rather than counted as failed checks.
						if (target[t] != null)
						{
							if (user[i].Status.Effects.IsAppliedBy(this.effect.StoredAsset.Settings, target[t]) == true)
							{
								if (this.needed == Needed.One)
								{
									return true;
								}
								
								// Under All, valid records a match while later pairs are still
								// checked.
								valid = true;
							}
							else if (this.needed == Needed.All)
							{
								return false;
							}
						}
					}
				}
			}
			// False when no pair was tested, since valid starts false.
			return valid;
		}

		public override string GetNodeDetails ()
		{
			return this.userObject.ToString() + ": " + this.effect.ToString() + ", " + this.targetObject.ToString();
		}
	}
}

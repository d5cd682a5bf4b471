/*
 * Adds or removes one random status effect per selected combatant. With Limit Effect Type on and
 * at least one type entry, adding draws from the pooled settings of those types. Removing then
 * picks among the combatant's effects returned for those types. Otherwise adding draws from all
 * registered status effects and removing from all applied effects. Each combatant gets its own
 * independent draw, the user matters only when adding, and the node always continues to next.
 */
using System;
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
	/// Node changing the status effects of a combatant.
	/// </summary>
	[EditorHelp("Random Status Effect", "Changes a random status effect on a combatant, e.g. adding a random effect or removing one of the combatant's effects randomly." +
		"\nOptionally limited to defined status effect types.", "")]
	[NodeInfo("Combatant/Status")]
	public class RandomStatusEffectNode : BaseSchematicNode
	{
		/* editor properties */
		
		[EditorCondition("useSeparateUser", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public SchematicObjectSelection userObject;
		
		/// <summary>
		/// Ignored unless limitEffectType is on; an empty array also falls back to the unlimited
		/// branch below.
		/// </summary>
		[EditorHelp("Status Effect Type", "Select the status effect type that will be used." +
		            "\nAll status effects of the selected type can be added/removed.", "")]
		[EditorArray("Add Status Effect Type", "Adds a status effect type that will be used.", "",
		             "Remove", "Removes the status effect type.", "", isCopy=true, isMove=true,
		             noRemoveCount=1,
		             foldout=true, foldoutText=new string[]{"Status Effect Type",
		             "Select the status effect type that will be used.", ""})]
		[EditorCondition("limitEffectType", true)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<StatusEffectTypeAsset>[] effectType;

		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Add/Remove Effect", "If enabled, adds a random status effect." +
			"\nIf disabled, removes a random status effect (already applied to the combatant).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Status Effect Settings")]
		public bool add = false;
		
		[EditorHelp("Force", "The status effect change is forced and ignores the target's status effect immunities." +
			"\nThe hit chance is still used.", "")]
		public bool force = false;
		
		[EditorHelp("Remove Single (Stack)", "Only a single instance of this status effect will be removed." +
			"\nIf disabled, all applied instances will be removed." +
			"\nUse this option if you only want to remove one effect from stacked effects.", "")]
		[EditorCondition("add", false)]
		[EditorEndCondition]
		public bool removeSingle = false;
		
		/// <summary>
		/// Shown only for adding, since the remove calls take no user.
		/// </summary>
		[EditorHelp("Use User Combatant", "Use a defined combatant as user for the status effect changes." +
			"\nIf disabled, the target of the changes is also the user.", "")]
		[EditorSeparator]
		[EditorCondition("add", true)]
		public bool useSeparateUser = false;
		
		[EditorHelp("Limit Effect Type", "Only use status effects of selected status effect types." +
			"\nIf disabled, all status effects will be used.", "")]
		[EditorSeparator]
		public bool limitEffectType = false;

		/* methods */
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute (Schematic schematic)
		{
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			if (combatants.Count > 0)
			{
				// The user is resolved once and shared by all combatants; when it is null each
				// combatant is its own user.
				Combatant user = (this.useSeparateUser == true ? this.userObject.GetCombatant(schematic) : null);
				// A limit with no type entries behaves like no limit.
				if (this.limitEffectType == true && this.effectType.Length > 0)
				{
					if (this.add == true)
					{
						// The pool is filled across all selected types through the ref list and
						// built once, so every combatant draws from the same pool.
						List<StatusEffectSetting> statusEffects = new List<StatusEffectSetting>();
						for (int i = 0; i < this.effectType.Length; i++)
						{
							ORK.StatusEffects.GetEffectsByType(this.effectType[i].StoredAsset, ref statusEffects);
						}
						// If the selected types have no effects, nothing is added.
						if (statusEffects.Count > 0)
						{
							for (int i = 0; i < combatants.Count; i++)
							{
								if (combatants[i] != null)
								{
									// The integer Random.Range excludes its maximum, so with 5
									// pooled settings the index is 0 to 4, drawn separately for
									// each combatant.
									combatants[i].Status.Effects.Add(statusEffects[UnityEngine.Random.Range(0, statusEffects.Count)], (user != null ? user : combatants[i]), null, this.force, false, null, schematic.Variables, schematic.SelectedData);
								}
							}
						}
					}
					else
					{
						// Null type selections are dropped before filtering the applied effects.
						List<StatusEffectTypeAsset> types = new List<StatusEffectTypeAsset>();
						for (int i = 0; i < this.effectType.Length; i++)
						{
							if (this.effectType[i].StoredAsset != null)
							{
								types.Add(this.effectType[i].StoredAsset);
							}
						}
						for (int i = 0; i < combatants.Count; i++)
						{
							if (combatants[i] != null)
							{
								List<StatusEffect> effects = combatants[i].Status.Effects.GetHUDEffects(false, false, types);
								// A combatant without a matching effect is skipped.
								if (effects.Count > 0)
								{
									// Removal targets the picked effect's setting, so removeSingle
									// decides whether one instance or every instance of that
									// setting goes.
									combatants[i].Status.Effects.Remove(effects[UnityEngine.Random.Range(0, effects.Count)].Setting, this.force, this.removeSingle, 1, null);
								}
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < combatants.Count; i++)
					{
						if (combatants[i] != null)
						{
							if (this.add == true)
							{
								// The index ranges over all registered status effects, from 0 to
								// Count minus 1.
								combatants[i].Status.Effects.Add(ORK.StatusEffects.Get(UnityEngine.Random.Range(0, ORK.StatusEffects.Count)), (user != null ? user : combatants[i]), null, this.force, false, null, schematic.Variables, schematic.SelectedData);
							}
							else
							{
								// Without a type limit, any applied effect can be chosen for
								// removal.
								List<StatusEffect> effects = combatants[i].Status.Effects.GetEffects();
								if (effects.Count > 0)
								{
									combatants[i].Status.Effects.Remove(effects[UnityEngine.Random.Range(0, effects.Count)].Setting, this.force, this.removeSingle, 1, null);
								}
							}
						}
					}
				}
			}
			// Reached on every path, including when no combatant was found.
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails ()
		{
			// Summary shows only the combatant and whether the node adds or removes.
			return this.usedObject.ToString() + (this.add == true ? ": Add" : ": Remove");
		}
	}
}

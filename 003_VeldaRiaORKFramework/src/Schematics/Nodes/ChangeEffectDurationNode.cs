/*
 * Changes the remaining duration of status effects and ends those that the change runs out. The
 * effects come either from selected data or from the effects applied to the selected combatants,
 * filtered by all, by effect type or by a single effect. The value is evaluated once per execution
 * and combined with each duration through the float operator. Effects whose change reports true
 * are collected first, and DurationEnd is called on them only after the scan. The node always
 * continues to next.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node changing the duration of status effects.
	/// </summary>
	[EditorHelp("Change Effect Duration", "Changes the duration of applied status effects of a combatant or effects stored in selected data.", "")]
	[NodeInfo("Combatant/Status")]
	public class ChangeEffectDurationNode : BaseSchematicNode
	{
		/* editor properties */
		
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		/// <summary>
		/// Read only when All is off and Use Effect Type is on.
		/// </summary>
		[EditorHelp("Status Effect Type", "Select the status effect type that will be used." +
			"\nAll applied status effects of the selected type will be used.", "")]
		[EditorCondition("useType", true)]
		[EditorAutoInit]
		public AssetSelection<StatusEffectTypeAsset> type;

		[EditorHelp("Use Selected Data", "Use status effects stored in selected data.", "")]
		[EditorSeparator]
		public bool useSelectedData = false;
		
		[EditorTitleLabel("Combatant")]
		[EditorElseCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("All Status Effects", "Use all status effects applied to the combatant.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Status Effect Settings")]
		public bool all = false;
		
		/// <summary>
		/// Ignored when all is set, because the filter below checks all first.
		/// </summary>
		[EditorHelp("Use Effect Type", "Use all status effects of a selected status effect type applied to the combatant." +
			"\nIf disabled, a single selected status effect will be used.", "")]
		[EditorCondition("all", false)]
		public bool useType = false;
		
		[EditorHelp("Status Effect", "Select the status effect that will be used." +
			"\nOnly used if the status effect is applied to the combatant.", "")]
		[EditorElseCondition]
		[EditorEndCondition(3)]
		public AssetSelection<StatusEffectAsset> effect = new AssetSelection<StatusEffectAsset>();

		/// <summary>
		/// Defaults to a set operator, so a value of 3 makes each matched effect's duration 3.
		/// </summary>
		[EditorTitleLabel("Duration Change")]
		[EditorSeparator]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
		
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
		
		/* methods */
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute (Schematic schematic)
		{
			if (this.useSelectedData == true)
			{
				// Only StatusEffect entries are taken from the selected data.
				List<StatusEffect> status_effects = this.selectedData.GetSelectedData(schematic, SelectedDataHelper.Get<StatusEffect>);
				if (status_effects.Count > 0)
				{
					List<StatusEffect> ended_effects = new List<StatusEffect>();
					// Evaluated once, so every effect in this execution gets the same value even
					// if the value source would change between calls.
					float val = this.value.GetValue(schematic);
					for (int i = 0; i < status_effects.Count; i++)
					{
						if (status_effects[i] != null)
						{
							// A true result means the effect should end; it is only queued here so
							// ending happens after all changes are applied.
							if (status_effects[i].ChangeDuration(val, this.floatOperator) == true)
							{
								ended_effects.Add(status_effects[i]);
							}
						}
					}
					// Ending is deferred until every selected effect has been changed.
					for (int i = 0; i < ended_effects.Count; i++)
					{
						ended_effects[i].DurationEnd();
					}
				}
			}
			else
			{
				// Combatant mode, used when selected data is off.
				List<Combatant> targets = this.usedObject.GetCombatants(schematic);
				if (targets.Count > 0)
				{
					List<StatusEffect> ended_effects = new List<StatusEffect>();
					float val = this.value.GetValue(schematic);
					for (int i = 0; i < targets.Count; i++)
					{
						if (targets[i] != null)
						{
							// The list is reused for each target, so one target's ended effects
							// are finished before the next target is scanned.
							ended_effects.Clear();
							// The effects are read once per target, and only those present at that
							// moment are checked.
							List<StatusEffect> applied = targets[i].Status.Effects.GetEffects();
							for (int e = 0; e < applied.Count; e++)
							{
								// Filter order: all wins, then type or single effect, e.g. all off
								// and useType on compares the effect's type with the selected
								// type.
								if (this.all == true || (this.useType == true ? applied[e].Setting.type.Is(this.type) : this.effect.Is(applied[e].Setting)))
								{
									if (applied[e].ChangeDuration(val, this.floatOperator) == true)
									{
										ended_effects.Add(applied[e]);
									}
								}
							}
							
							// Effects are ended only after this target's whole list has been
							// scanned.
							for (int p = 0; p < ended_effects.Count; p++)
							{
								ended_effects[p].DurationEnd();
							}
						}
					}
				}
			}
			// Reached on every path, including when nothing matched.
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails ()
		{
			// Summary shows either the selected data or the combatant with all, type or effect,
			// followed by the operator and value.
			return (this.useSelectedData == true ? this.selectedData.ToString() : this.usedObject.ToString() + ": " + (this.all == true ? "All" : (this.useType == true ? this.type.ToString() : this.effect.ToString()))) + " " + this.floatOperator + " " + this.value.ToString();
		}
	}
}

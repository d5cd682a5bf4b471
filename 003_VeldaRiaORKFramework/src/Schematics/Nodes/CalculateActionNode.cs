/*
 * Runs the battle action that started the schematic against its own targets or a chosen set of
 * combatants, optionally scaled by a damage factor, and picks the next node from the calculation's
 * result. Execute finishes the node in one of two ways: from the calculation callback, or at once
 * through 'next' when there is no action or no valid targets. The Critical, Miss and Block slots
 * are packed behind slot 0 in that order, and disabled ones are skipped. GetNextName, GetNext,
 * SetNext and GetNextCount all share this packing, so changing one means changing all four.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Calculate action node.
	/// </summary>
	[EditorHelp("Calculate Action", 
		"Calculates the actual battle action outcome (i.e. the attack, ability or item use, etc.) and the damage done (damage, refresh, miss or status effect texts are displayed).\n" +
		"This node can automatically animate the target according to what happened in the battle action (e.g. play the damage animation defined for the combatant).\n" +
		"Don't use this node if you want to use 'Damage Dealer' and 'Damage Zone' components to handle a battle action's outcome.\n" +
		"You can use multiple 'Calculate' node to create multi-damage attacks (i.e. attacks/abilities with more than one damage).\n" +
		"The next node that will be executed can optionally depend on the outcome of the calculation - 'Next' is executed on a standard hit or if no other criteria matched.\n" +
		"When using 'Critical', 'Miss' and 'Block' slots, the one with the highest count (e.g. 2 criticals > 1 miss) is used.\n" +
		"The schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Action Outcome")]
	public class CalculateActionNode : BaseSchematicNode
	{
		/// <summary>
		/// The actual damage factor.
		/// </summary>
		[EditorHelp("Damage Factor", 
			"The outcome of the calculation will be multiplied by this value, e.g.:\n" +
			"- A damage factor of 1 means normal damage.\n" +
			"- A damage factor of 2 means double damage.\n" +
			"- A damage factor of 0.5 means half damage.")]
		[EditorCondition("setFactor", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> dmgFactor;
		/// <summary>
		/// The used other targets.
		/// </summary>
		[EditorCondition("useOtherTargets", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection otherTargets;
		/// <summary>
		/// The options for the calculation.
		/// </summary>
		[EditorTitleLabel("Calculation Options")]
		public ActionCalculationOptions calculationOptions = new ActionCalculationOptions();
		/// <summary>
		/// Used reconsume.
		/// </summary>
		[EditorHelp("Reconsume", "Using the action will consume the use costs or item again, even if it already has been consumed.\n" +
			"If disabled, the action will only consume the use costs or item the first time the calculation happens.", "")]
		public bool reconsume = false;
		/// <summary>
		/// Use the damage factor.
		/// </summary>
		[EditorHelp("Set Damage Factor", "Set the damage factor of the calculation.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Damage Factor")]
		public bool setFactor = false;
		/// <summary>
		/// Use different targets.
		/// </summary>
		[EditorHelp("Use Other Targets", "Define combatants as targets instead of using the targets the action originally found.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Other Targets")]
		public bool useOtherTargets = false;
		/// <summary>
		/// Use the 'Critical' next node.
		/// </summary>
		[EditorHelp("Use 'Critical' Next", "Enables using a different 'Next' slot when the calculation results in a critical hit.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Additional 'Next' Slots")]
		public bool useCritical = false;
		/// <summary>
		/// The 'Critical' next node.
		/// </summary>
		[EditorHide]
		public int nextCritical = -1;
		/// <summary>
		/// Use the 'Miss' next node.
		/// </summary>
		[EditorHelp("Use 'Miss' Next", "Enables using a different 'Next' slot when the calculation results in a miss.", "")]
		public bool useMiss = false;
		/// <summary>
		/// The 'Miss' next node.
		/// </summary>
		[EditorHide]
		public int nextMiss = -1;
		/// <summary>
		/// Use the 'Block' next node.
		/// </summary>
		[EditorHelp("Use 'Block' Next", "Enables using a different 'Next' slot when the calculation results in a block.", "")]
		public bool useBlock = false;
		/// <summary>
		/// The 'Block' next node.
		/// </summary>
		[EditorHide]
		public int nextBlock = -1;

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// Runs after base.SetData, so a top-level 'animate' bool, when present, overwrites
			// calculationOptions.animate with its value.
			base.SetData(data);
			// deprecated data
			if (data.Contains<bool>("animate"))
			{
				data.Get("animate", ref calculationOptions.animate);
			}
		}

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			var calculated = false;
			// Null when the schematic was not started by a battle action; then nothing is
			// calculated and 'next' runs.
			var action = schematic.GetBattleAction();
			if (action != null)
			{
				// Either the combatants from the selection, or a new list copied from
				// action.target rather than the action's own collection.
				var targets = useOtherTargets ? otherTargets.GetCombatants(schematic) :
					new System.Collections.Generic.List<Combatant>(action.target);
				// When HasTargets rejects the list, calculated stays false and the node falls
				// through to 'next'.
				if (action.HasTargets(targets))
				{
					// Defaults to 1, which leaves the outcome unchanged; it is replaced only when
					// setFactor is on.
					var factor = 1.0f;
					if (setFactor)
					{
						factor = dmgFactor.GetValue(schematic);
					}
					if (reconsume)
					{
						// Clearing the flag lets this calculation consume use costs or the item
						// again, even if an earlier calculation already did.
						action.ConsumeDone = false;
					}
					// Set before Calculate so the fallback below is skipped; from here on, only
					// the callback finishes the node.
					calculated = true;
					action.Calculate(targets, factor, calculationOptions, null, 
						new ActionCalculationFinished(delegate(ActionResults results)
						{
							if (schematic != null)
							{
								// Starts at 'next', which also covers a null results object or a
								// result whose slot is disabled, e.g. a Miss while useMiss is off.
								var nextNode = next;
								if (results != null)
								{
									var effect = results.GetResult();
									// Checked in Critical, Miss, Block order, and a result only
									// switches slots when its flag is enabled.
									if (BattleActionResult.Critical == effect && useCritical)
									{
										nextNode = nextCritical;
									}
									else if (BattleActionResult.Miss == effect && useMiss)
									{
										nextNode = nextMiss;
									}
									else if (BattleActionResult.Block == effect && useBlock)
									{
										nextNode = nextBlock;
									}
								}
								// Called inside the callback, so the schematic continues only
								// after the calculation reports back.
								schematic.NodeFinished(nextNode);
							}
						}));
				}
			}
			if (!calculated)
			{
				schematic.NodeFinished(next);
			}
		}

		/// <summary>
		/// Gets the name of the next node.
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			// Example of the packing: with useCritical off and useMiss and useBlock on, the count
			// is 3, index 1 is 'Miss' and index 2 is 'Block'. Index 3 exists only when all three
			// flags are on.
			if (index == 0)
			{
				return "Next";
			}
			else if (index == 1)
			{
				if (useCritical)
				{
					return "Critical";
				}
				else if (useMiss)
				{
					return "Miss";
				}
				else
				{
					// Reached when Critical and Miss are both off, so Block is the only extra
					// slot.
					return "Block";
				}
			}
			else if (index == 2)
			{
				if (useCritical && useMiss)
				{
					return "Miss";
				}
				else
				{
					return "Block";
				}
			}
			else if (index == 3)
			{
				return "Block";
			}
			// Indices outside the slot range get an empty name.
			return "";
		}

		/// <summary>
		/// Gets the count of next nodes.
		/// </summary>
		/// <returns>The next count.</returns>
		public override int GetNextCount()
		{
			// Slot 0 'Next' always exists, and each enabled flag adds one slot, so the count
			// ranges from 1 to 4.
			var count = 1;
			if (useCritical)
			{
				count++;
			}
			if (useMiss)
			{
				count++;
			}
			if (useBlock)
			{
				count++;
			}
			return count;
		}

		/// <summary>
		/// Gets the next node.
		/// </summary>
		/// <returns>The next.</returns>
		/// <param name="index">Index.</param>
		public override int GetNext(int index)
		{
			// Must mirror GetNextName so that each named slot returns its matching stored node
			// index.
			if (index == 0)
			{
				return next;
			}
			else if (index == 1)
			{
				if (useCritical)
				{
					return nextCritical;
				}
				else if (useMiss)
				{
					return nextMiss;
				}
				else
				{
					return nextBlock;
				}
			}
			else if (index == 2)
			{
				if (useCritical && useMiss)
				{
					return nextMiss;
				}
				else
				{
					return nextBlock;
				}
			}
			else if (index == 3)
			{
				return nextBlock;
			}
			// Returns -1 for indices with no slot, the same value the unset slot fields start
			// with.
			return -1;
		}

		/// <summary>
		/// Sets the name of the next.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="next">Next.</param>
		public override void SetNext(int index, int next)
		{
			// Writes to the field GetNext reads for the same index. Toggling a flag later leaves
			// stored values in their fields but shifts which index reaches them.
			if (index == 0)
			{
				this.next = next;
			}
			else if (index == 1)
			{
				if (useCritical)
				{
					this.nextCritical = next;
				}
				else if (useMiss)
				{
					this.nextMiss = next;
				}
				else
				{
					this.nextBlock = next;
				}
			}
			else if (index == 2)
			{
				if (useCritical && useMiss)
				{
					this.nextMiss = next;
				}
				else
				{
					this.nextBlock = next;
				}
			}
			else if (index == 3)
			{
				this.nextBlock = next;
			}
		}
	}
}

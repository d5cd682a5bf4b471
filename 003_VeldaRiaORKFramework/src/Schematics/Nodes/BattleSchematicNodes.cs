/*
 * Four schematic nodes for battle actions. Three of them read or write the predetermined outcome
 * stored on the running battle action, and one switches DamageDealer components on chosen game
 * objects. Each Execute fetches the action with schematic.GetBattleAction(). It leaves the action
 * alone when that is null, and it always ends with schematic.NodeFinished so the schematic moves
 * on. The determine node asks the action to predetermine results and then branches on them. The
 * set node replaces or clears action.PredeterminedResults directly. The check node only reads that
 * value, so it takes its Undetermined branch unless something, such as the other two nodes, has
 * set it.
 */
using System.Collections.Generic;

using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Branches the schematic on the action outcome that the battle action itself predetermines for
	/// the chosen targets. Four slots are used: Next/Hit, Critical, Miss and Block.
	/// </summary>
	[NodeInfo("Battle/Action Outcome")]
	[EditorHelp("Determine Action Outcome",
				"Determines if an action's outcome is hit, critical hit, miss or block.\n" +
				"This'll set the outcome for the used targets, either only for the next calculation or for all calculations (during this action).\n" +
				"Only used by ability and item actions - all other actions don't have any other outcome than 'Next' (i.e. hit).\n" +
				"The schematic must be started by a battle action to use this node.", "")]
	public class DetermineActionOutcomeNode : BaseSchematicNode
	{
		[EditorHelp("Use Once",
				"The predetermined action outcome is only used for the next calculation.\n" +
				"If disabled, the outcome is used for all further calculations (during this action).")]
		public bool useOnce = true;
		[EditorHelp("Use Other Targets", "Define combatants as targets instead of using the targets the action originally found.")]
		[EditorSeparator]
		[EditorTitleLabel("Other Targets")]
		public bool useOtherTargets = false;
		[EditorCondition("useOtherTargets", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection otherTargets;

		/// <summary>
		/// Hidden slot targets for the three extra branches, set through SetNext with index 1 to 3.
		/// Their default of -1 is also the value GetNext returns for an unknown index.
		/// </summary>
		[EditorHide]
		public int nextCritical = -1;
		[EditorHide]
		public int nextMiss = -1;
		[EditorHide]
		public int nextBlock = -1;

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic executing this node.</param>
		public override void Execute(Schematic schematic)
		{
			// Next/Hit is used when there is no battle action, when no results exist after
			// predetermining, or when the result is none of Critical, Miss or Block.
			int outcome = this.next;

			BaseAction action = schematic.GetBattleAction();
			if (action != null)
			{
				// The action's own targets are copied into a new list, so the list handed on is
				// not action.target itself.
				List<Combatant> targets = this.useOtherTargets ? this.otherTargets.GetCombatants(schematic)
															   : new List<Combatant>(action.target);

				// This call has to come before PredeterminedResults is read below, because the
				// branch is picked from what this call leaves on the action.
				action.PredetermineResults(this.useOnce, targets);

				if (action.PredeterminedResults != null)
				{
					// The parameterless GetResult gives one overall BattleActionResult for the
					// action, not a result per combatant.
					var result = action.PredeterminedResults.GetResult();
					if (BattleActionResult.Critical == result)
					{
						outcome = this.nextCritical;
					}
					else if (BattleActionResult.Miss == result)
					{
						outcome = this.nextMiss;
					}
					else if (BattleActionResult.Block == result)
					{
						outcome = this.nextBlock;
					}
				}
			}

			schematic.NodeFinished(outcome);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		public override string GetNodeDetails()
		{
			// The editor label shows "Once" only when the outcome applies to the next calculation
			// alone.
			return (this.useOnce) ? "Once" : "";
		}

		/// <summary>
		/// Gets the name of the next point.
		/// </summary>
		public override string GetNextName(int index)
		{
			// The slot order 0 Next/Hit, 1 Critical, 2 Miss, 3 Block must stay the same as in
			// GetNext and SetNext, because the three methods are matched by index.
			if (index == 0)
			{
				return "Next/Hit";
			}
			else if (index == 1)
			{
				return "Critical";
			}
			else if (index == 2)
			{
				return "Miss";
			}
			else if (index == 3)
			{
				return "Block";
			}
			// An index outside 0 to 3 gets an empty name.
			return "";
		}

		/// <summary>
		/// Gets the nodes next points.
		/// </summary>
		public override int GetNextCount()
		{
			// This count must match the number of indices that GetNext and SetNext handle.
			return 4;
		}

		/// <summary>
		/// Gets the next node.
		/// </summary>
		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return this.next;
			}
			else if (index == 1)
			{
				return this.nextCritical;
			}
			else if (index == 2)
			{
				return this.nextMiss;
			}
			else if (index == 3)
			{
				return this.nextBlock;
			}
			// An unknown index reports -1, the same value as an unconnected extra slot.
			return -1;
		}

		/// <summary>
		/// Sets the next node
		/// </summary>
		public override void SetNext(int index, int next)
		{
			// An index outside 0 to 3 is ignored, and no field changes.
			if (index == 0)
			{
				this.next = next;
			}
			else if (index == 1)
			{
				this.nextCritical = next;
			}
			else if (index == 2)
			{
				this.nextMiss = next;
			}
			else if (index == 3)
			{
				this.nextBlock = next;
			}
		}
	}

	/// <summary>
	/// Reads the outcome already stored on the action and branches on it without computing or
	/// changing it. Five slots are used: Next, Critical, Miss, Block and Undetermined.
	/// </summary>
	[NodeInfo("Battle/Action Outcome")]
	[EditorHelp("Check Det. Action Outcome",
				"Checks the previously determined action outcome (via 'Determine Action Outcome' or 'Set Det. Action Outcome' nodes).\n" +
				"The schematic must be started by a battle action to use this node.", "")]
	public class CheckDeterminedActionOutcomeNode : BaseSchematicNode
	{
		[EditorHelp("Check Combatant", "Checks the determined outcome for a defined combatant.", "")]
		public bool checkCombatant = false;
		[EditorCondition("checkCombatant", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;

		[EditorHide]
		public int nextCritical = -1;
		[EditorHide]
		public int nextMiss = -1;
		[EditorHide]
		public int nextBlock = -1;
		/// <summary>
		/// Slot 4 is taken when there is no battle action or no stored outcome. In per-combatant
		/// mode it is also taken when the result matches none of the four outcomes.
		/// </summary>
		[EditorHide]
		public int nextUndetermined = -1;

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic executing this node.</param>
		public override void Execute(Schematic schematic)
		{
			// Undetermined is the starting value, so a missing action or a null
			// PredeterminedResults leads here without any further check.
			int outcome = this.nextUndetermined;

			BaseAction action = schematic.GetBattleAction();
			if (action != null && action.PredeterminedResults != null)
			{
				if (this.checkCombatant)
				{
					// Per-combatant mode asks for the result of the selected combatants. Only Hit
					// maps to Next, so any other value, for example None, leaves the Undetermined
					// branch in place.
					var result = action.PredeterminedResults.GetResult(this.usedObject.GetCombatants(schematic));

					if (CombatantBattleActionResult.Critical == result)
					{
						outcome = this.nextCritical;
					}
					else if (CombatantBattleActionResult.Miss == result)
					{
						outcome = this.nextMiss;
					}
					else if (CombatantBattleActionResult.Block == result)
					{
						outcome = this.nextBlock;
					}
					else if (CombatantBattleActionResult.Hit == result)
					{
						outcome = this.next;
					}
				}
				else
				{
					// In overall mode every result other than Critical, Miss or Block, Hit
					// included, goes to Next. Undetermined is then reached only when nothing is
					// stored at all.
					var result = action.PredeterminedResults.GetResult();

					if (BattleActionResult.Critical == result)
					{
						outcome = this.nextCritical;
					}
					else if (BattleActionResult.Miss == result)
					{
						outcome = this.nextMiss;
					}
					else if (BattleActionResult.Block == result)
					{
						outcome = this.nextBlock;
					}
					else
					{
						outcome = this.next;
					}
				}
			}

			schematic.NodeFinished(outcome);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		public override string GetNodeDetails()
		{
			// String concatenation shows the selection's text form only when a combatant is
			// checked.
			return (this.checkCombatant) ? ""+this.usedObject : "";
		}

		/// <summary>
		/// Gets the name of the next point.
		/// </summary>
		public override string GetNextName(int index)
		{
			// The slot order must match GetNext and SetNext, and index 4 is Undetermined.
			if (index == 0)
			{
				return "Next";
			}
			else if (index == 1)
			{
				return "Critical";
			}
			else if (index == 2)
			{
				return "Miss";
			}
			else if (index == 3)
			{
				return "Block";
			}
			else if (index == 4)
			{
				return "Undetermined";
			}
			return "";
		}

		/// <summary>
		/// Gets the nodes next points.
		/// </summary>
		public override int GetNextCount()
		{
			return 5;
		}

		/// <summary>
		/// Gets the next node.
		/// </summary>
		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return this.next;
			}
			else if (index == 1)
			{
				return this.nextCritical;
			}
			else if (index == 2)
			{
				return this.nextMiss;
			}
			else if (index == 3)
			{
				return this.nextBlock;
			}
			else if (index == 4)
			{
				return this.nextUndetermined;
			}
			return -1;
		}

		/// <summary>
		/// Sets the next node.
		/// </summary>
		public override void SetNext(int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index == 1)
			{
				this.nextCritical = next;
			}
			else if (index == 2)
			{
				this.nextMiss = next;
			}
			else if (index == 3)
			{
				this.nextBlock = next;
			}
			else if (index == 4)
			{
				this.nextUndetermined = next;
			}
		}
	}

	/// <summary>
	/// Writes the stored outcome directly, either forcing the same result for every target or
	/// clearing it. It has a single Next slot.
	/// </summary>
	[NodeInfo("Battle/Action Outcome")]
	[EditorHelp("Set Det. Action Outcome",
				"Sets the determined action outcome.\n" +
				"You can use this to e.g. force critical hits, or clear the previously determined outcome.\n" +
				"Please note that only abilities and items use the determined action outcome.\n" +
				"The schematic must be started by a battle action to use this node.", "")]
	public class SetDeterminedActionOutcomeNode : BaseSchematicNode
	{
		/// <summary>
		/// None does not store a None result; it removes the stored outcome altogether (see
		/// Execute).
		/// </summary>
		[EditorHelp("Action Outcome", "Define the action outcome (for all targets):\n" +
				"- None: Removes the determined action outcome.\n" +
				"- Hit: A normal hit.\n" +
				"- Critical: A critical hit (ability only).\n" +
				"- Miss: A missed hit.\n" +
				"- Blocked: A blocked hit.")]
		public CombatantBattleActionResult result = CombatantBattleActionResult.None;
		[EditorHelp("Use Once",
				"The predetermined action outcome is only used for the next calculation.\n" +
				"If disabled, the outcome is used for all further calculations (during this action).")]
		[EditorCondition("result", CombatantBattleActionResult.None)]
		[EditorElseCondition]
		public bool useOnce = true;
		[EditorHelp("Use Other Targets", "Define combatants as targets instead of using the targets the action originally found.")]
		[EditorSeparator]
		[EditorTitleLabel("Other Targets")]
		public bool useOtherTargets = false;
		[EditorCondition("useOtherTargets", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public SchematicObjectSelection otherTargets;

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic executing this node.</param>
		public override void Execute(Schematic schematic)
		{
			BaseAction action = schematic.GetBattleAction();
			if (action != null)
			{
				// Setting the value to null is what makes a later check node take its Undetermined
				// branch.
				if (CombatantBattleActionResult.None == this.result)
				{
					action.PredeterminedResults = null;
				}
				else
				{
					List<Combatant> targets = this.useOtherTargets ? this.otherTargets.GetCombatants(schematic)
																   : new List<Combatant>(action.target);
					// A fresh results object replaces any earlier one instead of being merged with
					// it, so targets left out here lose their previous outcome.
					var results = new ActionResultsPredetermined();
					results.useOnce = this.useOnce;

					// Every target gets the same result. An empty target list still replaces the
					// old results with an empty set.
					for (int i = 0, count = targets.Count; i < count; ++i)
					{
						results.Add(targets[i], this.result);
					}

					action.PredeterminedResults = results;
				}
			}

			// Next is taken whether or not a battle action was found.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		public override string GetNodeDetails()
		{
			// Shows, for example, "Critical (once)" for Critical with useOnce enabled, "Miss" when
			// useOnce is off, and "Clear" for None.
			return (CombatantBattleActionResult.None == this.result) ? "Clear"
																	: this.result + ((this.useOnce) ? " (once)" : "");
		}
	}

	/// <summary>
	/// Turns DamageDealer components on or off on the selected objects and their children. When
	/// activating it can also give them the battle action, audio and a prefab to use when they deal
	/// damage.
	/// </summary>
	[NodeInfo("Battle/Action Outcome")]
	[EditorHelp("Activate Damage Dealer",
				"Activates/deactivates 'Damage Dealer' components of the user of the battle action (or on spawned prefabs).\n" +
				"'Damage Dealer' components can't do damage without being activated.\n" +
				"The schematic must be started by a battle action to use this node.", "")]
	public class ActivateDamageDealerNode : BaseSchematicNode
	{
		[EditorTitleLabel("Activate/Deactivate On")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();
		[EditorHelp("Activate", "The 'Damage Dealer' components will be set active (i.e. they will do damage).\n" +
				"If disabled, the 'Damage Dealer' components will be set inactive (i.e. they won't do damage).", "")]
		[EditorSeparator]
		public bool activate = true;
		[EditorHelp("Auto Deactivate", "Automatically deactivate the damage dealer after a defined amount of time.")]
		[EditorCondition("activate", true)]
		public bool autoDeactivate = false;
		[EditorHelp("Deactivate After (s)", "The time in seconds after which the damage dealer will be deactivated.")]
		[EditorCondition("autoDeactivate", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> autoDeactivateAfter;

		[EditorHelp("Use Action Tags",
				"Use the tags of the battle action (i.e. the tags defined in an ability's or item's 'Damage Dealer Settings').",
				"")]
		[EditorSeparator]
		[EditorTitleLabel("Activation Tags")]
		public bool useActionTags = true;
		[EditorHelp("Tag", "Define the tag that will be used to activate/deactivate the damage dealer.\n" +
				"Damage dealers that match one of the defined tags will be activated/deactivated, ignoring if they're " +
				"set up for this ability/item or not.", "")]
		[EditorWidth(hideName = true)]
		[EditorArray("Add Tag", "Adds a tag.\nDamage dealers that match one of the defined tags will be activated/deactivated, " +
				"ignoring if they're set up for this ability/item or not.", "",
				"Remove", "Removes this tag.", "",
				isHorizontal = true)]
		public string[] activationTags = new string[0];

		[EditorHelp("Set Action", "Sets the action of the 'Damage Dealer' components.\n" +
				"If disabled, the 'Damage Dealer' components need to already have an action set (e.g. via a " +
				"'Set Damage Dealer Action' node), or they can't do damage.", "")]
		[EditorSeparator]
		[EditorCondition("activate", true)]
		public bool setAction = true;
		[EditorHelp("Add Audio", "An audio clip is played on the game object hit by the damage dealer (when doing damage).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Audio Settings")]
		[EditorCondition("setAction", true)]
		public bool addAudio = false;
		[EditorHelp("Use Action Audio",
				"Use the audio settings of the battle action (i.e. the audio settings defined in an ability's or item's " +
				"'Damage Dealer Settings').",
				"")]
		[EditorCondition("addAudio", true)]
		public bool useActionAudio = false;
		[EditorHelp("Use Sound Type", "The target combatant's defined sound of a selected sound type will be used.", "")]
		[EditorCondition("useActionAudio", false)]
		public bool useSoundType = false;
		[EditorHelp("Sound Type", "Select the sound type that will be played.", "")]
		[EditorCondition("useSoundType", true)]
		[EditorAutoInit]
		public AssetSelection<SoundTypeAsset> soundType;
		[EditorHelp("Use Target Sound", "Use the target combatant's audio clip.\nIf disabled, the user combatant's audio clip is used.", "")]
		public bool targetSound = false;
		[EditorHelp("Audio Clip", "Select the audio clip that will be played.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public SchematicAudioClipSelection audioClip = new SchematicAudioClipSelection();

		[EditorSeparator]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public PlayAudioSettings audio;

		[EditorHelp("Add Prefab",
				"A prefab is spawned on the position it hit an object when doing damage.\n" +
				"The spawned prefab can't be used by this schematic.\n" +
				"Please note that only using 'Collision' to deal damage will use the hit position, using 'Trigger' will use " +
				"the position of the combatant.",
				"")]
		[EditorSeparator]
		[EditorTitleLabel("Prefab Settings")]
		public bool addPrefab = false;
		[EditorHelp("Use Action Prefab",
				"Use the prefab settings of the battle action (i.e. the prefab settings defined in an ability's or item's " +
				"'Damage Dealer Settings').",
				"")]
		[EditorCondition("addPrefab", true)]
		public bool useActionPrefab = false;
		/// <summary>
		/// This is an index passed to schematic.GetPrefab when the action's own prefab settings are
		/// not used.
		/// </summary>
		[EditorHelp("Prefab", "Select the prefab that will be used.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 2)]
		[EditorCondition("useActionPrefab", false)]
		public int prefab = 0;
		[EditorHelp("Mount Prefab", "Parent/mount the prefab to the combatant that was hit.", "")]
		public bool mountPrefab = false;
		[EditorHelp("Stop Particles", "Particles emitting from the prefab will stop emitting.", "")]
		public bool stopParticles = false;
		[EditorHelp("Stop After (s)", "The time in seconds before emitting particles will stop.", "")]
		[EditorCondition("stopParticles", true)]
		[EditorEndCondition]
		public float stopAfter = 1f;
		/// <summary>
		/// Passed unchanged to SetPrefab as the destroy time.
		/// </summary>
		[EditorHelp("Destroy After (s)", "The spawned prefab will be destroyed after the set amout of time in seconds.\n" +
				"Set to 0 if you don't want to destroy it after time.", "")]
		[EditorEndCondition(3)]
		public float after = 0f;

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic executing this node.</param>
		public override void Execute(Schematic schematic)
		{
			BaseAction action = schematic.GetBattleAction();
			// With setAction on and no battle action, nothing is touched at all. With setAction
			// off the node still works without an action, relying only on tags.
			if (!this.setAction || action != null)
			{
				List<GameObject> list = this.onObject.GetObjects(schematic);
				for (int i = 0, count = list.Count; i < count; ++i)
				{
					if (list[i] != null)
					{
						// The true argument also collects components on inactive child objects, so
						// dealers can be set up before their objects are shown.
						DamageDealer[] comp = list[i].GetComponentsInChildren<DamageDealer>(true);
						for (int k = 0, ccount = comp.Length; k < ccount; ++k)
						{
							// Components marked alwaysOn are never changed. Any other component
							// qualifies if its tags match a non-empty activationTags array, or,
							// when setAction is on, if action.CheckDamageDealer accepts it, with
							// useActionTags passed through to that check.
							if (!comp[k].settings.alwaysOn &&
								((!this.setAction && this.activationTags.Length > 0 && comp[k].CheckTags(this.activationTags)) ||
								(this.setAction && action != null && action.CheckDamageDealer(comp[k], this.useActionTags)) ||
								(this.activationTags.Length > 0 && comp[k].CheckTags(this.activationTags))))
							{
								// The timer is only started when activating; deactivating ignores
								// autoDeactivate.
								if (this.activate && this.autoDeactivate)
								{
									comp[k].AutoDeactivateAfter(this.autoDeactivateAfter.GetValue(schematic));
								}

								// The outer guard means the action is never null here when
								// setAction is on. The inner branch is therefore decided by
								// activate alone.
								if (this.setAction)
								{
									if (this.activate && action != null)
									{
										// The activation info is fetched once per component. It
										// can be null, and it is checked only where the action's
										// own audio or prefab settings are used.
										var info = action.GetDamageDealerActivation();

										comp[k].SetAction(action);

										if (this.addAudio)
										{
											if (this.useActionAudio)
											{
												if (info != null)
												{
													info.AddAudio(comp[k], action.User);
												}
											}
											else if (this.useSoundType)
											{
												// With targetSound the sound type and audio settings
												// go to the component. Otherwise the user
												// combatant's clip for that sound type is looked up
												// now and passed as a fixed clip.
												if (this.targetSound)
												{
													comp[k].SetAudioType(this.soundType, this.audio);
												}
												else
												{
													comp[k].SetAudioClip(action.User.Animations.GetAudioClip(this.soundType), this.audio);
												}
											}
											else
											{
												comp[k].SetAudioClip(this.audioClip.GetAudioClip(schematic), this.audio);
											}
										}

										if (this.addPrefab)
										{
											if (this.useActionPrefab)
											{
												if (info != null)
												{
													info.AddPrefab(comp[k]);
												}
											}
											else
											{
												// When stopParticles is off, -1 is passed as the
												// stop time. With it on and stopAfter at 1, the
												// value passed is 1.
												comp[k].SetPrefab(schematic.GetPrefab(this.prefab),
																this.mountPrefab, this.after, this.stopParticles ? this.stopAfter : -1);
											}
										}
									}
									else
									{
										// Deactivating with setAction on also removes the action
										// from the component.
										comp[k].SetAction(null);
									}
								}
								// This runs after all configuration, so a component is switched on
								// only once its action, audio and prefab have been set.
								comp[k].SetDamageActive(this.activate);
							}
						}
					}
				}
			}

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		public override string GetNodeDetails()
		{
			// The label shows the object selection followed by ": Activate" or ": Deactivate".
			return this.onObject + ((this.activate) ? ": Activate" : ": Deactivate");
		}
	}
}

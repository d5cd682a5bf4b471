/*
 * Schematic nodes that apply the outcome of the battle action that started the schematic, read
 * through GetBattleAction. Depending on the node, they write the action into damage dealers,
 * trigger damage zones, run an ability or item calculation, or test whether the action was
 * countered. The damage dealer, damage zone and counter nodes do nothing to objects without an
 * action. The two calculation nodes still run without one and pass a multiplier of 1. Check nodes
 * end on next or nextFail depending on their result; the others always end on next in the same
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Writes the action and optional audio and prefab settings into every DamageDealer under the
	/// selected objects, inactive children included. Dealers whose settings are always on are left
	/// completely untouched. With setAction off, the remaining dealers get their action cleared
	/// instead.
	/// </summary>
	[EditorHelp("Set Damage Dealer Action", "Sets the action of 'Damage Dealer' components of the user of the battle action (or on spawned prefabs).\nThis node only sets the action, sound and prefab of 'Damage Dealer' components, it needs to be activated via an 'Activate Damage Dealer' node as well.\n'Damage Dealer' components can't do damage without an action (and being activated).\nThe schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Action Outcome")]
	public class SetDamageDealerActionNode : BaseSchematicNode
	{
		[EditorTitleLabel("Set Action On")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();
		[EditorHelp("Set Action", "Sets the action of the 'Damage Dealer' components.\nIf disabled, the current action of the 'Damage Dealer' components will be removed (i.e. they won't do damage).", "")]
		[EditorSeparator]
		public bool setAction = true;
		[EditorHelp("Auto Deactivate", "Automatically deactivate the damage dealer after a defined amount of time (after it was activated).")]
		[EditorCondition("setAction", true)]
		public bool autoDeactivate = false;
		[EditorHelp("Deactivate After (s)", "The time in seconds after which the damage dealer will be deactivated.")]
		[EditorCondition("autoDeactivate", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public FloatValue<SchematicObjectSelection> autoDeactivateAfter;
		[EditorHelp("Add Audio", "An audio clip is played on the game object hit by the damage dealer (when doing damage).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Audio Settings")]
		[EditorCondition("setAction", true)]
		public bool addAudio = false;
		[EditorHelp("Use Action Audio", "Use the audio settings of the battle action (i.e. the audio settings defined in an ability's or item's 'Damage Dealer Settings').", "")]
		[EditorCondition("addAudio", true)]
		public bool useActionAudio = false;
		[EditorHelp("Use Sound Type", "The target combatant's defined sound of a selected sound type will be used.", "")]
		[EditorCondition("useActionAudio", false)]
		public bool useSoundType = false;
		[EditorHelp("Sound Type", "Select the sound type that will be played.", "")]
		[EditorCondition("useSoundType", true)]
		[EditorAutoInit()]
		public AssetSelection<SoundTypeAsset> soundType;
		[EditorHelp("Use Target Sound", "Use the target combatant's audio clip.\nIf disabled, the user combatant's audio clip is used.", "")]
		public bool targetSound = false;
		[EditorHelp("Audio Clip", "Select the audio clip that will be played.", "")]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public SchematicAudioClipSelection audioClip = new SchematicAudioClipSelection();
		[EditorSeparator]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public PlayAudioSettings audio;
		[EditorHelp("Add Prefab", "A prefab is spawned on the position it hit an object when doing damage.\nThe spawned prefab can't be used by this schematic.\nPlease note that only using 'Collision' to deal damage will use the hit position, using 'Trigger' will use the position of the combatant.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Prefab Settings")]
		public bool addPrefab = false;
		[EditorHelp("Use Action Prefab", "Use the prefab settings of the battle action (i.e. the prefab settings defined in an ability's or item's 'Damage Dealer Settings').", "")]
		[EditorCondition("addPrefab", true)]
		public bool useActionPrefab = false;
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
		[EditorEndCondition()]
		public float stopAfter = 1.0f;
		[EditorHelp("Destroy After (s)", "The spawned prefab will be destroyed after the set amout of time in seconds.\nSet to 0 if you don't want to destroy it after time.", "")]
		[EditorEndCondition(2)]
		public float after = 0.0f;

		public override void Execute(Schematic schematic)
		{
			// Without a battle action no dealer is touched, but the node still continues to next.
			BaseAction action = schematic.GetBattleAction();

			if (action != null)
			{
				List<GameObject> objects = onObject.GetObjects(schematic);

				for (int i = 0; i < objects.Count; i++)
				{
					if (objects[i] != null)
					{
						DamageDealer[] components = objects[i].GetComponentsInChildren<DamageDealer>(true);

						for (int j = 0; j < components.Length; j++)
						{
							// Always-on dealers are skipped in both branches, so they are neither
							// set nor cleared.
							if (!components[j].settings.alwaysOn)
							{
								if (setAction)
								{
									if (autoDeactivate)
									{
										// Auto-deactivation is configured on the dealer before its
										// action is set.
										components[j].AutoDeactivateAfter(autoDeactivateAfter.GetValue(schematic));
									}

									// This is fetched once per dealer and may be null. In that
									// case the action audio and action prefab options add nothing,
									// with no fallback to the node's own settings.
									DamageDealerActivation activation = action.GetDamageDealerActivation();

									components[j].SetAction(action);

									if (addAudio)
									{
										if (useActionAudio)
										{
											if (activation != null)
											{
												activation.AddAudio(components[j], action.User);
											}
										}
										else
										{
											if (useSoundType)
											{
												if (targetSound)
												{
													// The dealer gets the sound type rather than a clip,
													// so the clip can depend on whichever combatant is
													// hit. The user branch below looks the clip up from
													// action.User's animations right away.
													components[j].SetAudioType(soundType, audio);
												}
												else
												{
													components[j].SetAudioClip(action.User.Animations.GetAudioClip(soundType), audio);
												}
											}
											else
											{
												components[j].SetAudioClip(audioClip.GetAudioClip(schematic), audio);
											}
										}
									}

									if (addPrefab)
									{
										if (useActionPrefab)
										{
											if (activation != null)
											{
												activation.AddPrefab(components[j]);
											}
										}
										else
										{
											// The stop time passed is stopAfter or -1. For
											// example, stopParticles on with stopAfter 1 passes 1,
											// while stopParticles off passes -1. An 'after' of 0
											// means no timed destroy, per the field's help.
											components[j].SetPrefab(schematic.GetPrefab(prefab), mountPrefab, after, (stopParticles ? stopAfter : -1f));
										}
									}
								}
								else
								{
									// Clearing the action leaves any audio, prefab or
									// auto-deactivation settings on the dealer as they were.
									components[j].SetAction(null);
								}
							}
						}
					}
				}
			}

			schematic.NodeFinished(next);
		}
	}

	/// <summary>
	/// Calls Damage on the IDamageZone components of each selected object, searching the object
	/// itself, its children and/or its parents. Any non-null zone makes the node take next; no
	/// action or no zone found takes nextFail.
	/// </summary>
	[EditorHelp("Use Damage Zone", "Uses a 'Damage Zone' component on a game object (e.g. found via a raycast or a combatant's game object) and deals damage as if it where hit by a 'Damage Dealer' component.\nIf a 'Damage Zone' was found and used, 'Success' will be executed, otherwise 'Failed'.\n'Success' doesn't mean that damage was dealt, only that a damage zone was hit.\nThe schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Action Outcome")]
	public class UseDamageZoneNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Damage Zone")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();
		[EditorHelp("From Children", "Get 'Damage Zone' components from child objects of the used game object.", "")]
		[EditorSeparator]
		public bool fromChildren = false;
		[EditorHelp("From Parent", "Get 'Damage Zone' components from parent objects of the used game object.", "")]
		public bool fromParent = false;
		[EditorHelp("One Time Damage", "Only hit the first 'Damage Zone' component that was found on a game object.", "")]
		public bool oneTimeDamage = false;
		[EditorHelp("One Target", "Only hit the first game object's 'Damage Zone' components.", "")]
		public bool oneTarget = false;

		public override void Execute(Schematic schematic)
		{
			bool success = false;
			BaseAction action = schematic.GetBattleAction();

			if (action != null)
			{
				List<GameObject> objects = onObject.GetObjects(schematic);

				for (int i = 0; i < objects.Count; i++)
				{
					if (objects[i] != null)
					{
						// A fresh list is made per object, so zones found on earlier objects are
						// not damaged again.
						List<IDamageZone> damageZones = new List<IDamageZone>();

						if (fromChildren)
						{
							// The children search skips inactive objects and includes the object
							// itself, as does the parent search. Combining the two can therefore
							// find the object's own zones twice, which the Contains check below
							// filters out.
							objects[i].GetComponentsInChildren<IDamageZone>(false, damageZones);

							if (fromParent)
							{
								IDamageZone[] parents = objects[i].GetComponentsInParent<IDamageZone>();

								for (int j = 0; j < parents.Length; j++)
								{
									if (!damageZones.Contains(parents[j]))
									{
										damageZones.Add(parents[j]);
									}
								}
							}
						}
						else if (fromParent)
						{
							// Parents only, including the object itself, with inactive ones
							// excluded.
							objects[i].GetComponentsInParent<IDamageZone>(false, damageZones);
						}
						else
						{
							// With neither flag set, only components on the object itself are
							// searched.
							objects[i].GetComponents(damageZones);
						}

						for (int j = 0; j < damageZones.Count; j++)
						{
							if (damageZones[j] != null)
							{
								// Success means a zone was hit, set before and regardless of
								// whether Damage actually deals anything.
								success = true;
								damageZones[j].Damage(action);

								// This stops only the zones of the current object; later objects
								// are still processed unless oneTarget stops them.
								if (oneTimeDamage)
								{
									break;
								}
							}
						}

						// Success accumulates across objects, so objects without zones don't end
						// the loop. For example, with oneTarget on and objects A (no zone), B
						// (zone) and C (zone), A is passed over, B is damaged, and C is never
						// reached.
						if (oneTarget && success)
						{
							break;
						}
					}
				}
			}

			schematic.NodeFinished(success ? next : nextFail);
		}

		public override string GetNodeDetails()
		{
			return onObject.ToString();
		}
	}

	/// <summary>
	/// Runs an ability's calculation from each user against all targets, taking either every
	/// ability shortcut in selected data or one shortcut built from the ability selection.
	/// </summary>
	[EditorHelp("Use Ability Calculation", "Uses an ability (without animating via schematics) - the user/target changes will be calculated.\nThe user doesn't need to know the ability or ability level.\nCounters won't work when used in a schematic not started by a battle action.", "")]
	[NodeInfo("Battle/Action Outcome", "Combatant/Ability")]
	public class UseAbilityCalculationNode : BaseSchematicNode
	{
		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.", "")]
		[EditorTitleLabel("Ability Settings")]
		public bool useSelectedData = false;
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit()]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorElseCondition()]
		public AbilitySelection ability = new AbilitySelection();
		[EditorHelp("Action Type", "Select the action type of the ability:\n- Base Attack: Used as a base attack.\n- Counter Attack: Used as a counter attack.\n- Ability: Used as an ability.\nPlease note that this can have influence on the used ability, e.g. due to the target blocking base attack damage.", "")]
		[EditorEndCondition()]
		public AbilityActionType actionType = AbilityActionType.Ability;
		[EditorHelp("Consume Costs", "The use costs of the ability will be consumed.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Calculation Options")]
		public bool useCosts = false;
		[EditorHelp("Do Counters", "Targets can counter the ability (if set up accordingly).", "")]
		public bool doCounters = true;
		public ActionCalculationOptions calculationOptions = new ActionCalculationOptions();
		[EditorHelp("Set Damage Factor", "Set the damage factor of the calculation.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Damage Factor")]
		public bool setFactor = false;
		[EditorCondition("setFactor", true)]
		[EditorHelp("Damage Factor", "The outcome of the calculation will be multiplied by this value, e.g.:\n- A damage factor of 1 means normal damage.\n- A damage factor of 2 means double damage.\n- A damage factor of 0.5 means half damage.", "")]
		[EditorEndCondition]
		[EditorAutoInit()]
		public FloatValue<SchematicObjectSelection> dmgFactor;
		[EditorSeparator]
		[EditorTitleLabel("User (Combatant)")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		[EditorSeparator]
		[EditorTitleLabel("Target (Combatant)")]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();

		/// <summary>
		/// A bool 'animate' stored at the top level of the node's data is copied into
		/// calculationOptions after the base load.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<bool>("animate"))
			{
				data.Get("animate", ref calculationOptions.animate);
			}
		}

		public override void Execute(Schematic schematic)
		{
			// This may be null when the schematic was not started by an action. The calculation
			// still runs, with a multiplier of 1.
			BaseAction action = schematic.GetBattleAction();
			List<Combatant> user = userObject.GetCombatants(schematic);
			List<Combatant> target = targetObject.GetCombatants(schematic);

			if (useSelectedData)
			{
				// Each stored ability runs its own full pass over users; null entries are ignored
				// inside Use.
				List<AbilityShortcut> abilities = selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);

				for (int i = 0; i < abilities.Count; i++)
				{
					Use(schematic, abilities[i], action, user, target);
				}
			}
			else
			{
				Use(schematic, ability.CreateShortcut(AbilityAction.ToState(actionType)), action, user, target);
			}

			schematic.NodeFinished(next);
		}

		/// <summary>
		/// A null shortcut, or one without an active level, does nothing. Otherwise the level is
		/// used once per non-null user against the whole target list. The damage factor and the
		/// action's multiplier are passed as separate arguments. For example, with setFactor on,
		/// dmgFactor 2 and an action multiplier of 1.5, the call gets 2 and 1.5; without an action
		/// it gets 2 and 1.
		/// </summary>
		protected virtual void Use(Schematic schematic, AbilityShortcut ability, BaseAction action, List<Combatant> user, List<Combatant> target)
		{
			if (ability != null)
			{
				ActiveAbility level = ability.GetActiveLevel();

				if (level != null)
				{
					for (int i = 0; i < user.Count; i++)
					{
						if (user[i] != null)
						{
							// dmgFactor is evaluated again for each user, and the node's counter
							// and cost flags apply to every call.
							level.UseAccess(ability, user[i], target, null, false, doCounters, useCosts, (setFactor ? dmgFactor.GetValue(schematic) : 1f), (action != null ? action.damageMultiplier : 1f), calculationOptions, schematic.Variables, schematic.SelectedData, null, null);
						}
					}
				}
			}
		}

		public override string GetNodeDetails()
		{
			return (useSelectedData ? selectedData.ToString() : ability.ToString());
		}
	}

	/// <summary>
	/// Runs an item's calculation from each user against all targets, using either the item
	/// shortcuts stored in selected data or the selected item asset.
	/// </summary>
	[EditorHelp("Use Item Calculation", "Uses an item (without animation) - the user/target changes will be calculated.", "")]
	[NodeInfo("Battle/Action Outcome", "Inventory/Inventory")]
	public class UseItemCalculationNode : BaseSchematicNode
	{
		[EditorHelp("Use Selected Data", "Use items stored in selected data.", "")]
		[EditorTitleLabel("Item Settings")]
		public bool useSelectedData = false;
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit()]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorHelp("Item", "Select the item that will be used.", "")]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public AssetSelection<ItemAsset> item = new AssetSelection<ItemAsset>();
		[EditorHelp("Consume Item", "If the user has the item in his inventory, it will be consumed (when set up accordingly).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Calculation Options")]
		public bool consume = false;
		public ActionCalculationOptions calculationOptions = new ActionCalculationOptions();
		[EditorHelp("Set Damage Factor", "Set the damage factor of the calculation.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Damage Factor")]
		public bool setFactor = false;
		[EditorCondition("setFactor", true)]
		[EditorHelp("Damage Factor", "The outcome of the calculation will be multiplied by this value, e.g.:\n- A damage factor of 1 means normal damage.\n- A damage factor of 2 means double damage.\n- A damage factor of 0.5 means half damage.", "")]
		[EditorEndCondition]
		[EditorAutoInit()]
		public FloatValue<SchematicObjectSelection> dmgFactor;
		[EditorSeparator]
		[EditorTitleLabel("User (Combatant)")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		[EditorSeparator]
		[EditorTitleLabel("Target (Combatant)")]
		public SchematicObjectSelection targetObject = new SchematicObjectSelection();

		/// <summary>
		/// The same top-level 'animate' copy as in the ability node.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<bool>("animate"))
			{
				data.Get("animate", ref calculationOptions.animate);
			}
		}

		public override void Execute(Schematic schematic)
		{
			BaseAction action = schematic.GetBattleAction();
			List<Combatant> user = userObject.GetCombatants(schematic);
			List<Combatant> target = targetObject.GetCombatants(schematic);

			if (useSelectedData)
			{
				// Null item entries and null users are skipped. Each remaining item runs once per
				// user.
				List<ItemShortcut> items = selectedData.GetSelectedData<ItemShortcut>(schematic, ORKSelectedDataHelper.GetItems);

				for (int i = 0; i < items.Count; i++)
				{
					if (items[i] != null)
					{
						for (int j = 0; j < user.Count; j++)
						{
							if (user[j] != null)
							{
								// The stored shortcut itself is passed, so its consumption works
								// on that shortcut.
								items[i].Setting.UseAccess(items[i], user[j], target, null, false, consume, (setFactor ? dmgFactor.GetValue(schematic) : 1f), (action != null ? action.damageMultiplier : 1f), calculationOptions, schematic.Variables, schematic.SelectedData, null, null);
							}
						}
					}
				}
			}
			else if (item.StoredAsset != null)
			{
				for (int j = 0; j < user.Count; j++)
				{
					if (user[j] != null)
					{
						// A new ItemShortcut is built from the asset for every user call, unlike
						// the selected data branch, which passes the stored shortcuts.
						item.StoredAsset.Settings.UseAccess(new ItemShortcut(item.StoredAsset.Settings, 1), user[j], target, null, false, consume, (setFactor ? dmgFactor.GetValue(schematic) : 1f), (action != null ? action.damageMultiplier : 1f), calculationOptions, schematic.Variables, schematic.SelectedData, null, null);
					}
				}
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return (useSelectedData ? selectedData.ToString() : item.ToString());
		}
	}

	/// <summary>
	/// Takes next when the battle action's counter list has any entry, otherwise nextFail.
	/// Optionally, it writes those counter combatants into selected data.
	/// </summary>
	[EditorHelp("Is Action Countered", "Checks if the schematic's battle action caused a counter attack and optionally stores the countering combatants into selected data.\nIf the action will be countered, 'Success' will be executed, otherwise 'Failed'.\nThe schematic must be started by a battle action to use this node. Counters can only occur after calculating an action's outcome.", "")]
	[NodeInfo("Battle/Action Outcome", "Check/Battle")]
	public class IsActionCounteredNode : BaseSchematicCheckNode
	{
		[EditorHelp("Store Combatants", "Store all combatants that'll counter the action into selected data.", "")]
		public bool storeCombatants = false;
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorCondition("storeCombatants", true)]
		[EditorEndCondition()]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public SelectedDataChange<SchematicObjectSelection> dataChange;

		public override void Execute(Schematic schematic)
		{
			bool countered = false;
			BaseAction action = schematic.GetBattleAction();

			// A missing action and an empty counter list both lead to nextFail. Selected data is
			// then left unchanged, even with a Clear change type.
			if (action != null && action.counter.Count > 0)
			{
				countered = true;

				if (storeCombatants)
				{
					// A Clear change type gets no combatant list, so the stored data is emptied.
					// Every other change type receives the counter list.
					if (ListChangeType.Clear == dataChange.changeType)
					{
						dataChange.Change(null, schematic, true);
					}
					else
					{
						dataChange.Change(action.counter, schematic, true);
					}
				}
			}

			schematic.NodeFinished(countered ? next : nextFail);
		}

		/// <summary>
		/// An empty string is shown when combatants aren't stored.
		/// </summary>
		public override string GetNodeDetails()
		{
			return (storeCombatants ? dataChange.ToString() : "");
		}
	}
}

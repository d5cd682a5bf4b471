using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.UI;
using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Level up node.
	/// </summary>
	[VeldaRia.Makinom.EditorHelp("Level Up", "Increases the level or class level of a combatant or it's group.", "")]
	[VeldaRia.Makinom.NodeInfo("Combatant/Status", "Combatant/Class")]
	public class LevelUpNode : BaseSchematicNode
	{
		/// <summary>
		/// The combatant that is used.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The combatant scope that is used.
		/// </summary>
		[EditorHelp("Combatant Scope", "Select the scope that will be used:\n" +
			"- Current: The combatant itself.\n" +
			"- Battle: The members of the combatant's battle group.\n" +
			"- Group: All members of the combatant's group (in the order they joined).\n" +
			"- Non Battle: The members not in the combatant's battle group.\n" +
			"- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		[EditorSeparator()]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		/// <summary>
		/// Whether class level is used or base level.
		/// </summary>
		[EditorHelp("Class Level Up", "The combatant's class level will be increased.\n" +
			"If disabled, the combatant's base level will be increased.", "")]
		public bool doClass = false;
		/// <summary>
		/// Whether to show the level up dialogue.
		/// </summary>
		[EditorHelp("Show Level Up Dialogue", "Show the standalone level up dialogue defined in 'Battles > Battle End' for each level up.")]
		public bool showDialogue = false;
		/// <summary>
		/// The levels to level up.
		/// </summary>
		[EditorHelp("Level Change", "Define the number of levels the combatant's level will increase.\n" +
			"The minimum value is 1.", "")]
		public FloatValue<SchematicObjectSelection> change = new FloatValue<SchematicObjectSelection>(1);
		/// <summary>
		/// Whether the level change is counted only to the defined level.
		/// </summary>
		[EditorHelp("To Level", "The 'Level Change' defines the level to level up to.\n" +
			"If the combatant's level exceeds the level, no level up happens.")]
		public bool toLevel = false;



		/// <summary>
		/// Gets called after this object was deserialized from Json.
		/// </summary>
		/// <remarks>
		/// Override for custom update behaviour.
		/// </remarks>
		/// <param name="data">The deserialized Json data.</param>
		public override void SetData(DataObject data)
		{
			// Data saved before 'Combatant Scope' existed used the 'wholeGroup' and 'onlyBattle'
			// flags. They are mapped to the scope after the base data is loaded, so they override
			// the default 'Current'.
			base.SetData(data);

			if(data.Contains<bool>("wholeGroup"))
			{
				// This local is reused to read 'onlyBattle'. It is reset to false first, so a
				// missing 'onlyBattle' key gives Group rather than Battle.
				bool wholeGroup = false;
				data.Get("wholeGroup", ref wholeGroup);
				if(wholeGroup)
				{
					wholeGroup = false;
					data.Get("onlyBattle", ref wholeGroup);
					// An old wholeGroup true with onlyBattle true gives Battle, and with
					// onlyBattle false or absent gives Group. An old wholeGroup false keeps the
					// scope that was loaded or set by default.
					this.combatantScope = wholeGroup ? MenuCombatantScope.Battle : MenuCombatantScope.Group;
				}
			}
		}

		/// <summary>
		/// Executes this node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// The float value is truncated toward zero by the cast, e.g. 2.7 becomes 2. With 'To
			// Level' it is the target level, otherwise the number of steps.
			var levels = (int)this.change.GetValue(schematic);

			// The list only exists when the dialogue is shown. LevelUp checks showDialogue before
			// adding, so the null list is never touched.
			List<KeyValuePair<Combatant, UIContent>> levelUp = (this.showDialogue ? new List<KeyValuePair<Combatant, UIContent>>() : null);

			// Each selected combatant is handled on its own. If two selected combatants share a
			// group, a group scope levels the shared members once per combatant.
			foreach(var combatant in this.usedObject.GetCombatants(schematic))
			{
				if(combatant != null)
				{
					if(this.combatantScope == MenuCombatantScope.Current)
					{
						this.LevelUp(combatant, levels, levelUp);
					}
					else
					{
						var members = new List<Combatant>();
						// GetMembers fills the list for the chosen scope. A null entry is skipped
						// below, not levelled.
						combatant.Group.GetMembers(this.combatantScope, ref members);
						foreach(var member in members)
						{
							if(member != null)
							{
								this.LevelUp(member, levels, levelUp);
							}
						}
					}
				}
			}

			// With the dialogue enabled, the schematic only continues once the dialogue notifies
			// its end. If no level up produced dialogue content, it continues at once so the node
			// cannot stall.
			if(this.showDialogue && levelUp.Count > 0)
			{
				ORK.BattleEnd.levelUpDialogue.Show(levelUp, new Notify(() => {
					schematic.NodeFinished(this.next);
				}));
			}
			else
			{
				schematic.NodeFinished(this.next);
			}
		}

		/// <summary>
		/// Levels up a combatant.
		/// </summary>
		/// <remarks>
		/// Override for custom behaviour.
		/// </remarks>
		/// <param name="combatant">The combatant.</param>
		/// <param name="levels">The levels to level up.</param>
		/// <param name="levelUp">The combatants with their level up dialogue.</param>
		protected virtual void LevelUp(Combatant combatant, int levels, List<KeyValuePair<Combatant, UIContent>> levelUp)
		{
			// 'To Level' counts from the current level up to the target. Level 3 with target 5
			// gives two level ups, and a current level at or above the target gives none.
			if(this.toLevel)
			{
				// The start level is read once before the loop, so the number of steps is fixed
				// before any level up runs.
				for(int i = (this.doClass ? combatant.Class.Level : combatant.Level); i < levels; i++)
				{
					UIContent dialogue = null;
					if(this.doClass)
					{
						dialogue = combatant.Class.ForceLevelUp();
					}
					else
					{
						dialogue = combatant.Status.ForceLevelUp();
					}
					// ForceLevelUp may return null. Only non-null content is queued, and one
					// combatant can get several entries, one per level gained.
					if(this.showDialogue && dialogue != null)
					{
						levelUp.Add(new KeyValuePair<Combatant, UIContent>(combatant, dialogue));
					}
				}
			}
			else
			{
				// Without 'To Level' the value is a step count. Zero or a negative count does
				// nothing.
				for(int i = 0; i < levels; i++)
				{
					UIContent dialogue = null;
					if(this.doClass)
					{
						dialogue = combatant.Class.ForceLevelUp();
					}
					else
					{
						dialogue = combatant.Status.ForceLevelUp();
					}
					if(this.showDialogue && dialogue != null)
					{
						levelUp.Add(new KeyValuePair<Combatant, UIContent>(combatant, dialogue));
					}
				}
			}
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + ": " + this.change.ToString();
		}
	}

	/// <summary>
	/// Level down node.
	/// </summary>
	[VeldaRia.Makinom.EditorHelp("Level Down", "Decreases the level or class level of a combatant or it's group.", "")]
	[VeldaRia.Makinom.NodeInfo("Combatant/Status", "Combatant/Class")]
	public class LevelDownNode : BaseSchematicNode
	{
		/// <summary>
		/// The combatant that is used.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The combatant scope that is used.
		/// </summary>
		[EditorHelp("Combatant Scope", "Select the scope that will be used:\n" +
			"- Current: The combatant itself.\n" +
			"- Battle: The members of the combatant's battle group.\n" +
			"- Group: All members of the combatant's group (in the order they joined).\n" +
			"- Non Battle: The members not in the combatant's battle group.\n" +
			"- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		[EditorSeparator()]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		/// <summary>
		/// Whether class level is used or base level.
		/// </summary>
		[EditorHelp("Class Level Down", "The combatant's class level will be decreased.\n" +
			"If disabled, the combatant's base level will be decreased.", "")]
		public bool doClass = false;
		/// <summary>
		/// Whether the status bonuses of the level are removed.
		/// </summary>
		[EditorHelp("Decrease Status Values", "The status values of the combatant will be decreased by the level's status development bonuses.")]
		public bool decreaseStatusValues = true;
		/// <summary>
		/// Whether level abilities are forgotten.
		/// </summary>
		[EditorHelp("Forget Abilities", "The combatant will forget learned abilities and research trees that where learned at the level.")]
		public bool forgetAbilities = true;
		/// <summary>
		/// The levels to level down.
		/// </summary>
		[EditorHelp("Level Change", "Define the number of levels the combatant's level will decrease.\n" +
			"The minimum value is 1.", "")]
		public FloatValue<SchematicObjectSelection> change = new FloatValue<SchematicObjectSelection>(1);
		/// <summary>
		/// Whether the level change is counted only to the defined level.
		/// </summary>
		[EditorHelp("To Level", "The 'Level Change' defines the level to level down to.\n" +
			"If the combatant's level is below the level, no level down happens.")]
		public bool toLevel = false;



		/// <summary>
		/// Executes this node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// Truncated like in level up. It is a target level with 'To Level', otherwise a step
			// count.
			var levels = (int)this.change.GetValue(schematic);

			foreach(var combatant in this.usedObject.GetCombatants(schematic))
			{
				if(combatant != null)
				{
					if(this.combatantScope == MenuCombatantScope.Current)
					{
						this.LevelDown(combatant, levels);
					}
					else
					{
						var members = new List<Combatant>();
						combatant.Group.GetMembers(this.combatantScope, ref members);
						foreach(var member in members)
						{
							if(member != null)
							{
								this.LevelDown(member, levels);
							}
						}
					}
				}
			}

			// Level down has no dialogue, so the schematic always continues at once.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Levels down a combatant.
		/// </summary>
		/// <remarks>
		/// Override for custom behaviour.
		/// </remarks>
		/// <param name="combatant">The combatant.</param>
		/// <param name="levels">The levels to level down.</param>
		protected virtual void LevelDown(Combatant combatant, int levels)
		{
			if(this.toLevel)
			{
				// 'To Level' counts down from the current level to the target. Level 5 with target
				// 2 gives three level downs, and a level at or below the target gives none.
				for(int i = (this.doClass ? combatant.Class.Level : combatant.Level); i > levels; i--)
				{
					if(this.doClass)
					{
						// A combatant without a current class is skipped for class level down. The
						// loop still runs its steps without effect.
						if(combatant.Class.Current != null)
						{
							combatant.Class.Current.LevelDown(this.decreaseStatusValues, this.forgetAbilities);
						}
					}
					else
					{
						combatant.Status.LevelDown(this.decreaseStatusValues, this.forgetAbilities);
					}
				}
			}
			else
			{
				// Zero or a negative step count does nothing.
				for(int i = 0; i < levels; i++)
				{
					if(this.doClass)
					{
						if(combatant.Class.Current != null)
						{
							combatant.Class.Current.LevelDown(this.decreaseStatusValues, this.forgetAbilities);
						}
					}
					else
					{
						combatant.Status.LevelDown(this.decreaseStatusValues, this.forgetAbilities);
					}
				}
			}
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString() + ": " + this.change.ToString();
		}
	}

	/// <summary>
	/// Initialize to level node.
	/// </summary>
	[VeldaRia.Makinom.EditorHelp("Initialize To Level", "Initialize a combatant or the combatant's group to a defined level.\n" +
		"The current equipment of the combatant(s) will be unequipped.\n" +
		"All progress a combatant made will be lost.", "")]
	[VeldaRia.Makinom.NodeInfo("Combatant/Status", "Combatant/Class")]
	public class InitializeToLevelNode : BaseSchematicNode
	{
		/// <summary>
		/// The combatant that is used.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The combatant scope that is used.
		/// </summary>
		[EditorHelp("Combatant Scope", "Select the scope that will be used:\n" +
			"- Current: The combatant itself.\n" +
			"- Battle: The members of the combatant's battle group.\n" +
			"- Group: All members of the combatant's group (in the order they joined).\n" +
			"- Non Battle: The members not in the combatant's battle group.\n" +
			"- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		[EditorSeparator()]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;
		/// <summary>
		/// Whether to learn abilities.
		/// </summary>
		[EditorHelp("Learn Abilities", "Learn the combatant's abilities.", "")]
		[EditorSeparator()]
		public bool learnAbilities = true;
		/// <summary>
		/// Whether to use start inventory.
		/// </summary>
		[EditorHelp("Use Start Inventory", "Use the combatant's start inventory.", "")]
		public bool useStartInventory = true;
		/// <summary>
		/// Whether to use start equipment.
		/// </summary>
		[EditorHelp("Use Start Equipment", "Use the combatant's start equipment.", "")]
		public bool useStartEquipment = true;
		/// <summary>
		/// Whether to use init schematic.
		/// </summary>
		[EditorHelp("Use Init Schematic", "Use the combatant's init schematic.", "")]
		public bool useInitSchematic = true;
		/// <summary>
		/// Level init settings.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Level Settings")]
		public LevelInitSettings level = new LevelInitSettings();
		/// <summary>
		/// Class level init settings.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Class Level Settings")]
		public LevelInitSettings classLevel = new LevelInitSettings();



		/// <summary>
		/// Gets called after this object was deserialized from Json.
		/// </summary>
		/// <remarks>
		/// Override for custom update behaviour.
		/// </remarks>
		/// <param name="data">The deserialized Json data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Same conversion of the old group flags as in the level up node.
			if(data.Contains<bool>("wholeGroup"))
			{
				bool wholeGroup = false;
				data.Get("wholeGroup", ref wholeGroup);
				if(wholeGroup)
				{
					wholeGroup = false;
					data.Get("onlyBattle", ref wholeGroup);
					this.combatantScope = wholeGroup ? MenuCombatantScope.Battle : MenuCombatantScope.Group;
				}
			}
		}

		/// <summary>
		/// Executes this node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			foreach(var combatant in this.usedObject.GetCombatants(schematic))
			{
				if(combatant != null)
				{
					if(this.combatantScope == MenuCombatantScope.Current)
					{
						this.InitLevel(combatant);
					}
					else
					{
						var members = new List<Combatant>();
						combatant.Group.GetMembers(this.combatantScope, ref members);
						foreach(var member in members)
						{
							if(member != null)
							{
								this.InitLevel(member);
							}
						}
					}
				}
			}

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Each combatant is reset to the configured level and class level. The start levels from
		/// the combatant's settings are passed as the fallback values the level settings can use.
		/// </summary>
		private void InitLevel(Combatant combatant)
		{
			// Equipment is removed before Init, which matches the node's promise that current
			// equipment is unequipped.
			combatant.Equipment.UnequipAllAccess(combatant);
			// The class kept is the current class settings, so initialization does not switch
			// classes.
			combatant.Init(this.level.GetLevel(combatant.Setting.startLevel),
				this.classLevel.GetClassLevel(combatant.Setting.startClassLevel),
				combatant.Class.CurrentSettings,
				false,
				this.learnAbilities,
				this.useStartInventory,
				this.useStartEquipment,
				this.useInitSchematic,
				true);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}

	/// <summary>
	/// Check status node.
	/// </summary>
	[VeldaRia.Makinom.EditorHelp("Check Status", "Checks a combatant for defined status conditions, e.g. status value.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[VeldaRia.Makinom.NodeInfo("Combatant/Status", "Check/Combatant")]
	public class CheckStatusNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Whether all or only one combatant must match.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		[EditorHelp("Needed", "Either all or only one combatant must match the defined status conditions.", "")]
		public Needed needed;
		/// <summary>
		/// The used object.
		/// </summary>
		public SchematicObjectSelection usedObject;
		/// <summary>
		/// The combatant scope that is used.
		/// </summary>
		[EditorHelp("Combatant Scope", "Select the scope that will be used:\n" +
			"- Current: The combatant itself.\n" +
			"- Battle: The members of the combatant's battle group.\n" +
			"- Group: All members of the combatant's group (in the order they joined).\n" +
			"- Non Battle: The members not in the combatant's battle group.\n" +
			"- Battle Reserve: The members in the combatant group's battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Non Battle Reserve: The members not in the combatant's battle group or battle reserve (same as 'Non Battle' for non-player groups).\n" +
			"- Group Battle Sorted: All members of the combatant's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		[EditorSeparator()]
		public MenuCombatantScope combatantScope;
		/// <summary>
		/// Whether to store all combatants that match.
		/// </summary>
		[EditorHelp("Store Combatants", "Store all combatants with valid status conditions into selected data.", "")]
		[EditorSeparator()]
		public bool storeCombatants;
		/// <summary>
		/// Data change.
		/// </summary>
		[EditorCondition("storeCombatants", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout()]
		public SelectedDataChange<SchematicObjectSelection> dataChange;
		/// <summary>
		/// The status condition settings.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Status Conditions")]
		public StatusConditionSettings statusConditions;



		/// <summary>
		/// Initializes a new instance of the <see cref="CheckStatusNode"/> class.
		/// </summary>
		public CheckStatusNode() : base()
		{
			this.needed = Needed.All;
			this.usedObject = new SchematicObjectSelection();
			this.combatantScope = MenuCombatantScope.Current;
			this.storeCombatants = false;
			this.statusConditions = new StatusConditionSettings();
			// This node still runs when the schematic is stopped.
			this.executeOnStop = true;
		}

		/// <summary>
		/// Gets called after this object was deserialized from Json.
		/// </summary>
		/// <remarks>
		/// Override for custom update behaviour.
		/// </remarks>
		/// <param name="data">The deserialized Json data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Same conversion of the old group flags as in the level up node.
			if(data.Contains<bool>("wholeGroup"))
			{
				bool wholeGroup = false;
				data.Get("wholeGroup", ref wholeGroup);
				if(wholeGroup)
				{
					wholeGroup = false;
					data.Get("onlyBattle", ref wholeGroup);
					this.combatantScope = wholeGroup ? MenuCombatantScope.Battle : MenuCombatantScope.Group;
				}
			}
		}

		/// <summary>
		/// Executes this node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// 'All' starts true and is cleared by any failing combatant. 'One' starts false and is
			// set by any match.
			bool check = (this.needed == Needed.All);
			// It stays false if no non-null combatant was found. An empty selection then takes
			// 'Failed' even for 'All'.
			bool use = false;
			List<Combatant> storage = null;
			// Matches are only collected when selected data will actually change. A clear change
			// needs no list.
			if(this.storeCombatants && !this.dataChange.IsClear)
			{
				storage = new List<Combatant>();
			}

			foreach(var combatant in this.usedObject.GetCombatants(schematic))
			{
				if(combatant != null)
				{
					use = true;
					if(this.combatantScope == MenuCombatantScope.Current)
					{
						if(this.statusConditions.Check(combatant))
						{
							if(Needed.One == this.needed)
							{
								check = true;
								// Without storage the result is settled and the search stops. With
								// storage every combatant is still checked so all matches are
								// stored.
								if(storage == null) break;
							}
							// The check against duplicates keeps a member stored once, even if it
							// is reached through several selected combatants.
							if(storage != null && !storage.Contains(combatant))
							{
								storage.Add(combatant);
							}
						}
						else
						{
							if(this.needed == Needed.All)
							{
								check = false;
								if(storage == null) break;
							}
						}
					}
					else
					{
						var members = new List<Combatant>();
						combatant.Group.GetMembers(this.combatantScope, ref members);
						// A break here leaves only this member loop. The outer loop then goes on
						// to the next selected combatant.
						for(int i = 0; i < members.Count; i++)
						{
							// Group members are checked without a null check, unlike the selected
							// combatants.
							if(this.statusConditions.Check(members[i]))
							{
								if(Needed.One == this.needed)
								{
									check = true;
									if(storage == null) break;
								}
								if(storage != null && !storage.Contains(members[i]))
								{
									storage.Add(members[i]);
								}
							}
							else
							{
								if(this.needed == Needed.All)
								{
									check = false;
									if(storage == null) break;
								}
							}
						}
					}
				}
			}

			if(this.storeCombatants)
			{
				// A clear change is given null rather than the list, and storage is null in that
				// case anyway.
				if(ListChangeType.Clear == this.dataChange.changeType)
				{
					this.dataChange.Change(null, schematic, true);
				}
				else
				{
					// With 'Store Combatants' on, storage can still be null if the data change is
					// a clear. Otherwise it may be an empty list when nothing matched.
					this.dataChange.Change(storage, schematic, true);
				}
			}

			// Success needs at least one checked combatant and a passed check.
			if(use && check)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// The details show the condition settings' own needed mode, followed by one line per
			// condition.
			var details = this.usedObject.ToString() + ": " + this.statusConditions.needed;
			for(int i = 0; i < this.statusConditions.condition.Length; i++)
			{
				details += "\n- " + this.statusConditions.condition[i].ToString();
			}
			return details;
		}
	}

	/// <summary>
	/// Status fork node.
	/// </summary>
	[VeldaRia.Makinom.EditorHelp("Status Fork", "Checks a combatant for certain status conditions.\n" +
		"If a status condition is valid, it's next node will be executed.\n" +
		"If no status condition is valid, 'Failed' will be executed.", "")]
	[VeldaRia.Makinom.NodeInfo("Combatant/Status", "Check/Combatant")]
	public class StatusForkNode : BaseSchematicNode
	{
		/// <summary>
		/// The used object.
		/// </summary>
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The status conditions with their next nodes.
		/// </summary>
		[EditorArray("Add Status Condition", "Add a status condition.", "",
			"Remove", "Remove the status condition.", "",
			isCopy = true, isMove = true, noRemoveCount = 1,
			foldout = true, foldoutText = new string[] { 
				"Status Condition", "Define the status condition that must be valid.", "" 
			}
		)]
		public StatusConditionNextNode[] req = new StatusConditionNextNode[]{ new StatusConditionNextNode() };



		/// <summary>
		/// Executes this node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// The default next slot is index 0, 'Failed'. It is kept when no combatant matches any
			// condition.
			var check = this.next;
			foreach(var combatant in this.usedObject.GetCombatants(schematic))
			{
				// Combatants are checked in selection order, and the first one matching any
				// condition decides the branch.
				if(combatant != null && this.Check(ref check, combatant))
				{
					break;
				}
			}
			schematic.NodeFinished(check);
		}

		/// <summary>
		/// Checks a combatant for conditions.
		/// </summary>
		/// <returns><c>true</c>, if a condition is valid, <c>false</c> otherwise.</returns>
		/// <param name="check">The next index to use.</param>
		/// <param name="combatant">The combatant.</param>
		private bool Check(ref int check, Combatant combatant)
		{
			// Conditions are tested in array order, so an earlier condition wins over a later one
			// that also matches.
			for(int i = 0; i < this.req.Length; i++)
			{
				if(this.req[i].Check(combatant))
				{
					check = this.req[i].next;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}

		/// <summary>
		/// Gets the next name to the node at a defined index.
		/// </summary>
		/// <returns>The next name.</returns>
		/// <param name="index">Index.</param>
		public override string GetNextName(int index)
		{
			// Slot 0 is 'Failed' and slot n is condition n - 1. A negative index has no name.
			if(index == 0)
			{
				return "Failed";
			}
			else if(index > 0)
			{
				return (index - 1) + ": " + this.req[index - 1].ToString();
			}
			return "";
		}

		/// <summary>
		/// Gets the next count.
		/// </summary>
		/// <returns>The next count.</returns>
		public override int GetNextCount()
		{
			// One slot more than there are conditions, for 'Failed'.
			return this.req.Length + 1;
		}

		/// <summary>
		/// Gets the next index of a next at a defined index.
		/// </summary>
		/// <returns>The next index.</returns>
		/// <param name="index">Index.</param>
		public override int GetNext(int index)
		{
			// This uses the same slot layout as GetNextName. A negative index gives -1.
			if(index == 0)
			{
				return this.next;
			}
			else if(index > 0)
			{
				return this.req[index - 1].next;
			}
			return -1;
		}

		/// <summary>
		/// Sets the next index of a next at a defined index.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="next">Next.</param>
		public override void SetNext(int index, int next)
		{
			// A negative index is ignored.
			if(index == 0)
			{
				this.next = next;
			}
			else if(index > 0)
			{
				this.req[index - 1].next = next;
			}
		}
	}

	/// <summary>
	/// Change defence modifier node.
	/// </summary>
	[VeldaRia.Makinom.EditorHelp("Change Defence Modifier ID", "Changes the defence modifier ID of a combatant.", "")]
	[VeldaRia.Makinom.NodeInfo("Combatant/Status")]
	public class ChangeDefenceModifierIDNode : BaseSchematicNode
	{
		/// <summary>
		/// The defence modifier attribute to use.
		/// </summary>
		public DefenceModifierAttributeSelection defenceModifier = new DefenceModifierAttributeSelection();
		/// <summary>
		/// The used object.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection();



		/// <summary>
		/// Executes this node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			foreach(var combatant in this.useObject.GetCombatants(schematic))
			{
				if(combatant != null)
				{
					// The attribute selection is applied to each combatant in turn.
					this.defenceModifier.Init(combatant);
					// The new modifier only takes effect through a status recalculation. Marking
					// it lets several changes in the frame share one reset.
					combatant.Status.MarkResetStatus();
				}
			}

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.useObject.ToString() + ": " + this.defenceModifier.ToString();
		}
	}

	/// <summary>
	/// Store status value node.
	/// </summary>
	[VeldaRia.Makinom.EditorHelp("Store Status Value", "Stores the value of a combatant's status value into an int variable.", "")]
	[VeldaRia.Makinom.NodeInfo("Combatant/Status", "Value/Variable")]
	public class StoreStatusValueNode : BaseSchematicNode
	{
		/// <summary>
		/// The used status value.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be used.", "")]
		public AssetSelection<StatusValueAsset> statusValue = new AssetSelection<StatusValueAsset>();
		/// <summary>
		/// The output type of the status value.
		/// </summary>
		[EditorHelp("Used Value", "Select which value will be used:\n" +
			"- Current Value: The current value of the status value.\n" +
			"- Base Value: The base value of the status value (without bonuses).\n" +
			"- Min Value: The minimum value of the status value.\n" +
			"- Max Value: The maximum value of the status value.\n" +
			"- Display Value: The currently displayed value of the status value (e.g. when using 'Count To Value').\n" +
			"- Preview Value: The preview value, displaying changes when an equipment would be equipped.\n" +
			"- Preview Max Value: The preview maximum value, displaying changes when an equipment would be equipped.\n" +
			"- Preview Min Value: The preview minimum value, displaying changes when an equipment would be equipped.\n" +
			"- Last Change Value: The last value used to change the status value.\n" +
			"- Last Combined Change Value: The combined value of the last changes to the status value.\n" +
			"- Last Combined Change Value Positive: The combined value of the last positive changes to the status value.\n" +
			"- Last Combined Change Value Negative: The combined value of the last negative changes to the status value.", "")]
		public StatusValueGetValue getType = StatusValueGetValue.CurrentValue;
		/// <summary>
		/// The user object.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("User Combatant")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();
		/// <summary>
		/// The variable settings.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
		/// <summary>
		/// The used float operator.
		/// 
		/// Defines how to change the value.
		/// </summary>
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());



		/// <summary>
		/// Executes this node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// Without a selected status value nothing is stored, but the node still continues.
			if(this.statusValue.StoredAsset != null)
			{
				// Only one combatant is used here, unlike the other nodes that loop over all
				// selected combatants.
				var combatant = this.userObject.GetCombatant(schematic);
				if(combatant != null)
				{
					// The value is taken once and then written to every variable handler.
					var value = combatant.Status.Get(this.statusValue.StoredAsset.Settings).GetTypeValue(this.getType);

					// The key is evaluated once and used for all handlers.
					var key = this.variable.key.GetValue(schematic);
					var handlers = this.variable.GetHandlers(schematic);
					for(int i = 0; i < handlers.Count; i++)
					{
						// The operator combines the value with the existing variable. The default
						// set operator replaces it.
						this.variable.ChangeInt(schematic, handlers[i], key, value, this.floatOperator);
					}
					// The handler list goes back to the pool after use and must not be used after
					// this line.
					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
			}

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.variable.ToString() + " " + this.floatOperator + " " + this.statusValue.ToString();
		}
	}

	/// <summary>
	/// Reset status values node.
	/// </summary>
	[VeldaRia.Makinom.EditorHelp("Reset Combatant Status", "Recalculates all status values and bonuses of a combatant.", "")]
	[VeldaRia.Makinom.NodeInfo("Combatant/Status")]
	public class ResetCombatantStatusNode : BaseSchematicNode
	{
		/// <summary>
		/// Whether the battler's statistics are recalculated immediately.
		/// </summary>
		/// <remarks>
		/// If <c>false</c>, the recalculation will happen in the next frame (taking all status changes of this frame into account).
		/// </remarks>
		[EditorHelp("Immediate Recalculation", "Recalculates immediately.\n" +
			"If disabled, the status recalculation will happen in the next frame " +
			"(taking all status changes of this frame into account).", "")]
		public bool immediately = false;
		/// <summary>
		/// The used object.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection();



		/// <summary>
		/// Executes this node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			foreach(var combatant in this.useObject.GetCombatants(schematic))
			{
				if(combatant != null)
				{
					// Immediate recalculation applies at once. Marking delays the reset to the
					// next frame, so all status changes in this frame are taken into account.
					if(this.immediately)
					{
						combatant.Status.ResetStatus(true);
					}
					else
					{
						combatant.Status.MarkResetStatus();
					}
				}
			}

			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.useObject.ToString();
		}
	}
}

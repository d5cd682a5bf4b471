/*
 * Holds one status development: its level range, level limits with break conditions, the percent
 * points per level (as a curve or a repeated formula), the developments per status value and the
 * status upgrades. Editor hooks keep the curve arrays sized to the level range, and they drop or
 * clamp entries when a status value's settings change. At runtime, GetValueAtLevel gives either
 * percent points (for a null status) or a status value's value at a level. The level-up methods
 * turn the step between two levels into one change per status value ID and apply it, or only
 * record it. They then store the level result with the combatant or class for skipped levels, and
 * GetUpgrade picks which upgrade entry a menu shows.
 */
using System;
using VeldaRia.Makinom;
using System.Text;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings for the status development.
	/// </summary>
	public class StatusDevelopment : BaseIndexData
	{
		#region Variables

		#region Saved

		#region Development Settings

		/// <summary>
		/// The name of the status development.
		/// </summary>
		[EditorHelp("Name", "The name of the status development.", "")]
		[EditorFoldout("Development Settings", "Set the name and base settings of the development.", "")]
		[EditorWidth(true)]
		public string name;

		/// <summary>
		/// The minimum level the development can have.
		/// </summary>
		[EditorHelp("Minimum Level", "The minimum level the development can have.", "")]
		[EditorHide()]
		[EditorLimit("maxLevel", true, minimum=1)]
		public int minLevel;
		/// <summary>
		/// The maximum level the development can reach.
		/// </summary>
		[EditorHelp("Maximum Level", "The maximum level the development can reach.", "")]
		[EditorHide()]
		[EditorLimit("minLevel", false, minimum=1)]
		public int maxLevel;

		#region Level Limit

		/// <summary>
		/// The level limit.
		/// </summary>
		[EditorEndFoldout()]
		[EditorArray("Add Level Limit",
			"Adds a level limit.\n" +
			"A combatant can only exceed the limit if it's defined break conditions are valid.", "",
			"Remove", "Removes this level limit.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Level Limit",
				"Define the maximum level and break conditions of the level limit.\n" +
				"A combatant can only exceed the limit if it's defined break conditions are valid.", "" })]
		public LevelLimitSetting[] levelLimit;

		#endregion

		#endregion

		#region Percent Points

		/// <summary>
		/// Use an curve to calculate the percent points.
		/// </summary>
		[EditorHelp("Use Curve", "Use a curve to define the percent points for each level.\n" +
			"If disabled, uses a formula to calculate the percent points for each level.", "")]
		[EditorFoldout("Percent Points", "The percent points are used by 'Percent' type status value developments.\n" +
			"They are the base for the value distribution, e.g. if there are 100 percent points, " +
			"a status value using 20% will receive 20 points.\n" +
			"You can also distribute more than 100% of the percent points to your status values.", "")]
		public bool usePercentCurve;

		/// <summary>
		/// The start value of the percent points.
		/// </summary>
		[EditorHelp("Start Value", "The initial percent points available at the lowest level " +
			"when a combatant is initialized.", "")]
		[EditorCondition("usePercentCurve", false)]
		public int percentStartValue;
		/// <summary>
		/// The value selection for the formula
		/// used to determine the added percent points.
		/// </summary>
		[EditorHelp("Formula", "Select the formula used to calculate a percent points at each level up.\n" +
			"The formula is calculated after the level has been increased, " +
			"but before the status values change.", "")]
		public AssetSelection<FormulaAsset> percentFormula;
		/// <summary>
		/// The initial value of the formula.
		/// </summary>
		[EditorHelp("Initial Value (Formula)", "The initial value passed to the formula.\n" +
				"The formula will use the initial value as it's base and start the calculation with that value.", "")]
		[EditorIndent]
		[EditorEndFoldout()]
		[EditorEndCondition()]
		public float percentInitialValueFormula;
		/// <summary>
		/// For each level an array of percent points.
		/// </summary>
		[EditorHide()]
		public int[] percentLevelValue;

		#endregion

		#region Value Development

		/// <summary>
		/// The status value distribution settings.
		/// </summary>
		[EditorFoldout("Value Development", "Set the 'Normal' and 'Experience' type status value developments", "")]
		[EditorEndFoldout()]
		[EditorArray("Add Status Value",
			"Adds a value development for a status value.", "",
			"Remove", "Removes this value development", "",
			isCopy = true, isMove = true,
			removeCheckField = "status",
			foldout = true, foldoutText = new string[] {"Status Value",
				"Define the status value and type of value development.", "" })]
		public LearnStatusValue[] statusValue;

		#endregion

		#region Upgrade Settings

		/// <summary>
		/// The status upgrade settings.
		/// </summary>
		[EditorFoldout("Upgrade Settings", "'Normal' type status values can be upgraded using " +
			"a 'Status Value Upgrade' menu part in menu screens.\n" +
			"When multiple upgrade settings for a status value are available, the first useable " +
			"(due to costs and learn conditions) will be displayed in menus. " +
			"If no useable is found, the first available (due to the learn conditions) will be displayed.", "")]
		[EditorEndFoldout()]
		[EditorArray("Add Status Upgrade",
			"Adds an upgrade setting.", "",
			"Remove", "Removes this status upgrade.", "",
			isCopy = true, isMove = true,
			removeCheckField = "status",
			foldout = true, foldoutText = new string[] {"Status Upgrade",
				"Upgrading status values (i.e. change their base value) can be bound to " +
				"experience costs and status conditions.", "" })]
		public StatusValueLeaf[] upgrade;

		#endregion

		#endregion

		#endregion
		#region Constructors

		/// <summary>
		/// The defaults are a level range of 1 to 10, no level limits, formula-based percent points
		/// starting at 1, and empty development and upgrade lists. The arrays start empty rather
		/// than null, so the loops below can read their Length; percentLevelValue is left unset.
		/// </summary>
		public StatusDevelopment()
		{
			this.name = "";

			this.minLevel = 1;
			this.maxLevel = 10;
			// With no level limits, GetMaxLevel returns maxLevel.
			this.levelLimit = new LevelLimitSetting[0];

			this.usePercentCurve = false;
			// In formula mode, the percent points at minLevel equal this value, and each further
			// level adds one formula result.
			this.percentStartValue = 1;
			this.percentFormula = new AssetSelection<FormulaAsset>();
			this.percentInitialValueFormula = 0;
			this.statusValue = new LearnStatusValue[0];
			this.upgrade = new StatusValueLeaf[0];
		}

		/// <summary>
		/// Sets the same defaults as the parameterless constructor and also passes the name to the
		/// base class.
		/// </summary>
		public StatusDevelopment(string name)
			: base(name)
		{
			this.name = "";

			this.minLevel = 1;
			this.maxLevel = 10;
			this.levelLimit = new LevelLimitSetting[0];

			this.usePercentCurve = false;
			this.percentStartValue = 1;
			this.percentFormula = new AssetSelection<FormulaAsset>();
			this.percentInitialValueFormula = 0;
			this.statusValue = new LearnStatusValue[0];
			this.upgrade = new StatusValueLeaf[0];

			// Replaces the empty name set above, so both the name field and EditorName equal the
			// passed name.
			this.name = name;
		}

		#endregion
		#region Editor Functions

		/// <summary>
		/// The editor reads and renames the development through the name field.
		/// </summary>
		public override string EditorName { get { return this.name; } set { this.name = value; } }

		/// <summary>
		/// Changes the arrays when the max level is changed.
		/// </summary>
		public void MaxLevelChanged()
		{
			// Curve arrays hold one entry per level from minLevel to maxLevel, so after the range
			// changes they are padded or trimmed to 1 + maxLevel - minLevel entries. A null
			// percent curve is left alone, and so is any curve when the formula mode is used.
			if (this.usePercentCurve && this.percentLevelValue != null)
			{
				// A positive size means surplus entries and a negative size means missing ones.
				// For example, the range 1 to 10 needs 10 entries, so an 8-entry curve gives -2
				// and a 12-entry curve gives 2.
				var size = this.percentLevelValue.Length - (1 + maxLevel - minLevel);
				if (size < 0)
				{
					// Negating turns the shortfall into the count of entries to append.
					size *= -1;
					// New levels copy the current last entry, so the curve stays flat past the old
					// top level until it is edited.
					var lVal = this.percentLevelValue[this.percentLevelValue.Length - 1];
					for (int n = 0; n < size; n++)
					{
						ArrayHelper.Add(ref this.percentLevelValue, lVal);
					}
				}
				else
				{
					// Trims from the end, which keeps the values of the lowest levels.
					for (int n = size; n > 0; n--)
					{
						ArrayHelper.RemoveAt(ref this.percentLevelValue, this.percentLevelValue.Length-1);
					}
				}
			}

			// Applies the same resizing to every Curve type status value development, through the
			// entry's own Add and Remove.
			for (int n = 0; n < this.statusValue.Length; n++)
			{
				if (this.statusValue[n] != null &&
					StatDevType.Curve == this.statusValue[n].type &&
					this.statusValue[n].levelValue != null)
				{
					var size = this.statusValue[n].levelValue.Length - (1 + maxLevel - minLevel);
					if (size < 0)
					{
						size *= -1;
						var lVal = this.statusValue[n].levelValue[this.statusValue[n].levelValue.Length - 1];
						for (int m = 0; m < size; m++)
						{
							this.statusValue[n].Add(lVal);
						}
					}
					else
					{
						for (int m = size; m > 0; m--)
						{
							this.statusValue[n].Remove(this.statusValue[n].levelValue.Length - 1);
						}
					}
				}
			}
		}
		/// <summary>
		/// Adjust the level between the min and max level.
		/// </summary>
		/// <param name="level">The level which should be adjusted.</param>
		public void AdjustLevel(ref int level)
		{
			// Clamps into minLevel to maxLevel; with a range of 1 to 10, 0 becomes 1 and 12
			// becomes 10. Level limits are not considered here, unlike in GetMaxLevel.
			if (level < this.minLevel)
			{
				level = this.minLevel;
			}
			else if (level > this.maxLevel)
			{
				level = this.maxLevel;
			}
		}

		/// <summary>
		/// Sets the status value type.
		/// </summary>
		/// <param name="statusValue">The status value.</param>
		/// <param name="type">Type.</param>
		public void SetStatusValueType(StatusValueSetting statusValue, StatusValueType type)
		{
			// discard
			if (statusValue.IsConsumable())
			{
				// A consumable status value loses all of its value developments.
				for (int n = 0; n < this.statusValue.Length; n++)
				{
					if (this.statusValue[n].status.Is(statusValue))
					{
						// The post-decrement removes at n and steps back, so the element that
						// moved into slot n is checked on the next pass instead of being skipped.
						ArrayHelper.RemoveAt(ref this.statusValue, n--);
					}
				}
			}

			// Upgrade entries are kept only for Normal status values; entries for any other kind
			// are removed in the same way.
			if (!statusValue.IsNormal())
			{
				for (int n = 0; n < this.upgrade.Length; n++)
				{
					if (this.upgrade[n].status.Is(statusValue))
					{
						ArrayHelper.RemoveAt(ref this.upgrade, n--);
					}
				}
			}
		}
		/// <summary>
		/// Triggers when a status values min/max value has changed.
		/// </summary>
		/// <param name="statusValue">The status value.</param>
		public void StatusValueMinMaxChanged(StatusValueSetting statusValue)
		{
			// Clamps every stored level value of this status value's developments into its new
			// minValue to maxValue range. Developments without level values are skipped.
			for (int n = 0; n < this.statusValue.Length; n++)
			{
				if (this.statusValue[n].status.Is(statusValue) &&
					this.statusValue[n].levelValue != null)
				{
					for (int m = 0; m < this.statusValue[n].levelValue.Length; m++)
					{
						// For example, with a new range of 5 to 50, a stored 3 becomes 5, a stored
						// 60 becomes 50, and a stored 20 is kept.
						if (this.statusValue[n].levelValue[m] < statusValue.minValue)
						{
							this.statusValue[n].levelValue[m] = statusValue.minValue;
						}
						else if (this.statusValue[n].levelValue[m] > statusValue.maxValue)
						{
							this.statusValue[n].levelValue[m] = statusValue.maxValue;
						}
					}
				}
			}
		}

		#endregion
		#region Functions

		/// <summary>
		/// Gets the maximum level of the combatant, considering the level limits.
		/// </summary>
		/// <returns>The maximum level.</returns>
		/// <param name="combatant">Combatant.</param>
		public int GetMaxLevel(Combatant combatant)
		{
			// checks the break condition.
			for (int n = 0; n < this.levelLimit.Length; n++)
			{
				// The first limit whose break conditions the combatant doesn't meet caps the
				// level, so list order matters. For example, with limits at 20 and 40 and only the
				// first one's conditions met, the cap is 40; with both met, it is the
				// development's maxLevel.
				if (!this.levelLimit[n].ExceedsLimit(combatant))
				{
					return this.levelLimit[n].maxLevel;
				}
			}

			return this.maxLevel;
		}

		/// <summary>
		/// Gets the status value at level.
		/// </summary>
		/// <returns>The status value at level.</returns>
		/// <param name="user">User.</param>
		/// <param name="status">Status.</param>
		/// <param name="lvl">Lvl.</param>
		/// <param name="isBaseLevel">Is base level.</param>
		/// <param name="useDefaultStartValue">Use the default start value.</param>
		public int GetValueAtLevel(Combatant user, StatusValueSetting status, int lvl, bool isBaseLevel, bool useDefaultStartValue)
		{
			// Levels above the combatant's current cap from GetMaxLevel are lowered to that cap,
			// but levels below minLevel are not raised.
			int value = 0;

			int max = this.GetMaxLevel(user);
			if (lvl > max)
			{
				lvl = max;
			}

			// A null status asks for percent points instead of a status value.
			if (status == null)
			{
				if (this.usePercentCurve)
				{
					// The curve index is the level minus minLevel. With minLevel 1, level 3 reads
					// entry 2; a level past the curve's end reads the last entry; a level below
					// minLevel leaves the value at 0.
					int pos = lvl - this.minLevel;
					if (pos >= 0)
					{
						if (pos < this.percentLevelValue.Length)
						{
							value = this.percentLevelValue[pos];
						}
						else
						{
							value = this.percentLevelValue[this.percentLevelValue.Length - 1];
						}
					}
				}
				else if (this.percentFormula.StoredAsset != null
					&& (isBaseLevel ? !user.Status.GetDevelopmentAtLevel(ref value, lvl, status) : !user.Class.GetDevelopmentAtLevel(ref value, user.Class.CurrentSettings, lvl, status)) // only not when it's already defined
				)
				{
					// This branch runs only when a formula is set and the lookup finds no stored
					// percent value for this level; isBaseLevel picks the combatant's status or
					// its current class. Otherwise value keeps whatever that lookup left in it,
					// and with no formula it stays 0.
					value = this.percentStartValue;
					int num = lvl - this.minLevel;
					for (int n = 0; n < num; n++)
					{
						// Adds one formula result per level above minLevel, each time using the
						// initial value with the user on both sides. For example, start 1,
						// minLevel 1, level 4 and a formula giving 5 yield 1 + 3 × 5 = 16.
						value += (int)this.percentFormula.StoredAsset.Settings.Calculate(new FormulaCall(this.percentInitialValueFormula, user, user));
					}
				}
			}
			else
			{
				bool found = false;
				for (int n = 0; n < this.statusValue.Length; n++)
				{
					// All development entries for the same status value are summed, not just the
					// first one.
					if (this.statusValue[n].status.Is(status))
					{
						value += this.statusValue[n].GetValueAtLevel(this, user, lvl, isBaseLevel);
						found = true;
					}
				}
				// If no entry exists, the combatant's start value for that status is used only
				// when the caller asks for it; otherwise the result is 0.
				if (!found && useDefaultStartValue)
				{
					value = user.Status.Get(status).GetStartValue();
				}
			}

			return value;
		}

		/// <summary>
		/// Increases the status base by the status of it's level.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="lvl">The level.</param>
		public string IncreaseStatusBase(Combatant user, int lvl)
		{
			StringBuilder consoleString = new StringBuilder();

			// These are the percent points at the new level and at the one before, and their
			// difference is what Percent type developments split this level. The false for the
			// default start value has no effect, because status is null.
			int sv = this.GetValueAtLevel(user, null, lvl, true, false);
			int prevsv = this.GetValueAtLevel(user, null, lvl - 1, true, false);

			// There is one slot per status value, indexed by its setting ID and shared by both
			// loops. A later development entry for the same status value overwrites an earlier
			// entry's slot instead of adding to it.
			var levelUpStatusValues = new int[ORK.StatusValues.Count];
			for (int n = 0; n < this.statusValue.Length; n++)
			{
				if (this.statusValue[n].status.StoredAsset != null)
				{
					var status = user.Status.Get(this.statusValue[n].status.StoredAsset.Settings);
					if (status.IsNormal())
					{
						// Normal status values gain the curve step between the two levels; a curve
						// of 10 at level 4 and 14 at level 5 gives +4. Formula entries gain one
						// formula result, and Percent entries gain their share of the new percent
						// points.
						if (StatDevType.Curve == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetValueAtLevel(this, user, lvl, true)
								- this.statusValue[n].GetValueAtLevel(this, user, lvl - 1, true);
						}
						else if (StatDevType.Formula == this.statusValue[n].type)
						{
							// Without a formula asset the slot stays 0, which the update loop
							// treats as no change.
							if (this.statusValue[n].formula.StoredAsset != null)
							{
								levelUpStatusValues[status.Setting.ID] = (int)this.statusValue[n].formula.StoredAsset.Settings.
									Calculate(new FormulaCall(this.statusValue[n].initialValueFormula, user, user));
							}
						}
						else if (StatDevType.Percent == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetPercentValue(sv - prevsv);
						}
					}
					else if (status.IsBaseLevel() && status.Setting.expFromMinimum) // remove the starting value
					{
						// For base-level experience counted from the minimum, the development
						// value at the new level is subtracted from the current value. Fade time
						// continuation is switched on only around that change.
						status.ContinueFadeTime(true);

						status.AddValueAccess(
							-this.statusValue[n].GetValueAtLevel(this, user, lvl, true),
                                false, false, false, true, true, false, false
						);

						status.ContinueFadeTime(false);
					}
					else if (status.IsNoneLevel() && status.Setting.expEarnOnLevelUp)
					{
						// Status values without a level tie that earn experience on level up get
						// the same three kinds of change. For a curve counted from the minimum,
						// the step is measured from minValue instead of from the previous level;
						// with minValue 0 and a curve value of 100, that is +100.
						if (StatDevType.Curve == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetValueAtLevel(this, user, lvl, true)
								- (status.Setting.expFromMinimum ? status.Setting.minValue : this.statusValue[n].GetValueAtLevel(this, user, lvl - 1, true));
						}
						else if (StatDevType.Formula == this.statusValue[n].type)
						{
							if (this.statusValue[n].formula.StoredAsset != null)
							{
								levelUpStatusValues[status.Setting.ID] = (int)this.statusValue[n].formula.StoredAsset.Settings.
									Calculate(new FormulaCall(this.statusValue[n].initialValueFormula, user, user));
							}
						}
						else if (StatDevType.Percent == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetPercentValue(sv - prevsv);
						}
					}
				}
			}

			// update the status values
			for (int n = 0; n < levelUpStatusValues.Length; n++)
			{
				// Runs over every status value, including those that no development entry touched.
				var status = user.Status[n];
				if (levelUpStatusValues[n] != 0)
				{
					// The values before the change are kept for the level up text; non-normal
					// values use their current value as the base.
					int beforeValue = status.GetValue();
					int beforeBase = status.IsNormal() ? status.GetBaseValue() : beforeValue;
					// Both the base value and the current value get the change.
					status.AddBaseValueAccess(levelUpStatusValues[n]);
					status.AddValueAccess(levelUpStatusValues[n], 
                        false, true, false, true, true, true, true
					);

					string text = ORK.BattleEnd.levelUp.GetStatusValueText(
						user, status.Setting, levelUpStatusValues[n],
						beforeValue, status.GetValue(),
						beforeBase, status.IsNormal() ? status.GetBaseValue() : status.GetValue());
					// Only non-empty texts go to the console output, each on its own line.
					if ("" != text)
					{
						consoleString.Append(text).Append("\n");
					}
				}
				else if (status.IsBaseLevel() && !status.Setting.expFromMinimum)
				{ // update the base/current values
					// Base-level values not counted from the minimum are not changed here.
					// Instead, their slot takes the absolute development value at the new level,
					// which is then saved for skipped levels, and their displayed range is
					// refreshed.
					levelUpStatusValues[n] = this.GetValueAtLevel(user, status.Setting, lvl, true, false);
					status.UpdateDisplayMinMax();
				}
			}

			// save for the skip level system
			user.Status.SetDevelopmentAtLevel(lvl, sv, levelUpStatusValues);

			// Returns the joined level up texts, which are empty when no status value produced
			// one.
			return consoleString.ToString();
		}
		/// <summary>
		/// Increases the status class by the status of it's level.
		/// </summary>
		/// <param name="instance">The class instance.</param>
		/// <param name="lvl">The level.</param>
		public string IncreaseStatusClass(ClassShortcut instance, int lvl)
		{
			// Follows the same flow as IncreaseStatusBase, but the values come from the class side
			// (isBaseLevel false) and the result is stored with the class instance instead of the
			// combatant's status.
			StringBuilder consoleString = new StringBuilder();

			int sv = this.GetValueAtLevel(instance.Owner, null, lvl, false, false);
			int prevsv = this.GetValueAtLevel(instance.Owner, null, lvl - 1, false, false);

			var levelUpStatusValues = new int[ORK.StatusValues.Count];
			for (int n = 0; n < this.statusValue.Length; n++)
			{
				if (this.statusValue[n].status.StoredAsset != null)
				{
					var status = instance.Owner.Status.Get(this.statusValue[n].status.StoredAsset.Settings);
					if (status.IsNormal())
					{
						if (StatDevType.Curve == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetValueAtLevel(this, instance.Owner, lvl, false)
								- this.statusValue[n].GetValueAtLevel(this, instance.Owner, lvl - 1, false);
						}
						else if (StatDevType.Formula == this.statusValue[n].type)
						{
							if (this.statusValue[n].formula.StoredAsset != null)
							{
								levelUpStatusValues[status.Setting.ID] = (int)this.statusValue[n].formula.StoredAsset.Settings.
									Calculate(new FormulaCall(this.statusValue[n].initialValueFormula, instance.Owner, instance.Owner));
							}
						}
						else if (StatDevType.Percent == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetPercentValue(sv - prevsv);
						}
					}
					else if (status.IsClassLevel() && status.Setting.expFromMinimum) // remove the starting value
					{
						// The amount to remove is computed once. It is applied to the instance's
						// own experience if there is one, and to the owner's status value only
						// when this instance is the owner's current level class.
						int subValue = -this.statusValue[n].GetValueAtLevel(this, instance.Owner, lvl, false);

						if (instance.Experience != null)
						{
							instance.Experience.ContinueFadeTime(true);

							instance.Experience.AddValue(
								subValue,
                                    false, false, false, true, true, false, false
							);

							instance.Experience.ContinueFadeTime(false);
						}

						if (instance.Owner.Class.CurrentLevelClass == instance)
						{
							status.ContinueFadeTime(true);

							// The flag is raised only around the subtraction, so later changes to
							// this status value run with it off.
							status.BlockClassExpForward = true; // this status belongs to the same class
							status.AddValueAccess(
								subValue,
                                    false, false, false, true, true, false, false
							);
							status.BlockClassExpForward = false;

							status.ContinueFadeTime(false);
						}
					}
					else if (status.IsNoneLevel() && status.Setting.expEarnOnLevelUp)
					{
						if (StatDevType.Curve == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetValueAtLevel(this, instance.Owner, lvl, false)
								- (status.Setting.expFromMinimum ? status.Setting.minValue : this.statusValue[n].GetValueAtLevel(this, instance.Owner, lvl - 1, false));
						}
						else if (StatDevType.Formula == this.statusValue[n].type)
						{
							if (this.statusValue[n].formula.StoredAsset != null)
							{
								levelUpStatusValues[status.Setting.ID] = (int)this.statusValue[n].formula.StoredAsset.Settings.
									Calculate(new FormulaCall(this.statusValue[n].initialValueFormula, instance.Owner, instance.Owner));
							}
						}
						else if (StatDevType.Percent == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetPercentValue(sv - prevsv);
						}
					}
				}
			}

			// update the status values
			for (int n = 0; n < levelUpStatusValues.Length; n++)
			{
				var status = instance.Owner.Status[n];
				if (levelUpStatusValues[n] != 0)
				{
					// For an instance that is not the owner's current single class, Normal values
					// are left unchanged, and the would-be results are only computed for the level
					// up text. For example, a value of 50 with +5 reports whatever
					// GetValueInBounds makes of 55.
					if (status.IsNormal() && !instance.IsCurrentSingleClass) // other class, don't add
					{
						int beforeValue = status.GetValue();
						int beforeBase = status.GetBaseValue();
						int newValue = status.GetValueInBounds(status.GetValue() + levelUpStatusValues[n]);
						int newBase = status.GetValueInBounds(status.GetBaseValue() + levelUpStatusValues[n]);

						string text = ORK.BattleEnd.levelUp.GetStatusValueText(instance.Owner, status.Setting, levelUpStatusValues[n],
							beforeValue, newValue,
							beforeBase, newBase);
						if ("" != text)
						{
							consoleString.Append(text).Append("\n");
						}
					}
					else
					{
						// In every other case, the change is applied just as in
						// IncreaseStatusBase.
						int beforeValue = status.GetValue();
						int beforeBase = status.IsNormal() ? status.GetBaseValue() : beforeValue;
						status.AddBaseValueAccess(levelUpStatusValues[n]);
						status.AddValueAccess(levelUpStatusValues[n], 
                            false, true, false, true, true, true, true
						);

						string text = ORK.BattleEnd.levelUp.GetStatusValueText(instance.Owner, status.Setting, levelUpStatusValues[n],
							beforeValue, status.GetValue(),
							beforeBase, status.IsNormal() ? status.GetBaseValue() : status.GetValue());
						if ("" != text)
						{
							consoleString.Append(text).Append("\n");
						}
					}
				}
				else if (status.IsClassLevel() && !status.Setting.expFromMinimum)
				{ // update the base/current values
					// Class-level values not counted from the minimum get their absolute
					// development value at this level stored, and the displayed ranges of the
					// instance's experience and of the status value are refreshed.
					levelUpStatusValues[n] = this.GetValueAtLevel(instance.Owner, status.Setting, lvl, false, false);
					if (instance.Experience != null)
					{
						instance.Experience.UpdateDisplayMinMax();
					}
					status.UpdateDisplayMinMax();
				}
			}

			// save for the skip level system
			instance.SetDevelopmentAtLevel(lvl, sv, levelUpStatusValues);

			// Returns the joined level up texts, which are empty when nothing produced one.
			return consoleString.ToString();
		}
		/// <summary>
		/// Sets the class development level.
		/// </summary>
		/// <param name="instance">The class instance.</param>
		/// <param name="lvl">The level.</param>
		public void SetClassDevelopment(ClassShortcut instance, int lvl)
		{
			// Computes the same per-status-value changes as IncreaseStatusClass, but removes no
			// experience and applies nothing. It only stores the changes and the percent points
			// with the class instance.
			int sv = this.GetValueAtLevel(instance.Owner, null, lvl, false, false);
			int prevsv = this.GetValueAtLevel(instance.Owner, null, lvl - 1, false, false);

			var levelUpStatusValues = new int[ORK.StatusValues.Count];
			for (int n = 0; n < this.statusValue.Length; n++)
			{
				if (this.statusValue[n].status.StoredAsset != null)
				{
					var status = instance.Owner.Status.Get(this.statusValue[n].status.StoredAsset.Settings);
					if (status.IsNormal())
					{
						if (StatDevType.Curve == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetValueAtLevel(this, instance.Owner, lvl, false)
								- this.statusValue[n].GetValueAtLevel(this, instance.Owner, lvl - 1, false);
						}
						else if (StatDevType.Formula == this.statusValue[n].type)
						{
							if (this.statusValue[n].formula.StoredAsset != null)
							{
								levelUpStatusValues[status.Setting.ID] = (int)this.statusValue[n].formula.StoredAsset.Settings.
									Calculate(new FormulaCall(this.statusValue[n].initialValueFormula, instance.Owner, instance.Owner));
							}
						}
						else if (StatDevType.Percent == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetPercentValue(sv - prevsv);
						}
					}
					else if (status.IsNoneLevel() && status.Setting.expEarnOnLevelUp)
					{
						if (StatDevType.Curve == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetValueAtLevel(this, instance.Owner, lvl, false)
								- (status.Setting.expFromMinimum ? status.Setting.minValue : this.statusValue[n].GetValueAtLevel(this, instance.Owner, lvl - 1, false));
						}
						else if (StatDevType.Formula == this.statusValue[n].type)
						{
							if (this.statusValue[n].formula.StoredAsset != null)
							{
								levelUpStatusValues[status.Setting.ID] = (int)this.statusValue[n].formula.StoredAsset.Settings.
									Calculate(new FormulaCall(this.statusValue[n].initialValueFormula, instance.Owner, instance.Owner));
							}
						}
						else if (StatDevType.Percent == this.statusValue[n].type)
						{
							levelUpStatusValues[status.Setting.ID] = this.statusValue[n].GetPercentValue(sv - prevsv);
						}
					}
				}
			}

			for (int n = 0; n < levelUpStatusValues.Length; n++)
			{
				var status = instance.Owner.Status[n];
				// Only zero slots of class-level values not counted from the minimum are replaced
				// with the absolute value at this level, which matches what IncreaseStatusClass
				// stores.
				if (levelUpStatusValues[n] == 0 && status.IsClassLevel() && !status.Setting.expFromMinimum)
				{ // update the base/current values
					levelUpStatusValues[n] = this.GetValueAtLevel(instance.Owner, status.Setting, lvl, false, false);
				}
			}

			// save for the skip level system
			instance.SetDevelopmentAtLevel(lvl, sv, levelUpStatusValues);
		}

		/// <summary>
		/// Gets the status upgrade.
		/// </summary>
		/// <returns>The status upgrade.</returns>
		/// <param name="status">Status value.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="hideMaxed">Hide the upgrade when the status value is maxed.</param>
		public StatusValueLeafShortcut GetUpgrade(StatusValue status, Combatant combatant, bool hideMaxed)
		{
			// With hideMaxed, a status value whose base value has reached its maximum gets no
			// upgrade.
			if (!hideMaxed || status.GetBaseValue() < status.GetMaxValue())
			{
				// Three passes pick the entry a menu shows: first, the first entry the combatant
				// can learn; then the first whose conditions are met but whose costs fail; then
				// the first whose conditions fail.
				for (int n = 0; n < this.upgrade.Length; n++)
				{ // can be learned
					if (this.upgrade[n].status.Is(status.Setting) && this.upgrade[n].CanLearn(combatant))
					{
						return new StatusValueLeafShortcut(this.upgrade[n], status, UpgradeDisplayType.Upgradeable);
					}
				}
				for (int n = 0; n < this.upgrade.Length; n++)
				{ // can't be learned, but conditions are ok (costs are not passed)
					if (this.upgrade[n].status.Is(status.Setting) && this.upgrade[n].CheckConditions(combatant))
					{
						return new StatusValueLeafShortcut(this.upgrade[n], status, UpgradeDisplayType.CostsFail);
					}
				}
				// The second and third passes together cover every entry for this status value, so
				// the NoUpgrade result below comes only from hideMaxed or from having no entry for
				// it.
				for (int n = 0; n < this.upgrade.Length; n++)
				{ // can't be learned, and conditions are not met
					if (this.upgrade[n].status.Is(status.Setting) && !this.upgrade[n].CheckConditions(combatant))
					{
						return new StatusValueLeafShortcut(this.upgrade[n], status, UpgradeDisplayType.ConditionsFail);
					}
				}
			}

			// No entry applies, so the shortcut carries a null leaf.
			return new StatusValueLeafShortcut(null, status, UpgradeDisplayType.NoUpgrade);
		}

		#endregion
	}
}

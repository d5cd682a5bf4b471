/*
 * Holds a list of random bonus entries and a mode (All, Random, First or Chance Selection) that
 * decides which entries GetBonus applies to a status bonus instance. Each entry is applied through
 * its own GetBonus, which returns whether it was applied. Only the First mode uses that return
 * value. Upgrade converts three older data layouts into this form, and Create wraps a bonus type
 * in a selection whose type name matches it.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;

	/// <summary>
	/// Random status bonus settings.
	/// </summary>
	public class RandomStatusBonusSettings : BaseData
	{
		#region Variables
		#pragma warning disable 1591
		/// <summary>
		/// Selects the branch taken in GetBonus. Every mode except All uses addCount or a single
		/// roll to limit how many entries apply.
		/// </summary>
		[EditorHelp("Add Bonus Range", 
			"Select:\n" +
			"- All: All bonuses will be added (using chance check).\n" +
			"- Random: Randomly selects a defined number of bonuses. " +
				"If the chance check fails for a bonus, it's not added.\n" +
			"- First: Only adds a number of defined bonuses that " +
				"are added due to chance checks (checked in order they're set up).\n" +
			"- Chance Selection: Use the bonus's chance setting to determine " +
				"which bonus will be used.\n" +
			"E.g. bonus 0 has 35% chance, bonus 1 has 50% chance, bonus 2 has 15% chance, " +
				"i.e. bonus 0 is used for 0-35 chance range, " +
				"bonus 1 for 35-85 and bonus 2 for 85-100.\n" +
			"- chance check results in 15: bonus 0 is used\n" +
			"- chance check results in 62: bonus 1 is used\n" +
			"- chance check results in 90: bonus 2 is used"
			)]
		public AddRandomBonus bonusRange = AddRandomBonus.All;
		
		/// <summary>
		/// Read only by the Random and First branches. Random handles a value of 1 with a single
		/// draw.
		/// </summary>
		[EditorHelp("Add Count", 
			"Define how many of the bonuses will be added.\n" +
			"For 'Random' it randomly selects the defined number of bonuses, " +
				"if the chance misses, the bonus isn't added (a bonus isn't checked multiple times).\n" +
			"For 'First' it adds the defined number of bonuses " +
				"that are added due to chance checks."
			)]
		[EditorLimit(1)]
		[EditorCondition("bonusRange", AddRandomBonus.Random)]
		[EditorCondition("bonusRange", AddRandomBonus.First)]
		[EditorEndCondition]
		public int addCount = 1;
		
		/// <summary>
		/// Entries are applied in array order. This order matters for First and for the chance
		/// bands of Chance Selection.
		/// </summary>
		[EditorArray("Add Random Bonus", "Adds a random status bonus.", "",
			"Remove", "Removes this random status bonus.", "", 
			isCopy = true, isMove = true, removeCheckField = "status",
			foldout = true, foldoutText = new string[]
				{
					"Random Status Bonus", "Define the random status bonus that will be added.", ""
				})]
		public RandomStatusBonusSelection[] bonus = new RandomStatusBonusSelection[0];
		#pragma warning restore 1591
		#endregion

		#region Constructors
		#endregion

		#region Properties
		/// <summary>
		/// Gets if any random bonus is set.
		/// </summary>
		public bool Has
		{
			// True for any non-empty array, even if no entry could ever apply.
			get { return this.bonus.Length != 0; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets bonus settings in the instance.
		/// </summary>
		public void GetBonus(StatusBonusInstance instance)
		{
			if (bonusRange == AddRandomBonus.All)
			{
				// Each entry runs its own chance check, so any number from none to all may apply.
				for (int i = 0; i < bonus.Length; i++)
				{
					bonus[i].settings.GetBonus(instance, true);
				}
			}
			else if (AddRandomBonus.Random == bonusRange)
			{
				// This guard prevents a random draw on an empty array.
				if (bonus.Length != 0)
				{
					if (addCount == 1)
					{
						// Picks one entry. A failed chance check on that entry means nothing is
						// added, and there is no second draw.
						bonus[UnityWrapper.Range(0, bonus.Length)].settings.GetBonus(instance, true);
					}
					else
					{
						// A pool of unused indices, so no entry is drawn twice.
						var types = new List<int>();
						for (int i = 0; i < bonus.Length; i++)
						{
							types.Add(i);
						}
						// The loop stops after addCount draws or when the pool is empty. A draw
						// whose chance check fails still uses up one of the draws.
						for (int i = 0; i < addCount && types.Count > 0; i++)
						{
							int ind = types[UnityWrapper.Range(0, types.Count)];
							// Removes the drawn index by value. This is exact because every pool
							// value is a distinct index.
							types.Remove(ind);
							bonus[ind].settings.GetBonus(instance, true);
						}
					}
				}
			}
			else if (AddRandomBonus.First == bonusRange)
			{
				int count = 0;
				for (int i = 0; i < bonus.Length; i++)
				{
					// Only entries that really applied are counted. With addCount 2, if entry 0
					// fails and entries 1 and 2 apply, the loop stops before entry 3.
					if (bonus[i].settings.GetBonus(instance, true))
					{
						count++;
						if (count >= addCount)
						{
							break;
						}
					}
				}
			}
			else if (AddRandomBonus.ChanceSelection == bonusRange)
			{
				if (bonus.Length != 0)
				{
					// One roll is shared by all bands. Each entry owns a band as wide as its
					// chance, placed after the bands of the earlier entries.
					float chance = Maki.GameSettings.GetRandom();
					float min = 0.0f;
					for (int i = 0; i < bonus.Length; i++)
					{
						// GetChance gives 100 for entries without Use Chance, so such an entry
						// covers a full band of 100.
						float max = bonus[i].settings.GetChance();
						// Both band edges are inclusive, so a roll exactly on a boundary goes to
						// the earlier entry. With chances of 35, 50 and 15, a roll of 62 misses 0
						// to 35, then lands in 35 to 85 and selects entry 1. A roll above the
						// total selects nothing.
						if (chance >= min && chance <= min + max)
						{
							// The chance was already used to select this entry, so its own check
							// is skipped.
							bonus[i].settings.GetBonus(instance, false);
							break;
						}
						min += max;
					}
				}
			}
		}
		
		/// <summary>
		/// Upgrades random status bonus data settings to the new format.
		/// </summary>
		/// <param name="data">Data.</param>
		public static RandomStatusBonusSettings Upgrade(DataObject data)
		{
			// Collects the converted entries from all three legacy groups into one flat list.
			var bonusSettings = new List<RandomStatusBonusSelection>();
			
			// Each legacy group is read only if its sub-file exists. The key names must match the
			// stored data exactly.
			var tmp = data.GetFile("randomSVBonusSettings");
			if (tmp != null)
			{
				var setting = new RandomBonusRandomBonusType();
				// The legacy mode and count go into a wrapper entry, in case this group has to
				// stay a nested set.
				tmp.Get("svBonusType", ref setting.bonus.bonusRange);
				tmp.Get("svBonusCount", ref setting.bonus.addCount);
				var files = tmp.GetFileArray("randomSVBonus");
				if (files != null)
				{
					var bonus = new List<RandomStatusBonusSelection>();
					for (int i = 0; i < files.Length; i++)
					{
						// Defaults to a flat value bonus when the entry does not store setIn.
						ValueSetter set = ValueSetter.Value;
						files[i].Get("setIn", ref set);
						if (ValueSetter.Value == set)
						{
							var svBonus = new StatusValueRandomBonusType();
							svBonus.SetData(files[i]);
							bonus.Add(Create(svBonus));
						}
						else
						{
							// Any other setIn value becomes a percent bonus.
							var svBonus = new StatusValuePercentRandomBonusType();
							svBonus.SetData(files[i]);
							bonus.Add(Create(svBonus));
						}
					}
					// Groups with no entries add nothing at all.
					if (bonus.Count > 0)
					{
						// In All mode the group's entries are added directly to the top-level
						// list. Other modes keep the group nested, so its selection rule still
						// applies only to its own entries.
						if (setting.bonus.bonusRange == AddRandomBonus.All)
						{
							bonusSettings.AddRange(bonus);
						}
						else
						{
							setting.bonus.bonus = bonus.ToArray();
							bonusSettings.Add(Create(setting));
						}
					}
				}
			}
			
			// Attack modifier entries are converted the same way, without a value or percent
			// split.
			tmp = data.GetFile("randomAtackModifierBonusSettings");
			if (tmp != null)
			{
				var setting = new RandomBonusRandomBonusType();
				tmp.Get("attackModifierBonusType", ref setting.bonus.bonusRange);
				tmp.Get("attackModifierBonusCount", ref setting.bonus.addCount);
				var files = tmp.GetFileArray("randomAtackModifierBonus");
				if (files != null)
				{
					var bonus = new List<RandomStatusBonusSelection>();
					for (int i = 0; i < files.Length; i++)
					{
						var attackModifierBonus = new AttackModifierRandomBonusType();
						attackModifierBonus.SetData(files[i]);
						bonus.Add(Create(attackModifierBonus));
					}
					if (bonus.Count > 0)
					{
						if (setting.bonus.bonusRange == AddRandomBonus.All)
						{
							bonusSettings.AddRange(bonus);
						}
						else
						{
							setting.bonus.bonus = bonus.ToArray();
							bonusSettings.Add(Create(setting));
						}
					}
				}
			}
			
			// Defence modifier entries follow the same pattern as the attack modifier group.
			tmp = data.GetFile("randomDefenceModifierBonusSettings");
			if (tmp != null)
			{
				var setting = new RandomBonusRandomBonusType();
				tmp.Get("defenceModifierBonusType", ref setting.bonus.bonusRange);
				tmp.Get("defenceModifierBonusCount", ref setting.bonus.addCount);
				var files = tmp.GetFileArray("randomDefenceModifierBonus");
				if (files != null)
				{
					var bonus = new List<RandomStatusBonusSelection>();
					for (int i = 0; i < files.Length; i++)
					{
						var defenceModifierBonus = new DefenceModifierRandomBonusType();
						defenceModifierBonus.SetData(files[i]);
						bonus.Add(Create(defenceModifierBonus));
					}
					if (bonus.Count > 0)
					{
						if (setting.bonus.bonusRange == AddRandomBonus.All)
						{
							bonusSettings.AddRange(bonus);
						}
						else
						{
							setting.bonus.bonus = bonus.ToArray();
							bonusSettings.Add(Create(setting));
						}
					}
				}
			}
			
			// If only one nested group resulted, its inner settings are returned directly instead
			// of being wrapped again.
			if (bonusSettings.Count == 1 && bonusSettings[0].settings is RandomBonusRandomBonusType)
			{
				return ((RandomBonusRandomBonusType)bonusSettings[0].settings).bonus;
			}
			// With no legacy data this returns an All-mode set with an empty array, so Has is
			// false.
			var sets = new RandomStatusBonusSettings();
			sets.bonusRange = AddRandomBonus.All;
			sets.bonus = bonusSettings.ToArray();
			return sets;
		}
		
		/// <summary>
		/// Creates a random status bonus selection.
		/// </summary>
		public static RandomStatusBonusSelection Create(BaseRandomBonusType settings)
		{
			var result = new RandomStatusBonusSelection();
			result.settings = settings;
			// Stores the concrete type name, so the selection's EditorAutoSetup sees the name and
			// object as matching and keeps the object.
			result.type = result.settings.GetType().ToString();
			return result;
		}
		#endregion
	}
}

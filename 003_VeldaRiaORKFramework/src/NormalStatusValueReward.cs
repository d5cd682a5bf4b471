/*
 * Rewards a 'Normal' type status value to one combatant or to the members of its group. SetData
 * maps the older wholeGroup and onlyBattleGroup flags onto combatantScope. AddValue rolls the
 * chance once, then adds the same amount to both the base value and the current value of each
 * chosen combatant.
 */
using System;
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Normal reward.
	/// </summary>
	public class NormalStatusValueReward : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// Only read by AddValue when useChance is true; it is evaluated with the rewarded
		/// combatant's Call.
		/// </summary>
		[EditorHelp ("Reward Chance (%)", "Define the reward received chance.\n" +
			"The reward will be received if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value.")]
		[EditorCondition ("useChance", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> chance;

		[EditorHelp ("Combatant Scope", 
			"Select the scope that will be used:" +
			"\n- Current: The player." +
			"\n- Battle: The members of the player's battle group." +
			"\n- Group: All members of the player's group (in the order they joined)." +
			"\n- Non Battle: The members not in the player's battle group." +
			"\n- Battle Reserve: The members in the player group's battle reserve (same as 'Non Battle' for non-player groups)." +
			"\n- Non Battle Reserve: The members not in the player's battle group or battle reserve (same as 'Non Battle' for non-player groups)." +
			"\n- Group Battle Sorted: All members of the player's group, but first listing battle members, followed by battle reserve and finally the rest of the members.", "")]
		[EditorLabel ("The group settings are ignored when used as a combatant's battle reward.\nUse the settings in 'Battle System > Battle End' instead.")]
		public MenuCombatantScope combatantScope = MenuCombatantScope.Current;

		/// <summary>
		/// Only read when combatantScope is not Current.
		/// </summary>
		[EditorHelp ("Split", "The 'Normal' status value reward will be split through the group members, i.e. every group member will only get a part of the 'Normal' status value.", "")]
		[EditorIndent]
		[EditorCondition ("combatantScope", MenuCombatantScope.Current)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool split = false;

		[EditorHelp ("Status Value", "Select the 'Normal' type status value.", "")]
		[EditorAssetSelectionCondition ("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// Truncated to int before it is added, so 2.9 gives 2.
		/// </summary>
		[EditorHelp ("Reward Value", "The combatant is used as user and target in formulas.", "When splitting the reward, only the player will be used in formulas.")]
		public FloatValue<GameObjectSelection> rewardValue = new FloatValue<GameObjectSelection> ();

		[EditorHelp ("Use Chance", "A chance is used to determine if the reward is received.\nIf disabled, the reward is always received.", "")]
		[EditorSeparator]
		public bool useChance = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.NormalStatusValueReward"/> class.
		/// </summary>
		public NormalStatusValueReward ()
		{
		}

		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>
		/// The foldout info.
		/// </returns>
		public virtual string GetFoldoutInfo ()
		{
			return this.status.ToString ();
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name='data'>
		/// Data.
		/// </param>
		public override void SetData (DataObject data)
		{
			base.SetData (data);
			if (data.Contains<bool> ("wholeGroup"))
			{
				// update reward group options (wholeGroup and onlyBattleGroup to combatantScope)
				bool wholeGroup = false;
				// The flag exists only in older saved data, so its presence marks the data for
				// migration.
				data.Get ("wholeGroup", ref wholeGroup);
				if (wholeGroup == true)
				{
					wholeGroup = false;
					// The variable is reused here for onlyBattleGroup. It was reset first so the
					// earlier true does not stand in for that flag.
					data.Get ("onlyBattleGroup", ref wholeGroup);
					// Gives Battle if onlyBattleGroup is true, otherwise Group. If wholeGroup is
					// false, the scope loaded by base.SetData is kept.
					this.combatantScope = (wholeGroup == true ? MenuCombatantScope.Battle : MenuCombatantScope.Group);
				}

			}
		}

		/// <summary>
		/// Adds the value.
		/// </summary>
		/// <param name='combatant'>
		/// Combatant.
		/// </param>
		public void AddValue (Combatant combatant)
		{
			if (this.status.StoredAsset != null)
			{
				StatusValue sv = combatant.Status.Get (this.status.StoredAsset.Settings);
				// The chance and the Normal type check apply only to the passed combatant, even
				// when other members are rewarded.
				if ((this.useChance == false || Maki.GameSettings.CheckRandom (this.chance.GetValue (combatant.Call))) &&
					sv.IsNormal () == true)
				{
					if (this.combatantScope == MenuCombatantScope.Current)
					{
						int value = (int)this.rewardValue.GetValue (combatant.Call);
						// Adding to the base value as well as the current value keeps the gain
						// after the value is recalculated.
						sv.AddBaseValueAccess (value);
						sv.AddValueAccess (value, false, false, true, false, false, true, true, null);
					}
					else
					{
						List<Combatant> combatants = new List<Combatant>();
						// Members are gathered from the passed combatant's group, so the scope is
						// relative to that combatant.
						combatant.Group.GetMembers (this.combatantScope, ref combatants);
						if (this.split == true)
						{
							// The reward is evaluated once with the passed combatant and divided
							// evenly before truncation. For example, 100 over 3 members gives 33
							// each, and the remaining 1 is lost.
							int value = (int)(this.rewardValue.GetValue (combatant.Call) / combatants.Count);
							for (int i=0; i<combatants.Count; i++)
							{
								StatusValue svc = combatants[i].Status.Get (this.status.StoredAsset.Settings);
								svc.AddBaseValueAccess (value);
								svc.AddValueAccess (value, false, false, true, false, false, true, true, null);
							}
						}
						else
						{
							for (int i=0; i<combatants.Count; i++)
							{
								StatusValue svc = combatants[i].Status.Get (this.status.StoredAsset.Settings);
								// Without split, each member evaluates the reward with its own
								// Call, so the amounts may differ per member.
								int value = (int)this.rewardValue.GetValue (combatants[i].Call);
								svc.AddBaseValueAccess (value);
								svc.AddValueAccess (value, false, false, true, false, false, true, true, null);
							}
						}
					}
				}
			}
		}
	}
}

/*
 * Adds a battle's loot, experience and normal status value gains to the player group and builds
 * the dialogue contents that report them. CollectGains puts loot into the leader's inventory or an
 * item box and spreads experience and status values over the chosen combatants. It clears each
 * loot list it uses and gathers text pieces into an ordered list of tagged UI contents. If gains
 * are to be shown and the list has entries, a new SimpleLootDialogueControl replaces any open one
 * and receives notifyFinished. Otherwise notifyFinished is called at once. Close and Closed keep
 * dialogueInstance pointing only at the live dialogue.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System;
	using System.Collections.Generic;

	using UnityEngine;

	using VeldaRia.ORKFramework;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;

	[EditorSettingInfo("Simple",
		"Displays a series of dialogues showing the battle's loot and player combatant changes and level ups.")]
	public class SimpleLootDialogueSettings : BaseLootDialogueSettings
	{
		/// <summary>
		/// The dialogue currently shown; Closed clears it only when that same instance reports
		/// closing, so a replaced dialogue cannot clear its successor.
		/// </summary>
		private SimpleLootDialogueControl dialogueInstance;
		
		[EditorHelp("Block Focus", "Block the focus while displaying this loot dialogue.\n" +
			"No other UI box can be selected/clicked while the focus is blocked.", "")]
		[EditorFoldout("Loot Dialogue Settings", "Define the base settings of the battle loot dialogue.", "")]
		public bool blockFocus = true;
		
		[EditorHelp("Show Battle Gains", "Battle gains are displayed at the end of a battle or when an enemy dies " +
			"(in 'Real Time' type battles and if get immediately is selected).", "")]
		public bool showBattleGains = false;
		
		[EditorHelp("Battle Gains First", "The battle gains are displayed before the combatant gains and level up notifications.\n" +
			"If disabled, the battle gains are displayed after combatant gains and level up notifications.", "")]
		[EditorIndent]
		[EditorCondition("showBattleGains", true)]
		[EditorEndCondition()]
		public bool battleGainsFirst = true;
		
		[EditorHelp("Show Combatant Gains", "A combatant's battle gains are displayed at the end of a battle or when " +
			"an enemy dies (in 'Real Time' type battles and if get immediately is selected).\n" +
			"The combatant's battle gains are separated for each individual combatant.", "")]
		public bool showCombatantGains = false;
		
		/// <summary>
		/// The editor hides this while combatantGains.combineLevelUps is set; in CollectGains that
		/// option, together with shown combatant gains, moves level ups into combatant entries.
		/// </summary>
		[EditorHelp("Show Level Up Notification", "Level up notifications are displayed at the end of a battle " +
			"(if a combatant's level increases).", "")]
		[EditorCondition("combatantGains.combineLevelUps", false)]
		[EditorEndCondition()]
		[EditorDefaultValue(false)]
		public bool showLevelUpNotification = false;
		
		[EditorHelp("Show Notification", "Adding the loot will display a notification.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Inventory Notifications")]
		public bool showNotification = true;
		
		[EditorHelp("Show Console", "Adding the loot will be displayed in the console.", "")]
		[EditorEndFoldout()]
		public bool showConsole = true;

		[EditorFoldout("Battle Gain Notification",
			"The text for the spoils of a battle are defined here.\n" +
			"The order of the single notifications can be changed by changing the total gains text.\n" +
			"All spoils will be displayed in one message.", "")]
		[EditorEndFoldout()]
		[EditorCondition("showBattleGains", true)]
		[EditorEndCondition()]
		public BattleGainsText battleGains = new BattleGainsText();

		[EditorFoldout("Combatant Gain Notification",
			"The text for an individual combatant's spoils of a battle are defined here.\n" +
			"The order of the single notifications can be changed by changing the total gains text.\n" +
			"All spoils will be displayed in one message per combatant.", "")]
		[EditorEndFoldout()]
		[EditorCondition("showCombatantGains", true)]
		[EditorEndCondition()]
		public CombatantGainsText combatantGains = new CombatantGainsText();

		[EditorFoldout("Level Up Notification", "Define the used UI box and other settings for the combatant's " +
			"level up dialogue.", "")]
		[EditorEndFoldout()]
		[EditorCondition("showLevelUpNotification", true)]
		[EditorEndCondition()]
		public CombatantBoxSettings levelUpNotification = new CombatantBoxSettings();

		public SimpleLootDialogueSettings()
		{
		}
		
		public override string ToString()
		{
			return "Simple";
		}
		
		public override void CollectGains(bool collectLoot, bool collectExp, bool showGains,
			float autoClose, bool autoCloseControlable, bool useItemBox, bool itemBoxAddType,
			string itemBoxID, Notify notifyFinished)
		{
			// Entries in display order, each tagged with its message type and the combatant it
			// belongs to (null for the total battle gains entry).
			List<Tuple<BattleGainsTextType,Combatant,UIContent>> uicontents = new List
				<Tuple<BattleGainsTextType,Combatant,UIContent>>();
			
			// Newline-joined pieces of the total battle gains message; cur and items come from
			// loot, the others from experience and status values.
			string cur = "";
			string items = "";
			string totalExp = "";
			string combatantExp = "";
			string normalSV = "";
			string combatantNormalSV = "";

			// Summed quantity per currency, indexed by currency ID, so several entries of one
			// currency give a single line, e.g. 50 and 30 give one line of 80.
			int[] curints = new int[ORK.Currencies.Count];
			
			// loot
			if (collectLoot)
			{
				if (useItemBox)
				{
					// With an item box, all loot goes to the box, and every entry counts as
					// accepted with its full quantity.
					ORK.Game.Scene.AddToItemBox(itemBoxID, ORK.Battle.Loot.Loot, itemBoxAddType);
				}

				for (int l = 0; l < ORK.Battle.Loot.Loot.Count; l++)
				{
					// Without an item box, allowed is what the leader's inventory can take, read
					// before adding; the item text reports this number for non-currency loot.
					int allowed = useItemBox ? ORK.Battle.Loot.Loot[l].Quantity :
						ORK.Game.ActiveGroup.Leader.Inventory.GetAllowedQuantity(ORK.Battle.Loot.Loot[l]);
					// Loot the inventory refuses appears in no gain text, and the Clear below
					// still removes it from the loot list.
					if (useItemBox || ORK.Game.ActiveGroup.Leader.Inventory.AddAccess(
						ORK.Battle.Loot.Loot[l], this.showNotification, this.showConsole, true))
					{
						if (ORK.Battle.Loot.Loot[l] is CurrencyShortcut)
						{
							curints[ORK.Battle.Loot.Loot[l].ID] += ORK.Battle.Loot.Loot[l].Quantity;
						}
						else if (ORK.Battle.Loot.Loot[l] is ItemShortcut ||
							ORK.Battle.Loot.Loot[l] is EquipShortcut ||
							ORK.Battle.Loot.Loot[l] is AIBehaviourShortcut ||
							ORK.Battle.Loot.Loot[l] is AIRulesetShortcut ||
							ORK.Battle.Loot.Loot[l] is CraftingRecipeShortcut ||
							ORK.Battle.Loot.Loot[l] is CombatantShortcut)
						{
							string text = this.battleGains.GetItemText(
								ORK.Game.ActiveGroup.Leader,
								ORK.Battle.Loot.Loot[l], allowed);
							if ("" != text)
							{
								items += text + "\n";
							}
						}
					}
				}
				for (int c = 0; c < curints.Length; c++)
				{
					if (curints[c] > 0)
					{
						string text = this.battleGains.GetCurrencyText(ORK.Game.ActiveGroup.Leader, c, curints[c]);
						if ("" != text)
						{
							cur += text + "\n";
						}
					}
				}
				// Clearing here means a later call cannot collect the same loot again.
				ORK.Battle.Loot.Loot.Clear();
			}

			// experience
			if (collectExp)
			{
				// wholePartyExp decides whether the whole group or only the battle members receive
				// gains.
				List<Combatant> combatants = null;
				if (ORK.BattleEnd.wholePartyExp)
				{
					combatants = ORK.Game.ActiveGroup.GetGroup();
				}
				else
				{
					combatants = ORK.Game.ActiveGroup.GetBattle();
				}

				Dictionary<StatusValueSetting, int> gainedsv = new Dictionary<StatusValueSetting, int>();

				for (int i = 0; i < combatants.Count; i++)
				{
					// Hidden members still receive experience and values, but none of their text
					// enters any message.
					bool hideGains = combatants[i].Group.IsHiddenMember(combatants[i]);

					string combatantExps = "";
					string combatantNormalSVs = "";

					// Dead combatants receive experience only when deadExp is set.
					if (ORK.BattleEnd.deadExp || !combatants[i].Status.IsDead)
					{
						foreach (var e in ORK.Battle.Loot.Experience)
						{
							StatusValue sv = combatants[i].Status.Get(e.Key);
							int exp = 0;
							for (int j = 0; j < e.Value.Count; j++)
							{
								// An entry without forCombatant applies to every combatant,
								// otherwise only to that one; the level differences to the entry's
								// base and class levels feed GetExperience.
								if (e.Value[j].forCombatant == null || e.Value[j].forCombatant == combatants[i])
								{
									exp += sv.Setting.GetExperience(e.Value[j].experience,
										combatants[i].Status.Level - e.Value[j].baseLevel,
										combatants[i].Class.Level - e.Value[j].classLevel);
								}
							}
							if (exp > 0)
							{
								// gainedsv sums the experience before the combatant's
								// ExperienceFactor is applied, e.g. 100 experience with a factor
								// of 1.5 adds 100 here but 150 to the combatant.
								if (gainedsv.ContainsKey(e.Key))
								{
									gainedsv[e.Key] += exp;
								}
								else
								{
									gainedsv.Add(e.Key, exp);
								}

								// Read before adding so the texts can show the value before and
								// after the gain.
								int oldValue = sv.GetValue();
								
								// The cast truncates toward zero, e.g. 5 with a factor of 1.5
								// gives 7.
								exp = (int)(exp * combatants[i].Status.ExperienceFactor);

								sv.AddValueAccess(exp);

								string gain = this.battleGains.GetExperiencePerCombatantText(
									combatants[i], e.Key, exp, oldValue, sv.GetValue());
								if (gain != "" && !hideGains)
								{
									combatantExp += gain + "\n";
								}
								gain = this.combatantGains.GetExperienceText(
									combatants[i], e.Key, exp, oldValue, sv.GetValue());
								if (gain != "" && !hideGains)
								{
									combatantExps += gain + "\n";
								}
							}
						}
					}

					// Each qualifying combatant receives the full amount, so gainedsv counts it
					// once per combatant, e.g. 5 given to three combatants adds 15 to the total.
					if (ORK.BattleEnd.deadNormalSV || !combatants[i].Status.IsDead)
					{
						foreach (var e in ORK.Battle.Loot.NormalStatusValue)
						{
							if (e.Value > 0)
							{
								if (gainedsv.ContainsKey(e.Key))
								{
									gainedsv[e.Key] += e.Value;
								}
								else
								{
									gainedsv.Add(e.Key, e.Value);
								}

								StatusValue sv = combatants[i].Status.Get(e.Key);

								int oldValue = sv.GetValue();
								int baseOldValue = sv.GetBaseValue();
								
								// Both the base value and the current value rise by the same
								// amount, and the texts receive old and new values of each.
								sv.AddBaseValueAccess(e.Value);
								sv.AddValueAccess(e.Value);

								string gain = this.battleGains.GetNormalStatusValuePerCombatantText(
									combatants[i], e.Key, e.Value,
									oldValue, sv.GetValue(),
									baseOldValue, sv.GetBaseValue());
								if (gain != "" && !hideGains)
								{
									combatantNormalSV += gain + "\n";
								}
								gain = this.combatantGains.GetNormalStatusValueText(
									combatants[i], e.Key, e.Value,
									oldValue, sv.GetValue(),
									baseOldValue, sv.GetBaseValue());
								if (gain != "" && !hideGains)
								{
									combatantNormalSVs += gain + "\n";
								}
							}
						}
					}

					// Checked after all values are added, so the gains above can cause level ups;
					// the result may be null.
					List<UIContent> levelUps = combatants[i].Status.CheckLevelUpContent();

					if (this.showCombatantGains && !hideGains)
					{
						// The first level up, if any, is merged into this combatant's gain
						// message.
						var uic = this.combatantGains.GetGainText(combatants[i], combatantExps,
							combatantNormalSVs,
							(levelUps != null ? levelUps[0] : null));
						if (!uic.IsEmpty)
						{
							uicontents.Add(new Tuple<BattleGainsTextType, Combatant, UIContent>(
								BattleGainsTextType.Combatant, combatants[i], uic));
						}
						// Remaining level ups become separate combatant entries, and levelUps is
						// nulled so the notification step below skips them.
						if (this.combatantGains.combineLevelUps)
						{
							if (levelUps != null && levelUps.Count > 1)
							{
								for (int j = 1; j < levelUps.Count; j++)
								{
									uicontents.Add(new Tuple<BattleGainsTextType, Combatant, UIContent>(
										BattleGainsTextType.Combatant, combatants[i], levelUps[j]));
								}
							}
							levelUps = null;
						}
					}

					// Reached with the full list whenever combining did not run, so with combatant
					// gains shown the first level up appears both in the gain message and as a
					// notification.
					if (this.showLevelUpNotification && levelUps != null && !hideGains)
					{
						for (int l = 0; l < levelUps.Count; l++)
						{
							uicontents.Add(new Tuple<BattleGainsTextType, Combatant, UIContent>(
								BattleGainsTextType.LevelUp, combatants[i], levelUps[l]));
						}
					}
				}

				// Only experience and normal status value kinds produce total lines; any other
				// kind in gainedsv is skipped.
				foreach (var e in gainedsv)
				{
					if (e.Key.IsExperience())
					{
						string text = battleGains.GetExperienceTotalText(e.Key, e.Value);
						if (text != "")
						{
							totalExp += text + "\n";
						}
					}
					else if (e.Key.IsNormal())
					{
						string text = battleGains.GetNormalStatusValueTotalText(e.Key, e.Value);
						if (text != "")
						{
							normalSV += text + "\n";
						}
					}
				}

				// Cleared so the same experience and values cannot be given twice.
				ORK.Battle.Loot.Experience.Clear();
				ORK.Battle.Loot.NormalStatusValue.Clear();
			}

			// battle gains
			if (this.showBattleGains && (cur != "" || items != "" || totalExp != "" ||
				combatantExp != "" || normalSV != "" || combatantNormalSV != ""))
			{
				// Built only when at least one piece has text, then placed first or last in the
				// list depending on battleGainsFirst.
				var uic = this.battleGains.GetGainText(cur, items, totalExp, combatantExp, normalSV, combatantNormalSV);
				if (!uic.IsEmpty)
				{
					if (this.battleGainsFirst)
					{
						uicontents.Insert(0, new Tuple<BattleGainsTextType, Combatant, UIContent>(
							BattleGainsTextType.Gains, null, uic));
					}
					else
					{
						uicontents.Add(new Tuple<BattleGainsTextType, Combatant, UIContent>(
							BattleGainsTextType.Gains, null, uic));
					}
				}
			}

			// With nothing to show, notifyFinished is called right away, so the caller continues
			// without a dialogue.
			if (showGains && uicontents.Count > 0)
			{
				// close old dialogue if existing
				if (this.dialogueInstance != null)
				{
					// An open dialogue is closed before the new one replaces it.
					this.dialogueInstance.Close();
				}

				// show new one
				this.dialogueInstance = new SimpleLootDialogueControl(this);
				this.dialogueInstance.Show(uicontents, autoClose, autoCloseControlable, notifyFinished);
			}
			else if (notifyFinished != null)
			{
				notifyFinished();	
			}
		}
		
		public override void Close()
		{
			if (this.dialogueInstance != null)
			{
				this.dialogueInstance.Close();
			}
		}
		
		public void Closed(SimpleLootDialogueControl instance)
		{
			// Ignores a close report from an instance that a newer dialogue has already replaced.
			if (this.dialogueInstance == instance)
			{
				this.dialogueInstance = null;
			}
		}
	}
}

using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Sequence loot dialogue settings.
	/// </summary>
	[EditorSettingInfo("Sequence", "Displays the battle's loot and player combatant changes/level ups in individual UI boxes" +
		" in sequence, one after another." +
		"\nDisplaying the loot or combatant changes/level ups can optionally display them all at once before " +
		"continuing to the next content (e.g. showing loot one at a time, followed by all combatant changes at once).")]
	public class SequenceLootDialogueSettings : BaseLootDialogueSettings
	{
		/// <summary>
		/// The dialogue instance.
		/// </summary>
		SequenceLootDialogueControl dialogueInstance;


		/// <summary>
		/// Block the focus while displaying the dialogue.
		/// </summary>
		[EditorHelp("Block Focus", "Block the focus while displaying this loot dialogue." +
			"\nNo other UI box can be selected/clicked while the focus is blocked.", "")]
		[EditorFoldout("Loot Dialogue Settings", "Define the base settings of the battle loot dialogue.", "")]
		public bool blockFocus = true;
		/// <summary>
		/// Should an outcome notification be displayed.
		/// </summary>
		[EditorHelp("Show Outcome Notification", "Use a UI box to display a battle outcome message" +
			" and optionally use its 'Ok' button to progress the sequenced content.", "")]
		public bool showOutcomeNotification = false;
		/// <summary>
		/// Should the loot be added to the notification (battle menu item notification).
		/// </summary>
		[EditorHelp("Show Notification", "Adding the loot will display a notification.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Inventory Notifications")]
		public bool showNotification = true;
		/// <summary>
		/// Should the loot be added to the console.
		/// </summary>
		[EditorHelp("Show Console", "Adding the loot will be displayed in the console.", "")]
		[EditorEndFoldout]
		public bool showConsole = true;

		/// <summary>
		/// The outcome notification.
		/// </summary>
		[EditorFoldout("Outcome Notification", "Optionally display a battle outcome message" +
			" alongside the loot and combatant gains.", "")]
		[EditorEndFoldout]
		[EditorCondition("showOutcomeNotification", true)]
		[EditorEndCondition]
		public LootDialogueOutcomeNotificationSettings outcomeNotification = 
			new LootDialogueOutcomeNotificationSettings();
		/// <summary>
		/// The notification configurations.
		/// </summary>
		[EditorArray("Add Notification", "Add a battle gains notification." +
			"\nEach notification can display multiple content " +
			"(e.g. items, equipment, combatant gains, etc.) in sequence, one at a time.",
			"", "Remove", "Remove this notification.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{
				"Notification", "Define which information is displayed by this notification." +
			"\nEach notification can display multiple content " +
			"(e.g. items, equipment, combatant gains, etc.) in sequence, one at a time."
				, ""})]
		public SequenceLootDialogueType[] notification = new SequenceLootDialogueType[0];


		/// <summary>
		/// Wrap the object to string for editor display.
		/// </summary>
		public override string ToString()
		{
			return "Sequence";
		}

		/// <summary>
		/// Collects the gains and executes the setting's loot dialogue.
		/// </summary>
		/// <param name="collectLoot"><c>true</c> to collect loot.</param>
		/// <param name="collectExp"><c>true</c> to collect combatant gains.</param>
		/// <param name="showGains"><c>true</c> to show the gains.</param>
		/// <param name="autoClose">Auto close.</param>
		/// <param name="autoCloseControlable">If set to <c>true</c> auto close should be controlable by the player.</param>
		/// <param name="useItemBox">If set to <c>true</c> the gained loot will be added to an item box.</param>
		/// <param name="itemBoxAddType">The <c>ItemBoxAddType</c> of the item box.</param>
		/// <param name="itemBoxID">The item box ID.</param>
		/// <param name="notifyFinished">Notify finished.</param>
		public override void CollectGains(bool collectLoot, bool collectExp, bool showGains, float autoClose,
			bool autoCloseControlable, bool useItemBox, bool itemBoxAddType, string itemBoxID,
			Notify notifyFinished)
		{
			// resources
			CombatantGainsText combatantGains = null;
			var notifications = new List<SequenceLootDialogueType.Instance>();

			// add display types
			for (var i = 0; i < this.notification.Length; i++)
			{
				// Each type may build the shared combatant gains text through the ref; types that
				// return null are left out.
				var instance = this.notification[i].settings.CreateInstance(ref combatantGains);
				if (instance != null)
				{
					notifications.Add(instance);
				}
			}

			// collect loot
			if (collectLoot)
			{
				if (useItemBox)
				{
					// For an item box, the loot is added to the box and its full quantity is
					// displayed instead of the leader's allowed amount.
					ORK.Game.Scene.AddToItemBox(itemBoxID, ORK.Battle.Loot.Loot, itemBoxAddType);
				}
				
				// Currency is indexed by ID, so each ID must be below the currency count.
				var currency = new int[ORK.Currencies.Count];

				for (var i = 0; i < ORK.Battle.Loot.Loot.Count; i++)
				{
					// The quantity is read before adding, since the inventory may take only part
					// of an item.
					var q = useItemBox
						? ORK.Battle.Loot.Loot[i].Quantity 
						: ORK.Game.ActiveGroup.Leader.Inventory
							.GetAllowedQuantity(ORK.Battle.Loot.Loot[i]);
					if (useItemBox
						|| ORK.Game.ActiveGroup.Leader.Inventory
							.AddAccess(ORK.Battle.Loot.Loot[i],
								this.showNotification, this.showConsole))
					{
						if (ORK.Battle.Loot.Loot[i] is CurrencyShortcut)
						{
							// just save the currency for now
							currency[ORK.Battle.Loot.Loot[i].ID] += ORK.Battle.Loot.Loot[i].Quantity;
						}
						else
						{
							if (ORK.Battle.Loot.Loot[i] is ItemShortcut
								|| ORK.Battle.Loot.Loot[i] is EquipShortcut
								|| ORK.Battle.Loot.Loot[i] is AIBehaviourShortcut
								|| ORK.Battle.Loot.Loot[i] is AIRulesetShortcut
								|| ORK.Battle.Loot.Loot[i] is CraftingRecipeShortcut
								|| ORK.Battle.Loot.Loot[i] is CombatantShortcut)
							{
								// add display type
								var gain = ORK.Battle.Loot.Loot[i].GetCopy(q);
								for (var n = 0; n < notifications.Count; n++)
								{
									if (notifications[n].AddContent(gain))
									{
										break;
									}
								}
							}
						}
					}
				}
				// treat currency as one merged loot (otherwise would be double display)
				for (var i = 0; i < currency.Length; i++)
				{
					if (currency[i] > 0)
					{
						var gain = new CurrencyShortcut(ORK.Currencies.Get(i), currency[i]);
						// add display type
						for (var n = 0; n < notifications.Count; n++)
						{
							if (notifications[n].AddContent(gain))
							{
								break;
							}
						}
					}
				}
				// Loot is cleared only after it is all handed out, so it can't be collected twice.
				ORK.Battle.Loot.Loot.Clear();
			}

			// collect player combatant gains
			if (collectExp)
			{
				// create party list
				List<Combatant> party = null;
				// The whole group or only battle members get gains, based on the battle end
				// setting.
				if (ORK.BattleEnd.wholePartyExp)
				{
					party = ORK.Game.ActiveGroup.GetGroup();
				}
				else
				{
					party = ORK.Game.ActiveGroup.GetBattle();
				}
				
				// distribute gains
				for (var i = 0; i < party.Count; i++)
				{
					var hidden = party[i].Group.IsHiddenMember(party[i]);
					var expText = "";
					var attrText = "";

					// add experience
					if (ORK.BattleEnd.deadExp || !party[i].Status.IsDead)
					{
						foreach (var x in ORK.Battle.Loot.Experience)
						{
							var status = party[i].Status.Get(x.Key);
							// calculate experience
							var exp = 0;
							for (var n = 0; n < x.Value.Count; n++)
							{
								if (x.Value[n].forCombatant == null
									|| x.Value[n].forCombatant == party[i])
								{
									// Experience is scaled by the level difference to each
									// source's base and class level; entries with a set target
									// combatant count only for that combatant.
									exp += status.Setting.GetExperience(x.Value[n].experience, 
										party[i].Status.Level - x.Value[n].baseLevel, 
										party[i].Class.Level - x.Value[n].classLevel);
								}
							}
							// add experience
							if (exp > 0)
							{
								var oldValue = status.GetValue();
								// The combatant's experience factor is applied to the total, cast
								// down to an integer, e.g. 15 at 1.5 gives 22.
								exp = (int)(exp * party[i].Status.ExperienceFactor);
								status.AddValueAccess(exp);

								if (combatantGains != null && !hidden)
								{
									var text = combatantGains.GetExperienceText(party[i], x.Key,
										exp, oldValue, status.GetValue());
									if (text != "")
									{
										expText += text + "\n";
									}
								}
							}
						}
					}

					if (ORK.BattleEnd.deadNormalSV || !party[i].Status.IsDead)
					{
						// add normal status values
						foreach (var x in ORK.Battle.Loot.NormalStatusValue)
						{
							if (x.Value > 0)
							{
								var status = party[i].Status.Get(x.Key);
								var oldValue = status.GetValue();
								var oldBaseValue = status.GetBaseValue();
								// Base value and current value both rise by the gain, so the stat
								// grows permanently and at once.
								status.AddBaseValueAccess(x.Value);
								status.AddValueAccess(x.Value);
								// display
								if (combatantGains != null && !hidden)
								{
									var text = combatantGains.GetNormalStatusValueText(party[i], x.Key,
										x.Value, oldValue, status.GetValue(),
										oldBaseValue, status.GetBaseValue());
									if (text != "")
									{
										attrText += text + "\n";
									}
								}
							}
						}
					}

					// check level ups
					var lu = party[i].Status.CheckLevelUpContent();
					if (combatantGains != null && !hidden)
					{
						// add gains
						var gain = combatantGains.GetGainText(party[i], 
							expText, attrText, (lu != null ? lu[0] : null));
						if (!gain.IsEmpty)
						{
							var g = new Tuple<BattleGainsTextType, Combatant, UIContent>(
								BattleGainsTextType.Combatant, party[i], gain);
							for (var n = 0; n < notifications.Count; n++)
							{
								if (notifications[n].AddContent(g))
								{
									break;
								}
							}
						}
						// add second page of level ups
						if (combatantGains.combineLevelUps)
						{
							if (lu != null && lu.Count > 1)
							{
								for (var x = 1; x < lu.Count; x++)
								{
									var g = new Tuple<BattleGainsTextType, Combatant, UIContent>(
										BattleGainsTextType.Combatant, party[i], lu[x]);
									for (var n = 0; n < notifications.Count; n++)
									{
										if (notifications[n].AddContent(g))
										{
											break;
										}
									}
								}
							}
							// After combining, the level ups are counted as shown so they aren't
							// added again below.
							lu = null;
						}
					}
					
					// add level ups if gains are not displayed or there are multiple level ups
					if (lu != null && !hidden)
					{
						// add gains
						for (var n = 0; n < lu.Count; n++)
						{
							var g = new Tuple<BattleGainsTextType, Combatant, UIContent>(
								BattleGainsTextType.LevelUp, party[i], lu[n]);
							for (var k = 0; k < notifications.Count; k++)
							{
								if (notifications[k].AddContent(g))
								{
									break;
								}
							}
						}
					}
				}

				// clear battle gains
				ORK.Battle.Loot.Experience.Clear();
				ORK.Battle.Loot.NormalStatusValue.Clear();
			}

			// prepare notification content (e.g. cache quantity content)
			for (var i = 0; i < notifications.Count; i++)
			{
				// Notifications without content are dropped and the rest are readied before
				// showing.
				if (notifications[i].HasContent)
				{
					notifications[i].Initialize();
				}
				else
				{
					notifications.RemoveAt(i--);
				}
			}

			// show the dialogue with gathered loot and gains
			if (showGains && notifications.Count > 0)
			{
				if (this.dialogueInstance != null)
				{
					// A dialogue already open is closed with its content cleared before the new
					// one takes over.
					this.dialogueInstance.Close(true);
				}
				this.dialogueInstance = new SequenceLootDialogueControl(this);
				this.dialogueInstance.Show(notifications, autoClose, 
					autoCloseControlable, notifyFinished);
			}
			else
			{
				// Without a dialogue to show, the caller is told at once it's done.
				if (notifyFinished != null)
				{
					notifyFinished();
				}
			}
		}

		/// <summary>
		/// Closes this loot dialogue.
		/// </summary>
		public override void Close()
		{
			if (this.dialogueInstance != null)
			{
				this.dialogueInstance.Close(true);
			}
		}

		/// <summary>
		/// Closed the specified instance.
		/// </summary>
		/// <param name="instance">Instance.</param>
		public void Closed(SequenceLootDialogueControl instance)
		{
			// Only the current instance clears the reference, so a closing older dialogue can't
			// drop its newer replacement.
			if (this.dialogueInstance == instance)
			{
				this.dialogueInstance = null;
			}
		}
	}
}

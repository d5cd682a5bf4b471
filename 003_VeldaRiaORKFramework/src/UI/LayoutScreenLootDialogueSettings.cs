using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Loot dialogue settings (<u>layout screen</u>).
	/// </summary>
	[EditorSettingInfo("Layout Screen",
		"Displays the battle's loot in individual UI boxes " +
		"and player combatant changes/level ups all at the same time using UI layouts " +
		"to arrange them.")]
	/// \ingroup ui-loot
	public class LayoutScreenLootDialogueSettings : BaseLootDialogueSettings
	{
		/// <summary>
		/// The current instance of the loot dialogue control.
		/// </summary>
		private LayoutScreenLootDialogueControl dialogueInstance;
		
		
		/// <summary>
		/// Block the focus while displaying this loot dialogue.<br />
		/// No other UI box can be selected/clicked while the focus is blocked.
		/// </summary>
		[EditorHelp("Block Focus", "Block the focus while displaying this loot dialogue.\n" +
			"No other UI box can be selected/clicked while the focus is blocked.", "")]
		[EditorFoldout("Loot Dialogue Settings",
			"Define the base settings of the battle loot dialogue.", "")]
		public bool blockFocus = true;
		
		/// <summary>
		/// Use a UI box to display a battle outcome message and optionally use its 'Ok' button
		/// to progress the layout screen.
		/// </summary>
		[EditorHelp("Show Outcome Notification", "Use a UI box to display a battle outcome "
			+"message and optionally use its 'Ok' button to progress the layout screen.", "")]
		public bool showOutcomeNotification = false;
		
		/// <summary>
		/// Show the battle's loot (items, currencies, etc.).<br />
		/// Each looted item will be displayed in its own UI box, using HUD elements to display
		/// information.
		/// </summary>
		[EditorHelp("Show Loot Notification", "Show the battle's loot "
			+"(items, currencies, etc.).\n" + 
			"Each looted item will be displayed in its own UI box, using HUD elements "
			+"to display information.", "")]
		public bool showLootNotification = false;
		
		/// <summary>
		/// A combatant's battle gains are displayed at the end of a battle 
		/// or when an enemy dies (in 'Real Time' type battles and if get immediately is selected).<br />
		/// The combatant's battle gains are separated for each individual combatant.
		/// </summary>
		[EditorHelp("Show Combatant Gains", "A combatant's battle gains are displayed at "
			+"the end of a battle or when an enemy dies (in 'Real Time' type battles and "
			+"if get immediately is selected).\n" +
			"The combatant's battle gains are separated for each individual combatant.", "")]
		public bool showCombatantGains = false;
		
		/// <summary>
		/// Show and define custom loot.<br />
		/// Custom loot can be displayed based on variable conditions and have quantity stored 
		/// in global float variables. 
		/// You can define content information (name, description, icon) and portraits for 
		/// the custom loot.<br />
		/// Each custom loot will be displayed in its own UI box, using HUD elements to display
		/// information.<br />
		/// Please note that custom loot is only displayed and doesn't change anything.
		/// </summary>
		[EditorHelp("Show Custom Loot Notification", "Show and define custom loot.\n" +
			"Custom loot can be displayed based on variable conditions and have quantity "
			+"stored in global float variables. You can define content information "
			+"(name, description, icon) and portraits for the custom loot.\n" + 
			"Each custom loot will be displayed in its own UI box, using HUD elements "
			+"to display information.\n" + 
			"Please note that custom loot is only displayed and doesn't change anything.", "")]
		public bool showCustomLootNotification = false;
		
		/// <summary>
		/// Level up notifications are displayed at the end of a battle 
		/// (if a combatant's level increases).
		/// </summary>
		[EditorHelp("Show Level Up Notification", "Level up notifications are displayed "
			+"at the end of a battle (if a combatant's level increases).", "")]
		[EditorCondition("combatantGains.combineLevelUps", false)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool showLevelUpNotification = false;

		/// <summary>
		/// Adding the loot will display a notification.
		/// </summary>
		[EditorHelp("Show Notification", "Adding the loot will display a notification.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Inventory Notifications")]
		public bool showNotification = true;
		
		/// <summary>
		/// Adding the loot will be displayed in the console.
		/// </summary>
		[EditorHelp("Show Console", "Adding the loot will be displayed in the console.", "")]
		[EditorEndFoldout]
		public bool showConsole = true;

		
		/// <summary>
		/// Optionally display a battle outcome message alongside 
		/// the loot and combatant gains.
		/// </summary>
		[EditorFoldout("Outcome Notification",
			"Optionally display a battle outcome message alongside the loot "
			+"and combatant gains.", "")]
		[EditorEndFoldout]
		[EditorCondition("showOutcomeNotification", true)]
		[EditorEndCondition]
		public LootDialogueOutcomeNotificationSettings outcomeNotification
			= new LootDialogueOutcomeNotificationSettings();
			
			
		/// <summary>
		/// Define if and how loot (items, currencies, etc.) will be displayed.
		/// </summary>
		[EditorFoldout("Loot Notification",
			"Define if and how loot (items, currencies, etc.) will be displayed.", "")]
		[EditorEndFoldout]
		[EditorCondition("showLootNotification", true)]
		[EditorEndCondition]
		public LayoutScreenLootNotificationSettings lootNotification
			= new LayoutScreenLootNotificationSettings();
			
			
		/// <summary>
		/// The text for an individual combatant's spoils of a battle are defined here.<br />
		/// The order of the single notifications can be changed by changing the total gains text.<br />
		/// All spoils will be displayed in one message per combatant.
		/// </summary>
		[EditorFoldout("Combatant Notification", "The text for an individual combatant's "
			+"spoils of a battle are defined here.\n" +
			"The order of the single notifications can be changed by changing the "
			+"total gains text.\n" +
			"All spoils will be displayed in one message per combatant.", "")]
		[EditorEndFoldout]
		[EditorCondition("showCombatantGains", true)]
		[EditorEndCondition]
		public LayoutScreenCombatantNotificationSettings combatantGains
			= new LayoutScreenCombatantNotificationSettings();
			

		/// <summary>
		/// Define if and how custom loot will be displayed.<br />
		/// Custom loot can be displayed based on variable conditions and have quantity stored 
		/// in global int variables. 
		/// You can define content information (name, description, icon) and portraits for 
		/// the custom loot.<br />
		/// Please note that custom loot is only displayed and doesn't change anything.
		/// </summary>
		[EditorFoldout("Custom Loot Notification", "Define if and how custom loot "
			+"will be displayed.\n" +
			"Custom loot can be displayed based on variable conditions and have "
			+"quantity stored in global int variables. You can define content information "
			+"(name, description, icon) and portraits for the custom loot.\n" +
			"Please note that custom loot is only displayed and doesn't change "
			+"anything.", "")]
		[EditorEndFoldout]
		[EditorCondition("showCustomLootNotification", true)]
		[EditorEndCondition]
		public LayoutScreenCustomLootNotificationSettings customLootNotification
			= new LayoutScreenCustomLootNotificationSettings();
			
		
		/// <summary>
		/// Define the used UI box and other settings 
		/// for the combatant's level up dialogue.
		/// </summary>
		[EditorFoldout("Level Up Notification", "Define the used UI box and other "
			+"settings for the combatant's level up dialogue.", "")]
		[EditorEndFoldout]
		[EditorCondition("showLevelUpNotification", true)]
		[EditorEndCondition]
		public CombatantBoxSettings levelUpNotification = new CombatantBoxSettings();
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.LayoutScreenLootDialogueSettings"/> class.
		/// </summary>		
		public LayoutScreenLootDialogueSettings()
			: base()
		{
		}


		/// <summary>
		/// Gets the string representation of this instance.
		/// </summary>
		/// <returns>
		/// The string representation of this instance.
		/// </returns>
		public override string ToString()
		{
			return "Layout Screen";
		}

		
		/// <summary>
		/// Collects the battle gains and displays them.
		/// </summary>
		/// <param name='collectLoot'>
		/// Collect looted items.
		/// </param>
		/// <param name='collectExp'>
		/// Collect experience gains.
		/// </param>
		/// <param name='showGains'>
		/// Show the battle gains dialogue.
		/// </param>
		/// <param name='autoClose'>
		/// Close the dialogue automatically after a certain time (in seconds).<br />
		/// This only works if the dialogue settings and message settings for this
		/// dialogue support control.
		/// </param>
		/// <param name='autoCloseControlable'>
		/// If <c>true</c> allow the control of the dialogue while using auto close.<br />
		/// Otherwise the dialogue will close without waiting for player input.
		/// </param>
		/// <param name='useItemBox'>
		/// Use an item box.
		/// </param>
		/// <param name='itemBoxAddType'>
		/// Add type to an item box.
		/// </param>
		/// <param name='itemBoxID'>
		/// The name of the item box where the loot will be stored.
		/// </param>
		/// <param name='notifyFinished'>
		/// The function that will be called after the spoils dialogue has finished.
		/// </param>
		public override void CollectGains(bool collectLoot, bool collectExp, bool showGains,
			float autoClose, bool autoCloseControlable, bool useItemBox, bool itemBoxAddType,
			string itemBoxID, Notify notifyFinished)
		{
			// Each entry is tagged as a plain gains text or a level up, so one list carries both
			// kinds in the order they are created.
			List<Tuple<BattleGainsTextType, Combatant, UIContent>> combatantChanges
				= new List<Tuple<BattleGainsTextType, Combatant, UIContent>>();
			List<IShortcut> shortcuts = new List<IShortcut>();
			List<CurrencyShortcut> currencies = new List<CurrencyShortcut>();
			
			if (collectLoot)
			{
				if (useItemBox)
				{
					ORK.Game.Scene.AddToItemBox(itemBoxID, ORK.Battle.Loot.Loot, itemBoxAddType);
				}

              	// collect items, currency etc	
              	int[] add = new int[ORK.Currencies.Count];
            	for (int i = 0; i < ORK.Battle.Loot.Loot.Count; i++)
            	{
            		// The quantity shown is what the inventory allows, not what dropped. For
            		// example, 10 potions with room for 3 are shown as 3.
            		int trueQuantity = useItemBox ? ORK.Battle.Loot.Loot[i].Quantity
            			: ORK.Game.ActiveGroup.Leader.Inventory.GetAllowedQuantity(
            			ORK.Battle.Loot.Loot[i], -1);
					// With an item box the loot was already added as a whole above, so it counts
					// as collected here; otherwise it only counts if the leader's inventory
					// accepted it. Loot that was not accepted is never shown.
					if ((useItemBox || ORK.Game.ActiveGroup.Leader.Inventory.AddAccess(
						ORK.Battle.Loot.Loot[i], showNotification, showConsole, true)) && showLootNotification)
	            	{
	            		if (ORK.Battle.Loot.Loot[i] is CurrencyShortcut)
	            		{
	            			// Only currency that will be displayed is summed, because the whole
	            			// block runs only when the loot notification is on.
	            			add[ORK.Battle.Loot.Loot[i].ID] += ORK.Battle.Loot.Loot[i].Quantity;
	            		}
	            		else if (ORK.Battle.Loot.Loot[i] is ItemShortcut
	            			|| ORK.Battle.Loot.Loot[i] is EquipShortcut
	            			|| ORK.Battle.Loot.Loot[i] is AIBehaviourShortcut
	            			|| ORK.Battle.Loot.Loot[i] is AIRulesetShortcut
	            			|| ORK.Battle.Loot.Loot[i] is CraftingRecipeShortcut
	            			|| ORK.Battle.Loot.Loot[i] is CombatantShortcut
	            			)
	            		{
							shortcuts.Add(ORK.Battle.Loot.Loot[i].GetCopy(trueQuantity));
	            		}
	            	}
	            }
            	
            	// Currencies with a total of zero are left out, so only currencies that actually
            	// dropped get an entry.
            	for (int i = 0; i < add.Length; i++)
            	{
            		if (add[i] > 0)
            		{
            			currencies.Add(new CurrencyShortcut(ORK.Currencies.Get(i), add[i]));
            		}
            	}
            	// The loot is cleared even when nothing was accepted or shown, so it is never
            	// collected twice.
            	ORK.Battle.Loot.Loot.Clear();
			}
			
			if (collectExp)
			{
              	// add exp and normal status values
              	List<Combatant> expParty = null;
				// Either the whole group gains experience or only the members that took part in
				// the battle.
				if (ORK.BattleEnd.wholePartyExp)
				{
					expParty = ORK.Game.ActiveGroup.GetGroup();
				}
				else
				{
					expParty = ORK.Game.ActiveGroup.GetBattle();
				}
				
				for (int i = 0; i < expParty.Count; i++)
				{
					// Hidden members still receive their gains, but no text or level up entries
					// are built for them.
					bool isHidden = expParty[i].Group.IsHiddenMember(expParty[i]);
					string expText = "";
					string statusText = "";
					// Dead members gain experience only when the battle end settings allow it.
					if (ORK.BattleEnd.deadExp || !expParty[i].Status.IsDead)
					{
						foreach (KeyValuePair<StatusValueSetting, List<ExperienceLoot>> gain
							in ORK.Battle.Loot.Experience)
						{
							StatusValue value = expParty[i].Status.Get(gain.Key);
							int sum = 0;
							for (int l = 0; l < gain.Value.Count; ++l)
							{
								// A null target means the experience is for every member;
								// otherwise it only goes to that one combatant.
								if (gain.Value[l].forCombatant == null 
									|| gain.Value[l].forCombatant == expParty[i])
								{
									// The level differences are passed on so the experience can
									// scale with how far the member is from the source's base and
									// class levels.
									sum += value.Setting.GetExperience(
										gain.Value[l].experience,
										expParty[i].Status.Level
										- gain.Value[l].baseLevel,
										expParty[i].Class.Level
										- gain.Value[l].classLevel
										);
								}
							}
							// Nothing is added and no text is built when the sum is zero or
							// negative.
							if (sum > 0)
							{
								// The old value is read before adding, so the text can show both
								// the before and after values.
								int oldExp = value.GetValue();
								// multiply bonus
								sum = (int)(sum * expParty[i].Status.ExperienceFactor);
								// set
	            				value.AddValueAccess(sum);
	            				if (showCombatantGains && !isHidden)
	            				{
									string text = combatantGains.GetExperienceText(expParty[i],
										gain.Key, sum, oldExp, value.GetValue());
		            				if (text != "")
		            				{
		            					expText += text + "\n";
		            				}
	            				}
            				}
						}
					}
					if (ORK.BattleEnd.deadNormalSV || !expParty[i].Status.IsDead)
					{
						foreach (KeyValuePair<StatusValueSetting, int> gain
							in ORK.Battle.Loot.NormalStatusValue)
						{
							if (gain.Value > 0)
							{
								var value = expParty[i].Status.Get(gain.Key);
								// Both the current and base values are read before the gain is
								// applied, so the text can show old and new values for each.
								int oldValue = value.GetValue();
								int oldBase = value.GetBaseValue();
								// The gain goes to the base value and the current value alike, so
								// the current value rises by the same amount.
								value.AddBaseValueAccess(gain.Value);
								value.AddValueAccess(gain.Value);
	            				if (showCombatantGains && !isHidden)
	            				{
									string text = combatantGains.GetNormalStatusValueText(expParty[i],
										gain.Key, gain.Value, oldValue, value.GetValue(),
										oldBase, value.GetBaseValue());
	            					if (text != "")
		            				{
		            					statusText += text + "\n";
	            					}
	            				}
							}
						}
					}
					// level up
					var levelUp = expParty[i].Status.CheckLevelUpContent();
					if (showCombatantGains && !isHidden)
					{
            			UIContent gainText = combatantGains.GetGainText(expParty[i], expText,
	            				statusText, levelUp != null ? levelUp[0] : null);
	            		// Members with nothing to report are left out of the list.
	            		if (!gainText.IsEmpty)
	            		{
							combatantChanges.Add(new Tuple<BattleGainsTextType, Combatant, UIContent>(
								BattleGainsTextType.Combatant, expParty[i], gainText));
						}
						if (combatantGains.combineLevelUps)
						{
							// combine level ups
							if (levelUp != null && levelUp.Count > 1)
							{
								for (int l = 1; l < levelUp.Count; ++l)
								{
									combatantChanges.Add(new Tuple<BattleGainsTextType, Combatant, UIContent>(
										BattleGainsTextType.Combatant,
										expParty[i], levelUp[l]));
								}
							}
							// When level ups are combined they all end up in the combatant
							// entries, so the list is cleared to keep the separate level up
							// notification from showing them again.
							levelUp = null;
						}
					}
					if (showLevelUpNotification && (levelUp != null) && !isHidden)
					{
						for (int l = 0; l < levelUp.Count; ++l)
						{
							combatantChanges.Add(new Tuple<BattleGainsTextType, Combatant, UIContent>(
								BattleGainsTextType.LevelUp, expParty[i], levelUp[l]));
						}
					}
				}
				// Experience and normal status gains are cleared after every member has been
				// processed, so all members see the same gains.
				ORK.Battle.Loot.Experience.Clear();
				ORK.Battle.Loot.NormalStatusValue.Clear();
			}
			
			// show spoils/other
			if (showGains && (shortcuts.Count > 0 || currencies.Count > 0 || combatantChanges.Count > 0))
			{
				// close last battle loot
				if (dialogueInstance != null)
				{
					// Any dialogue still open from a previous battle is closed first, so there is
					// only ever one at a time.
					dialogueInstance.Close(true);
				}
				// The new instance is stored before it is shown, so the Closed callback can match
				// it and clear it again.
				dialogueInstance = new LayoutScreenLootDialogueControl(this);
				dialogueInstance.Show(shortcuts, currencies, combatantChanges,
					showCustomLootNotification ? customLootNotification.GetCustomLoot() : null,
					autoClose, autoCloseControlable, notifyFinished);
			}
			else if (notifyFinished != null)
			{
				// When nothing is shown, the caller is notified straight away, so battle end flow
				// never waits on a dialogue that was never opened.
				notifyFinished();
			}
		}


		/// <summary>
		/// Close the battle dialogue, if it is active.
		/// <para />
		/// This will end the battle loot state.
		/// </summary>
		public override void Close()
		{
			// This does nothing when no dialogue is open, so it can be called at any time.
			if (dialogueInstance != null)
			{
				dialogueInstance.Close(true);
			}
		}


		/// <summary>
		/// Called when the dialogue instance has been closed.
		/// </summary>
		/// <param name='instance'>
		/// The dialogue instance that has just been closed.
		/// </param>
		public void Closed(LayoutScreenLootDialogueControl instance)
		{
			// The field is only cleared when it still refers to this instance. An older dialogue
			// that closes late must not wipe the reference to a newer one.
			if (dialogueInstance == instance)
			{
				dialogueInstance = null;
			}
		}
	}
}

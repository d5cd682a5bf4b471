/*
 * Decides which attack modifiers a HUD lists, for a combatant or for a status preview. On the
 * combatant side, All reads each modifier by index up to ORK.AttackModifiers.Count, and Defined
 * looks up the chosen assets. The trait types gather the modifiers named in the combatant's trait
 * list and can narrow them to those the highlighted action's target changes contain. The preview
 * side only tells Defined apart from everything else and can drop entries without a bonus.
 * Register and Unregister follow shortcut changes only for trait lists that track the target
 * action outside status bonus mode.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System;
	using System.Collections.Generic;
	using VeldaRia.ORKFramework;
	using VeldaRia.Makinom;

	public class HUDAttackModifierListSettings : BaseData
	{
		[EditorHelp("Attack Modifier", "Select the attack modifier that will be displayed.", "")]
		[EditorArray("Add Attack Modifier", "Adds an attack modifier that will be displayed.", "", "Remove", "Removes this attack modifier.", "",
			isCopy = true, isMove = true, noRemoveCount = 1,
			foldout = true, foldoutText = new string[] { "Attack Modifier", "Select the attack modifier that will be used.", "" }
			)]
		[EditorCondition("listType", ModifierListType.Defined)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<AttackModifierAsset>[] modifier;
		
		[EditorHelp("List Modifiers", "Select which attack modifiers will be displayed:\n- Defined: Select the attack modifiers that will be displayed.\n- Strength: Displays all attack modifiers that are recognized as strengths.\n- Weakness: Displays all attack modifiers that are recognized as weaknesses.\n- Immunity: Displays all attack modifiers that are recognized as immunities.\n- Recovery: Displays all attack modifiers that are recognized as recoveries.\n- All: Displays all attack modifiers.", "")]
		[EditorLabel("Can list attack modifiers from combatants and content with status bonuses (e.g. equipment, passive abilities or classes).")]
		public ModifierListType listType = ModifierListType.All;
		
		[EditorHelp("Target Action Trait", "Show the strength/weakness/immunity/recovery for a player's currently selected action during target selection.")]
		[EditorCondition("listType", ModifierListType.Strength)]
		[EditorCondition("listType", ModifierListType.Weakness)]
		[EditorCondition("listType", ModifierListType.Immunity)]
		[EditorCondition("listType", ModifierListType.Recovery)]
		[EditorEndCondition]
		public bool targetActionTrait = false;
		
		[EditorHelp("Show Status Bonus", "Show the attack modifier changes of a content with status bonus instead of a combatant's attack modifiers.\nE.g. use this option to list attack modifier bonuses of equipment, passive abilities or classes.\nAll 'List Modifiers' selections except 'Defined' will show all attack modifiers.")]
		[EditorSeparator]
		public bool showStatusBonus = false;
		
		[EditorHelp("Total Combatant Bonus", "Display the total combatant bonus of a combatant (if a combatant is displayed).\nI.e. all status bonuses coming from the combatant's settings, equipment, etc. will be combined.\nIf disabled (or no combatant is displayed), only shows the bonus from the combatant's settings (or the displayed content's bonus).")]
		[EditorIndent]
		[EditorCondition("showStatusBonus", true)]
		public bool bonusTotalCombatant = false;
		
		[EditorHelp("Only With Bonus", "Only list the attack modifiers that have a status bonus.")]
		[EditorIndent]
		[EditorEndCondition]
		public bool onlyWithBonus = false;

		/// <summary>
		/// The result order follows the source: modifier index for All, array order for Defined,
		/// and first appearance in the trait list otherwise.
		/// </summary>
		public virtual List<AttackModifierValues> GetAttackModifiers(Combatant combatant)
		{
			List<AttackModifierValues> modList = new List<AttackModifierValues>();
			
			if(ModifierListType.All == this.listType)
			{
				for(int i = 0; i < ORK.AttackModifiers.Count; i++)
				{
					modList.Add(combatant.Status.GetAttackModifier(i));
				}
			}
			else if(this.listType == ModifierListType.Defined)
			{
				for(int i = 0; i < this.modifier.Length; i++)
				{
					if(this.modifier[i].StoredAsset != null)
					{
						modList.Add(combatant.Status.GetAttackModifier(this.modifier[i].StoredAsset.Settings));
					}
				}
			}
			else
			{
				// Several trait entries can name the same modifier with different attributes, and
				// the Contains check keeps each modifier once. Example: entries (modifier 2, attr
				// 0), (modifier 2, attr 3), (modifier 0, attr 1) give modifiers 2 then 0.
				List<ModifierTraits.ID> list = combatant.Status.AttackModifierTraits.Get(this.listType);
				
				if(list != null)
				{
					if(this.targetActionTrait == true)
					{
						// No highlighted shortcut or no target changes leaves the list empty for
						// the trait types.
						var shortcut = TargetHighlight.ActiveShortcut;
						
						if(shortcut != null)
						{
							var tcs = TargetStatusChange.GetTargetChanges(shortcut);
							
							if(tcs != null)
							{
								for(int i = 0; i < list.Count; i++)
								{
									var modifier = combatant.Status.GetAttackModifier(list[i].modifierID);
									
									// The duplicate check runs before the target check. A modifier
									// whose first entry fails can still be added through a later
									// entry with another attribute.
									if(modList.Contains(modifier) == false)
									{
										// The loop stops at the first matching target change, so
										// the modifier is added once.
										for(int t = 0; t < tcs.Length; t++)
										{
											if(tcs[t].ContainsAttackModifier(TargetHighlight.ActiveUser, combatant, modifier.Setting, list[i].attributeID) == true)
											{
												modList.Add(modifier);
												break;
											}
										}
									}
								}
							}
						}
					}
					else
					{
						for(int i = 0; i < list.Count; i++)
						{
							var modifier = combatant.Status.GetAttackModifier(list[i].modifierID);
							
							if(modList.Contains(modifier) == false)
							{
								modList.Add(modifier);
							}
						}
					}
				}
			}
			
			return modList;
		}

		/// <summary>
		/// Every listType other than Defined, including the trait types, lists all modifiers.
		/// info.attackModifier is indexed by modifier ID, so Defined uses Settings.ID as the index.
		/// Example: with 3 modifiers and only index 1 having a bonus, onlyWithBonus gives one
		/// entry.
		/// </summary>
		public virtual List<PreviewAttackModifierChange> GetAttackModifiers(StatusPreviewInformation info)
		{
			List<PreviewAttackModifierChange> modList = new List<PreviewAttackModifierChange>();
			
			if(this.listType == ModifierListType.Defined)
			{
				for(int i = 0; i < this.modifier.Length; i++)
				{
					if(this.modifier[i].StoredAsset != null && (this.onlyWithBonus == false || info.attackModifier[this.modifier[i].StoredAsset.Settings.ID].HasBonus() == true))
					{
						modList.Add(info.attackModifier[this.modifier[i].StoredAsset.Settings.ID]);
					}
				}
			}
			else
			{
				for(int i = 0; i < ORK.AttackModifiers.Count; i++)
				{
					if(this.onlyWithBonus == false || info.attackModifier[i].HasBonus() == true)
					{
						modList.Add(info.attackModifier[i]);
					}
				}
			}
			
			return modList;
		}
		
		public virtual void Register(Notify notify)
		{
			// None and All never subscribe, and neither does status bonus mode. Unregister repeats
			// this test, so the settings must stay the same between the calls or the subscription
			// won't match.
			if(this.listType != ModifierListType.All && this.listType != ModifierListType.None && this.targetActionTrait == true && this.showStatusBonus == false)
			{
				TargetHighlight.ActiveShortcutChangedSimple += notify;
			}
		}

		public virtual void Unregister(Notify notify)
		{
			if(this.listType != ModifierListType.All && this.listType != ModifierListType.None && this.targetActionTrait == true && this.showStatusBonus == false)
			{
				TargetHighlight.ActiveShortcutChangedSimple -= notify;
			}
		}
	}
}

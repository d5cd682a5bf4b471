/*
 * Decides which attributes of one attack modifier a HUD lists, from live combatant values or from
 * a status preview. With All, every attribute index of the modifier is wrapped. Otherwise the
 * owner's trait list for the chosen type is filtered to entries of this modifier. With
 * targetActionTrait set, the entries are filtered further to attributes that the highlighted
 * action's target changes contain. Register and Unregister hook a callback to shortcut changes
 * only in that last mode.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System;
	using System.Collections.Generic;
	using VeldaRia.ORKFramework;
	using VeldaRia.Makinom;

	public class HUDAttackModifierAttributeListSettings : BaseData
	{
		[EditorHelp("List Attributes", "Select which attack modifier attributess will be displayed:" + "\n" + 
			"- All: Displays all attack modifier attributes." + "\n" + 
			"- Strength: Displays all attack modifier attributes that are recognized as strengths." + "\n" + 
			"- Weakness: Displays all attack modifier attributes that are recognized as weaknesses." + "\n" + 
			"- Immunity: Displays all attack modifier attributes that are recognized as immunities." + "\n" + 
			"- Recovery: Displays all attack modifier attributes that are recognized as recoveries.", "")]
		[EditorLabel("Can list attack modifier attributes coming from combatants and content with status bonuses (e.g. equipment, passive abilities or classes).")]
		public ModifierAttributeListType listType = ModifierAttributeListType.All;
		
		[EditorHelp("Target Action Trait", "Show the strength/weakness/immunity/recovery for a player's currently selected action during target selection.")]
		[EditorCondition("listType", ModifierAttributeListType.Strength)]
		[EditorCondition("listType", ModifierAttributeListType.Weakness)]
		[EditorCondition("listType", ModifierAttributeListType.Immunity)]
		[EditorCondition("listType", ModifierAttributeListType.Recovery)]
		[EditorEndCondition]
		public bool targetActionTrait = false;
		
		[EditorHelp("Only With Bonus", "Only list the attack modifier attributes that have a status bonus.\nOnly used when displaying attack modifiers from status bonuses.\nAll 'List Attributes' selections will list all attributes when displaying bonuses.")]
		[EditorSeparator]
		public bool onlyWithBonus = false;
		
		/// <summary>
		/// The trait list holds entries for all of the owner's modifiers, so only entries whose
		/// modifierID equals modifier.ID are kept. In the plain trait path, two entries with the
		/// same attribute would produce two wrappers.
		/// </summary>
		public virtual List<HUDAttackModifierAttributeWrapper> GetAttackModifierAttributes(AttackModifierValues modifier)
		{
			List<HUDAttackModifierAttributeWrapper> attrList = new List<HUDAttackModifierAttributeWrapper>();

			if(this.listType == ModifierAttributeListType.All)
			{
				for(int i = 0; i < modifier.Count; i++)
				{
					attrList.Add(new HUDAttackModifierAttributeWrapper(modifier, i));
				}
			}
			else
			{
				// Traits come from the modifier's owner, so the values passed in need an Owner
				// with status.
				var list = modifier.Owner.Status.AttackModifierTraits.Get(this.listType);
				
				if(list != null)
				{
					if(this.targetActionTrait == true)
					{
						// If no action is highlighted, or the action gives no target changes, the
						// result stays empty and doesn't fall back to the plain trait list.
						var shortcut = TargetHighlight.ActiveShortcut;
						
						if(shortcut != null)
						{
							var tcs = TargetStatusChange.GetTargetChanges(shortcut);
							
							if(tcs != null)
							{
								for(int i = 0; i < list.Count; i++)
								{
									if(list[i].modifierID == modifier.ID)
									{
										// The attribute is added once, even if several target
										// changes contain it.
										for(int t = 0; t < tcs.Length; t++)
										{
											// Each target change is asked whether it affects this
											// attribute, given the active user, the owner and the
											// modifier's setting. The first match adds the
											// attribute, and the break stops further checks.
											if(tcs[t].ContainsAttackModifier(TargetHighlight.ActiveUser, modifier.Owner, modifier.Setting, 
												list[i].attributeID) == true)
											{
												attrList.Add(new HUDAttackModifierAttributeWrapper(modifier, list[i].attributeID));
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
							if(list[i].modifierID == modifier.ID)
							{
								attrList.Add(new HUDAttackModifierAttributeWrapper(modifier, list[i].attributeID));
							}
						}
					}
				}
			}
			
			return attrList;
		}

		/// <summary>
		/// The preview overload ignores listType and targetActionTrait and walks every bonus index.
		/// Example: with 4 bonus entries, bonuses at 1 and 3, and onlyWithBonus on, wrappers are
		/// made for indices 1 and 3.
		/// </summary>
		public virtual List<HUDPreviewAttackModifierAttributeWrapper> GetAttackModifierAttributes(PreviewAttackModifierChange modifier)
		{
			List<HUDPreviewAttackModifierAttributeWrapper> attrList = new List<HUDPreviewAttackModifierAttributeWrapper>();
			
			for(int i = 0; i < modifier.bonus.Length; i++)
			{
				if(this.onlyWithBonus == false || modifier.HasBonus(i) == true)
				{
					attrList.Add(new HUDPreviewAttackModifierAttributeWrapper(modifier, i));
				}
			}
			
			return attrList;
		}

		/// <summary>
		/// Shares the shortcut-change event with the modifier list. Trait lists that follow the
		/// target action subscribe.
		/// </summary>
		public virtual void Register(Notify notify)
		{
			// Unregister checks the same condition, so listType and targetActionTrait must not
			// change between the two calls. Otherwise the callback stays subscribed or is never
			// added.
			if(this.listType != ModifierAttributeListType.All && this.targetActionTrait == true)
			{
				TargetHighlight.ActiveShortcutChangedSimple += notify;
			}
		}

		public virtual void Unregister(Notify notify)
		{
			if(this.listType != ModifierAttributeListType.All && this.targetActionTrait == true)
			{
				TargetHighlight.ActiveShortcutChangedSimple -= notify;
			}
		}
	}
}

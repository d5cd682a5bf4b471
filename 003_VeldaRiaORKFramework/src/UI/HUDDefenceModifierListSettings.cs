/*
 * Decides which defence modifiers a HUD lists, for a combatant or for a status preview. On the
 * combatant side, All reads each modifier by index, and Defined looks up the chosen assets. The
 * other types gather the modifiers named in the combatant's defence trait list, each once. On the
 * preview side, Defined lists the chosen modifiers and every other type lists all of them.
 * onlyWithBonus can drop preview entries without a bonus.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System;
	using System.Collections.Generic;
	using VeldaRia.ORKFramework;
	using VeldaRia.Makinom;

	public class HUDDefenceModifierListSettings : BaseData
	{
		[EditorHelp("Defence Modifier", "Select the defence modifier that will be displayed.", "")]
		[EditorArray("Add Defence Modifier", "Adds an defence modifier that will be displayed.", "", "Remove", "Removes this defence modifier.", "",
			isCopy = true, isMove = true, noRemoveCount = 1,
			foldout = true, foldoutText = new string[] { "Defence Modifier", "Select the defence modifier that will be used.", "" }
			)]
		[EditorCondition("listType", ModifierListType.Defined)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<DefenceModifierAsset>[] modifier;
		
		[EditorHelp("List Modifiers", "Select which defence modifiers will be displayed:\n- Defined: Select the defence modifiers that will be displayed.\n- Strength: Displays all defence modifiers that are recognized as strengths.\n- Weakness: Displays all defence modifiers that are recognized as weaknesses.\n- Immunity: Displays all defence modifiers that are recognized as immunities.\n- Recovery: Displays all defence modifiers that are recognized as recoveries.\n- All: Displays all defence modifiers.", "")]
		[EditorLabel("Can list defence modifiers from combatants and content with status bonuses (e.g. equipment, passive abilities or classes).")]
		public ModifierListType listType = ModifierListType.All;
		
		[EditorHelp("Show Status Bonus", "Show the defence modifier changes of a content with status bonus instead of a combatant's defence modifiers.\nE.g. use this option to list defence modifier bonuses of equipment, passive abilities or classes.\nAll 'List Modifiers' selections except 'Defined' will show all defence modifiers.")]
		[EditorSeparator]
		public bool showStatusBonus = false;
		
		[EditorHelp("Total Combatant Bonus", "Display the total combatant bonus of a combatant (if a combatant is displayed).\nI.e. all status bonuses coming from the combatant's settings, equipment, etc. will be combined.\nIf disabled (or no combatant is displayed), only shows the bonus from the combatant's settings (or the displayed content's bonus).")]
		[EditorIndent]
		[EditorCondition("showStatusBonus", true)]
		public bool bonusTotalCombatant = false;
		
		[EditorHelp("Only With Bonus", "Only list the defence modifiers that have a status bonus.")]
		[EditorIndent]
		[EditorEndCondition]
		public bool onlyWithBonus = false;
		
		/// <summary>
		/// Unlike the attack modifier list, there is no filter by the highlighted action here, so
		/// trait lists show every trait modifier of the combatant.
		/// </summary>
		public virtual List<DefenceModifierValues> GetDefenceModifiers(Combatant combatant)
		{
			List<DefenceModifierValues> modList = new List<DefenceModifierValues>();
			
			if(ModifierListType.All == this.listType)
			{
				for(int i = 0; i < ORK.DefenceModifiers.Count; i++)
				{
					modList.Add(combatant.Status.GetDefenceModifier(i));
				}
			}
			else if(this.listType == ModifierListType.Defined)
			{
				for(int i = 0; i < this.modifier.Length; i++)
				{
					if(this.modifier[i].StoredAsset != null)
					{
						modList.Add(combatant.Status.GetDefenceModifier(this.modifier[i].StoredAsset.Settings));
					}
				}
			}
			else
			{
				// A modifier can appear in several trait entries, so the Contains check keeps the
				// first occurrence only. Example: entries naming modifiers 4, 1, 4 give the list
				// 4, 1.
				List<ModifierTraits.ID> list = combatant.Status.DefenceModifierTraits.Get(this.listType);
				
				if(list != null)
				{
					for(int i = 0; i < list.Count; i++)
					{
						var modifier = combatant.Status.GetDefenceModifier(list[i].modifierID);
						
						if(modList.Contains(modifier) == false)
						{
							modList.Add(modifier);
						}
					}
				}
			}
			
			return modList;
		}

		/// <summary>
		/// The preview array is indexed by modifier ID, so Defined reads info.defenceModifier at
		/// Settings.ID. With the same ID chosen twice, the entry is added twice.
		/// </summary>
		public virtual List<PreviewDefenceModifierChange> GetDefenceModifiers(StatusPreviewInformation info)
		{
			List<PreviewDefenceModifierChange> modList = new List<PreviewDefenceModifierChange>();
			
			if(this.listType == ModifierListType.Defined)
			{
				for(int i = 0; i < this.modifier.Length; i++)
				{
					if(this.modifier[i].StoredAsset != null && (this.onlyWithBonus == false || info.defenceModifier[this.modifier[i].StoredAsset.Settings.ID].HasBonus() == true))
					{
						modList.Add(info.defenceModifier[this.modifier[i].StoredAsset.Settings.ID]);
					}
				}
			}
			else
			{
				// Every non-Defined type walks all modifiers by index. Example: 5 modifiers with
				// bonuses at 0 and 2 and onlyWithBonus on give those two entries.
				for(int i = 0; i < ORK.DefenceModifiers.Count; i++)
				{
					if(this.onlyWithBonus == false || info.defenceModifier[i].HasBonus() == true)
					{
						modList.Add(info.defenceModifier[i]);
					}
				}
			}
			
			return modList;
		}
	}
}

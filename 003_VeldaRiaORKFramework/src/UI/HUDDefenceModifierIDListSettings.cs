/*
 * Lists defence modifier IDs for a HUD, either from a combatant's current status or from a status
 * preview. The all flag chooses between every defence modifier and the chosen assets. In the
 * preview, info.defenceModifierID holds one value per defence modifier index, and only values of 0
 * or more are listed, each paired with its modifier settings. showStatusBonus and
 * bonusTotalCombatant are settings that these two methods don't read.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System.Collections.Generic;
	using VeldaRia.ORKFramework;
	using VeldaRia.Makinom;
	
	public class HUDDefenceModifierIDListSettings : BaseData
	{
		[EditorHelp("Defence Modifier", "Select the defence modifier that will be displayed.", "")]
		[EditorArray("Add Defence Modifier", "Adds an defence modifier that will be displayed.", "", "Remove", "Removes this defence modifier.", "",
			isCopy = true, isMove = true, noRemoveCount = 1,
			foldout = true, foldoutText = new string[] { "Defence Modifier", "Select the defence modifier that will be used.", "" }
			)]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<DefenceModifierAsset>[] modifier;
			
		[EditorHelp("All Modifiers", "Lists all defence modifier IDs of a combatant.")]
		[EditorLabel("Can list defence modifiers from combatants and content with status bonuses (e.g. equipment, passive abilities or classes).")]
		public bool all = true;
		
		[EditorHelp("Show Status Bonus", "Show the defence modifier ID changes of a content with status bonus instead of a combatant's defence modifier IDs.\nE.g. use this option to list defence modifier ID changes of equipment, passive abilities or classes.\nOnly defence modifiers that have an ID change will be listed.")]
		[EditorSeparator]
		public bool showStatusBonus = false;
		
		[EditorHelp("Total Combatant Bonus", "Display the total combatant bonus of a combatant (if a combatant is displayed).\nI.e. all status bonuses coming from the combatant's settings, equipment, etc. will be combined.\nIf disabled (or no combatant is displayed), only shows the bonus from the combatant's settings (or the displayed content's bonus).")]
		[EditorIndent]
		[EditorCondition("showStatusBonus", true)]
		[EditorEndCondition]
		public bool bonusTotalCombatant = false;

		public virtual List<DefenceModifierID> GetDefenceModifierIDs(Combatant combatant)
		{
			List<DefenceModifierID> modList = new List<DefenceModifierID>();
			
			if(this.all == true)
			{
				// On the combatant side every defence modifier is listed whatever its ID value, in
				// modifier index order.
				for(int i = 0; i < ORK.DefenceModifiers.Count; i++)
				{
					modList.Add(combatant.Status.GetDefenceModifierID(i));
				}
			}
			else
			{
				for(int i = 0; i < this.modifier.Length; i++)
				{
					if(this.modifier[i].StoredAsset != null)
					{
						modList.Add(combatant.Status.GetDefenceModifierID(this.modifier[i].StoredAsset.Settings));
					}
				}
			}
			
			return modList;
		}

		public virtual List<HUDPreviewDefenceModifierIDWrapper> GetDefenceModifierIDs(StatusPreviewInformation info)
		{
			List<HUDPreviewDefenceModifierIDWrapper> modList = new List<HUDPreviewDefenceModifierIDWrapper>();
			
			if(this.all == true)
			{
				for(int i = 0; i < info.defenceModifierID.Length; i++)
				{
					// Values below 0 are left out. Example: {-1, 2, 0} gives two wrappers,
					// modifier 1 with value 2 and modifier 2 with value 0.
					if(info.defenceModifierID[i] >= 0)
					{
						modList.Add(new HUDPreviewDefenceModifierIDWrapper(ORK.DefenceModifiers.Get(i), info.defenceModifierID[i]));
					}
				}
			}
			else
			{
				for(int i = 0; i < this.modifier.Length; i++)
				{
					// The chosen asset's Settings.ID is the index into the preview array, and the
					// same rule of 0 or more applies.
					if(this.modifier[i].StoredAsset != null && info.defenceModifierID[this.modifier[i].StoredAsset.Settings.ID] >= 0)
					{
						modList.Add(new HUDPreviewDefenceModifierIDWrapper(this.modifier[i].StoredAsset.Settings, info.defenceModifierID[this.modifier[i].StoredAsset.Settings.ID]));
					}
				}
			}
			
			return modList;
		}
	}
}

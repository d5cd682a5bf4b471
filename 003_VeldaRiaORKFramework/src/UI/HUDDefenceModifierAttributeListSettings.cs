/*
 * Builds the per-attribute wrappers a HUD shows for one defence modifier, either from a
 * combatant's live modifier values or from a status preview change. For live values, listType
 * chooses between every attribute index and only the attributes that the owner's status traits
 * list under that type. For previews, onlyWithBonus filters by bonus instead. Each call returns a
 * new list, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI {
	[Serializable]
	public class HUDDefenceModifierAttributeListSettings : BaseData {
	
		#region Public Variables
	
		[EditorHelp("List Attributes", "Select which defence modifier attributess will be displayed:\n" +
			"- All: Displays all defence modifier attributes.\n" +
	        "- Strength: Displays all defence modifier attributes that are recognized as strengths.\n" +
	        "- Weakness: Displays all defence modifier attributes that are recognized as weaknesses.\n" +
	        "- Immunity: Displays all defence modifier attributes that are recognized as immunities.\n" +
			"- Recovery: Displays all defence modifier attributes that are recognized as recoveries.", "")]
		[EditorLabel("Can list defence modifier attributes coming from combatants and content with status bonuses (e.g. equipment, passive abilities or classes).")]
		public ModifierAttributeListType listType = ModifierAttributeListType.All;
		
		[EditorHelp("Only With Bonus", "Only list the defence modifier attributes that have a status bonus.\n" +
			"Only used when displaying defence modifiers from status bonuses.\n" +
			"All 'List Attributes' selections will list all attributes when displaying bonuses.")]
		[EditorSeparator]
		public bool onlyWithBonus = false;

	    #endregion
	
		#region Public Methods

		public virtual List<HUDDefenceModifierAttributeWrapper> GetDefenceModifierAttributes(
			DefenceModifierValues modifier) {
			var result = new List<HUDDefenceModifierAttributeWrapper>();
			// With All, each index from 0 to Count-1 becomes a wrapper in index order, and
			// onlyWithBonus isn't read in this overload.
			if (listType == ModifierAttributeListType.All) {
				for (int i = 0; i < modifier.Count; i++) {
					result.Add(new HUDDefenceModifierAttributeWrapper(modifier, i));
				}
			}
			else {
				// Other types keep only the owner's traits whose modifierID equals this modifier's
				// ID and wrap their attributeID; a null trait list gives an empty result.
				var traits = modifier.Owner.Status.DefenceModifierTraits.Get(listType);
				if (traits != null) {
					for (int i = 0; i < traits.Count; i++) {
						if (traits[i].modifierID == modifier.ID) {
							result.Add(new HUDDefenceModifierAttributeWrapper(modifier, traits[i].attributeID));
						}
					}
				}
			}
			
			return result;
		}
		
		public virtual List<HUDPreviewDefenceModifierAttributeWrapper> GetDefenceModifierAttributes(
			PreviewDefenceModifierChange modifier) {
			var result = new List<HUDPreviewDefenceModifierAttributeWrapper>();
			// listType isn't read here. For example, a bonus array of length 4 with bonuses at 1
			// and 3 gives four wrappers normally, or two when onlyWithBonus is set.
			for (int i = 0; i < modifier.bonus.Length; i++) {
				if (!onlyWithBonus || modifier.HasBonus(i)) {
					result.Add(new HUDPreviewDefenceModifierAttributeWrapper(modifier, i));
				}
			}
			return result;
		}

	    #endregion
	}
}

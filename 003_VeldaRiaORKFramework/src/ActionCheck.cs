/*
 * Decides whether a battle action matches a configured action type, optionally narrowed to any
 * ability or item, a specific one, or one of a chosen type, and can invert that result through
 * isValid. The instance Check compares DoCheck's raw match against isValid, and the static Check
 * combines an array of such checks into one verdict. The editor attributes show only the fields
 * that apply to the chosen type and flags. ToString and GetInfoString build the matching summary
 * shown in foldouts.
 */
using System;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	public class ActionCheck : BaseData, IFoldoutInfo {
		[EditorHelp("Ability Type", "Select the ability type that will be used.")]
		[EditorCondition("useAbilityType", true)]
		[EditorAutoInit]
		public AssetSelection<AbilityTypeAsset> abilityType;
		
		[EditorElseCondition]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		public AbilitySelection ability;

		[EditorHelp("Item Type", "Select the item type that will be used.")]
		[EditorCondition("useItemType", true)]
		[EditorAutoInit]
		public AssetSelection<ItemTypeAsset> itemType;

		[EditorHelp("Item", "Select the item that will be used.")]
		[EditorElseCondition]
		[EditorEndCondition(3)]
		[EditorAutoInit]
		public AssetSelection<ItemAsset> item;
        
		[EditorHelp("Action Type", 
			"Select the action type that will be checked for:\n" +
			"- Attack: A base attack.\n" +
			"- Counter Attack: A counter attack.\n" +
			"- Ability: An ability.\n" +
			"- Item: An item.\n" +
			"- Defend: The defend command.\n" +
			"- Escape: The escape command.\n" +
			"- Death: The combatant dies.\n" +
			"- None: Does nothing.\n" +
			"- Change Member: The combatant is exchanged with a non-battle group member (battle reserve).\n" +
			"- Join: Joining the battle (new combatant, not via change member).\n" +
			"- Grid Move: Uses grid movement.", "")]
		public ActionType type = ActionType.Attack;
		
		[EditorHelp("Is Valid", "The action must be of the defined type.\n" +
		                        "If disabled, the action mustn't be of the defined type.")]
		public bool isValid = true;
		
		[EditorHelp("Any Ability", "Any ability is valid.\nIf disabled, a defined ability or ability type must be used.")]
		[EditorCondition("type", ActionType.Ability)]
		public bool anyAbility = true;
		
		[EditorHelp("Use Ability Type", "Use any ability of a defined ability type.")]
		[EditorCondition("anyAbility", false)]
		public bool useAbilityType = false;
		
		[EditorHelp("Use Sub-Types", "The sub-types of the defined ability type will also be checked.", "")]
		[EditorIndent]
		public bool useAbilitySubTypes = false;
		
		[EditorHelp("Any Item", "Any item is valid.\nIf disabled, a defined item must be used.")]
		[EditorCondition("type", ActionType.Item)]
		public bool anyItem = true;
		
		[EditorHelp("Use Item Type", "Use any item of a defined item type.")]
		[EditorCondition("anyItem", false)]
		public bool useItemType = false;
		
		[EditorHelp("Use Sub-Types", "The sub-types of the defined item type will also be checked.", "")]
		[EditorIndent]
		public bool useItemSubTypes = false;

		public ActionCheck() {
		}
		
		public virtual string GetFoldoutInfo() {
			return ToString();
		}

		/// <summary>
		/// Returns DoCheck(action) == isValid; for example, a null action makes DoCheck false,
		/// which passes only when isValid is false.
		/// </summary>
		public virtual bool Check(BaseAction action) {
			return (DoCheck(action) == isValid);
		}
		
		protected virtual bool DoCheck(BaseAction action) {
			// A null action or a type mismatch falls through to false, while any type other than
			// Ability or Item matches on type alone.
			if (action != null && action.IsType(type)) {
				if (ActionType.Ability == type) {
					if (anyAbility) {
						return true;
					} else if (useAbilityType) {
						// With the type flag set but no ability type asset stored, no branch
						// returns and the method ends in false.
						if (abilityType.StoredAsset != null) {
							AbilityShortcut abilityCombatant = ((AbilityShortcut) action.Shortcut);
							// A direct match with the stored type passes; with sub-types enabled,
							// a setting whose type data is a sub-type of the stored type also
							// passes.
							return (abilityType.Is(abilityCombatant.Setting.TypeAsset) ||
							        (useAbilitySubTypes && abilityCombatant.Setting.TypeData != null &&
							         abilityCombatant.Setting.TypeData.IsSubTypeOf(
								         abilityType.StoredAsset.Settings)));
						}
					} else {
						return ability.IsAbility(action.Shortcut);
					}
				} else if (ActionType.Item == type) {
					if (anyItem) {
						return true;
					} else if (useItemType) {
						if (itemType.StoredAsset != null) {
							ItemType it = itemType.StoredAsset.Settings;
							// A null settings object on the stored item type yields false instead
							// of calling IsItemType.
							return (it != null && ((ItemShortcut) action.Shortcut).IsItemType(it, useItemSubTypes));
						}
					} else {
						return item.Is(((ItemShortcut) action.Shortcut).Setting);
					}
				} else {
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Checks if the action type is one of the defined condition action types.
		/// </summary>
		/// <returns>Returns <c>true</c> if the action type matches.</returns>
		/// <param name="check">Condition types.</param>
		/// <param name="action">Action type.</param>
		public static bool Check(ActionCheck[] check, BaseAction action) {
			// An empty array imposes no condition and returns true.
			if (check.Length != 0) {
				bool returnValue = false;
				// A passing check sets the result, but a failing negated check (isValid false)
				// returns false at once, while a failing positive check is skipped; for [Is
				// Attack, Is not Escape], an Escape action fails the first, then fails the second
				// with isValid false, so the result is false.
				for (int i = 0; i < check.Length; i++) {
					if (check[i].Check(action)) {
						returnValue = true;
					} else if (check[i].isValid == false) {
						return false;
					}
				}

				return returnValue;
			} else {
				return true;
			}
		}
		
		public override string ToString() {
			// Prefixes the target description, giving for example "Is not Any Item" for a negated
			// Item check with anyItem set.
			return (isValid ? "Is " : "Is not ") + GetInfoString();
		}

		/// <summary>
		/// Follows DoCheck's branch order so the summary names the same selection that is tested.
		/// </summary>
		protected virtual string GetInfoString() {
			if (ActionType.Ability == type) {
				if (anyAbility) {
					return "Any Ability";
				} else if (useAbilityType) {
					return abilityType.ToString();
				} else {
					return ability.ToString();
				}
			} else if (ActionType.Item == type) {
				if (anyItem) {
					return "Any Item";
				} else if (useItemType) {
					return itemType.ToString();
				} else {
					return item.ToString();
				}
			} else {
				return type.ToString();
			}
		}
	}
}

using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework{
	/// <summary>
	/// Holds a selection to an attack modifier attribute
	/// </summary>
	[System.Serializable]
	public class AttackModifierAttributeSelection : BaseData, IFoldoutInfo{
		/// <summary>
		/// The attack modifier.
		/// </summary>
		[EditorHelp("Attack Modifier", "Select the attack modifier that will be used.", "")]
		public AssetSelection<AttackModifierAsset> modifier = new AssetSelection<AttackModifierAsset>();
		/// <summary>
		/// The attribute.
		/// </summary>
		[EditorHelp("Attribute", "Select the attribute that will be used.", "")]
		[EditorInfo("modifier")]
		public int index = 0;
		
		/// <summary>
		/// A string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString(){
			// A stored index past the modifier's attribute count, for example after attributes
			// were removed, shows only the modifier name.
			return this.modifier.ToString() + " " + (this.modifier.StoredAsset != null && this.index < this.modifier.StoredAsset.Settings.attribute.Length ? this.modifier.StoredAsset.Settings.attribute[this.index].GetName() : "");
		}
		
		public virtual string GetFoldoutInfo(){
			return this.ToString();
		}

		/// <summary>
		/// Checks if modifier and index are set correctly.
		/// </summary>
		/// <param name="modifier">Attack modifier.</param>
		/// <param name="index">Index.</param>
		public virtual bool Is(AttackModifierSetting modifier, int index){
			return this.modifier.Is(modifier) && this.index == index;
		}

		/// <summary>
		/// Gets the modifier values of the attack modifier.
		/// </summary>
		/// <returns>The modifier.</returns>
		/// <param name="combatant">Combatant instance.</param>
		public virtual AttackModifierValues GetModifier(Combatant combatant){
			// Returns null for an index past the attribute count, although the values returned
			// cover the whole modifier, not only this attribute.
			if(this.modifier.StoredAsset != null && this.index < this.modifier.StoredAsset.Settings.attribute.Length){
				return combatant.Status.GetAttackModifier(this.modifier.StoredAsset.Settings);
			}
			return null;
		}
		
		/// <summary>
		/// Gets the value of the attack modifier.
		/// </summary>
		/// <returns>The attack modifier value.</returns>
		/// <param name="combatant">Combatant instance.</param>
		/// <param name="getValue">Get value type.</param>
		public virtual float GetValue(Combatant combatant, ModifierGetValue getValue){
			if(this.modifier.StoredAsset != null){
				// The index is passed on to the value lookup without being range-checked here.
				return combatant.Status.GetAttackModifier(this.modifier.StoredAsset.Settings).GetTypeValue(this.index, getValue);
			}
			return 0;
		}

		/// <summary>
		/// Checks the bestiary for the attack modifier.
		/// </summary>
		/// <returns><c>true</c>, if bestiary was checked, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant instance.</param>
		public virtual bool CheckBestiary(Combatant combatant){
			if(this.modifier.StoredAsset != null){
				// Looks up the bestiary entry by modifier ID, then attribute index; neither is
				// range-checked here.
				return combatant.Bestiary.status.attackModifier[this.modifier.StoredAsset.Settings.ID].attribute[this.index];
			}
			return false;
		}
		
		/// <summary>
		/// Gets the modifier from a modifier list.
		/// </summary>
		/// <param name="modifiers">Modifiers.</param>
		public virtual void GetModifier(Dictionary<int, List<int>> modifiers){
			// Appends this index to the modifier's list, creating the list on first use. The same
			// index can be added twice.
			if(this.modifier.StoredAsset != null){
				List<int> possibles;
				if(!modifiers.TryGetValue(this.modifier.StoredAsset.Settings.ID, out possibles)){
					possibles = new List<int>();
					modifiers.Add(this.modifier.StoredAsset.Settings.ID, possibles);
				}
				possibles.Add(this.index);
			}
		}

		/// <summary>
		/// Gets the modifier from a modifier list with use type.
		/// </summary>
		/// <param name="modifiers">Modifiers.</param>
		/// <param name="useType">Use type.</param>
		public virtual void GetModifier(Dictionary<int, List<int>> modifiers, EffectModifierUseType useType){
			if(this.modifier.StoredAsset != null){
				List<int> possibles;
				// Add only creates a list for a modifier not yet present. An existing list is left
				// unchanged, and this index is dropped.
				if(EffectModifierUseType.Add == useType){
					if(!modifiers.TryGetValue(this.modifier.StoredAsset.Settings.ID, out possibles)){
						possibles = new List<int>();
						possibles.Add(this.index);
						modifiers.Add(this.modifier.StoredAsset.Settings.ID, possibles);
					}
				}else if(EffectModifierUseType.Replace == useType){
					// Replace only acts on a modifier already present, and leaves this index as
					// its only entry.
					if(modifiers.TryGetValue(this.modifier.StoredAsset.Settings.ID, out possibles)){
						possibles.Clear();
						possibles.Add(this.index);
					}
				}else if(EffectModifierUseType.AddReplace == useType){
					// AddReplace always leaves this index as the modifier's only entry, creating
					// the list when needed.
					if(modifiers.TryGetValue(this.modifier.StoredAsset.Settings.ID, out possibles)){
						possibles.Clear();
						possibles.Add(this.index);
					}else{
						possibles = new List<int>();
						possibles.Add(this.index);
						modifiers.Add(this.modifier.StoredAsset.Settings.ID, possibles);
					}
				}
			}
		}

		/// <summary>
		/// Checks if combatant has a trait.
		/// </summary>
		/// <param name="combatant">Combatant instance.</param>
		/// <param name="trait">Trait.</param>
		public virtual bool IsTrait(Combatant combatant, ModifierTraitType trait){
			// An unset modifier never counts as having a trait. For the None trait, that means it
			// returns false, not true.
			return this.modifier.StoredAsset != null && combatant.Status.AttackModifierTraits.IsTrait(trait, this.modifier.StoredAsset.Settings.ID, this.index);
		}
	}
}

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework{
	/// <summary>
	/// Holds a selection to an defence modifier attribute
	/// </summary>
	[System.Serializable]
	public class DefenceModifierAttributeSelection : BaseData, IFoldoutInfo{
		/// <summary>
		/// The defence modifier.
		/// </summary>
		[EditorHelp("Defence Modifier", "Select the defence modifier that will be used.", "")]
		public AssetSelection<DefenceModifierAsset> modifier = new AssetSelection<DefenceModifierAsset>();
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
			// A stored index past the modifier's attribute count shows only the modifier name.
			return this.modifier.ToString() + " " + (this.modifier.StoredAsset != null && this.index < this.modifier.StoredAsset.Settings.attribute.Length ? this.modifier.StoredAsset.Settings.attribute[this.index].GetName() : "");
		}
		
		public virtual string GetFoldoutInfo(){
			return this.ToString();
		}

		/// <summary>
		/// Checks if modifier and index are set correctly.
		/// </summary>
		/// <param name="modifier">Defence modifier.</param>
		/// <param name="index">Index.</param>
		public virtual bool Is(DefenceModifierSetting modifier, int index){
			return this.modifier.Is(modifier) && this.index == index;
		}

		/// <summary>
		/// Checks if it is the defence modifier id.
		/// </summary>
		/// <returns><c>true</c>, if the defence modifier is the current active defence modifier, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant instance.</param>
		public virtual bool Is(Combatant combatant){
			// True when the combatant's current defence ID for this modifier equals the selected
			// attribute index.
			return this.modifier.StoredAsset != null && combatant.Status.GetDefenceModifierID(this.modifier.StoredAsset.Settings).GetID() == this.index;
		}

		/// <summary>
		/// Gets the modifier values of the attack modifier.
		/// </summary>
		/// <returns>The modifier.</returns>
		/// <param name="combatant">Combatant instance.</param>
		public virtual DefenceModifierValues GetModifier(Combatant combatant){
			// Returns null for an index past the attribute count, although the values returned
			// cover the whole modifier.
			if(this.modifier.StoredAsset != null && this.index < this.modifier.StoredAsset.Settings.attribute.Length){
				return combatant.Status.GetDefenceModifier(this.modifier.StoredAsset.Settings);
			}
			return null;
		}

		/// <summary>
		/// Set the current defence ID to this modifier.
		/// </summary>
		/// <param name="combatant">Combatant instance.</param>
		public virtual void Init(Combatant combatant){
			if(this.modifier.StoredAsset != null){
				// Sets the combatant's defence ID for this modifier to the selected index; nothing
				// happens when no modifier is selected.
				combatant.Status.GetDefenceModifierID(this.modifier.StoredAsset.Settings.ID).InitID(this.index);
			}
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
				return combatant.Status.GetDefenceModifier(this.modifier.StoredAsset.Settings).GetTypeValue(this.index, getValue);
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
				return combatant.Bestiary.status.defenceModifier[this.modifier.StoredAsset.Settings.ID].attribute[this.index];
			}
			return false;
		}

		/// <summary>
		/// Checks the bestiary for the attack modifier ID.
		/// </summary>
		/// <returns><c>true</c>, if bestiary was checked, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant instance.</param>
		public virtual bool CheckBestiaryID(Combatant combatant){
			if(this.modifier.StoredAsset != null){
				// Reads a flag per modifier, not per attribute, so the selected index plays no
				// part.
				return combatant.Bestiary.status.defenceModifierID[this.modifier.StoredAsset.Settings.ID];
			}
			return false;
		}
		
		/// <summary>
		/// Checks if combatant has a trait.
		/// </summary>
		/// <param name="combatant">Combatant instance.</param>
		/// <param name="trait">Trait.</param>
		public virtual bool IsTrait(Combatant combatant, ModifierTraitType trait){
			// An unset modifier never counts as having a trait, even for the None trait.
			return this.modifier.StoredAsset != null && combatant.Status.DefenceModifierTraits.IsTrait(trait, this.modifier.StoredAsset.Settings.ID, this.index);
		}
	}
}

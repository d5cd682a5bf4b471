using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework{
	/// <summary>
	/// Holds modifier traits like strength, weakness, immunity or recovery.
	/// </summary>
	public class ModifierTraits{
		/// <summary>
		/// The strength list.
		/// </summary>
		private List<ModifierTraits.ID> strength = new List<ModifierTraits.ID>();
		/// <summary>
		/// The weakness list.
		/// </summary>
		private List<ModifierTraits.ID> weakness = new List<ModifierTraits.ID>();
		/// <summary>
		/// The immunity list.
		/// </summary>
		private List<ModifierTraits.ID> immunity = new List<ModifierTraits.ID>();
		/// <summary>
		/// The recovery list.
		/// </summary>
		private List<ModifierTraits.ID> recovery = new List<ModifierTraits.ID>();
		
		/// <summary>
		/// Clear the traits.
		/// </summary>
		public void Clear(){
			// Empties the lists in place, so anyone holding one of them sees it emptied.
			this.strength.Clear();
			this.weakness.Clear();
			this.immunity.Clear();
			this.recovery.Clear();
		}
		
		/// <summary>
		/// Checks if it has a trait.
		/// </summary>
		/// <returns><c>true</c>, if it has a trait, <c>false</c> otherwise.</returns>
		/// <param name="trait">Trait.</param>
		/// <param name="modifierID">Modifier ID.</param>
		/// <param name="attributeID">Attribute ID.</param>
		public bool IsTrait(ModifierTraitType trait, int modifierID, int attributeID){
			// None means the pair is in none of the four lists, so it is true for a pair with no
			// trait at all.
			if(trait == ModifierTraitType.None){
				return !this.IsTrait(ModifierTraitType.Strength, modifierID, attributeID) && !this.IsTrait(ModifierTraitType.Weakness, modifierID, attributeID) && !this.IsTrait(ModifierTraitType.Immunity, modifierID, attributeID) && !this.IsTrait(ModifierTraitType.Recovery, modifierID, attributeID);
			}
			
			if(ModifierTraitType.Strength == trait){
				for(int i = 0; i < this.strength.Count; ++i){
					// A trait matches only when both the modifier ID and the attribute ID are
					// equal.
					if(this.strength[i].modifierID == modifierID && this.strength[i].attributeID == attributeID){
						return true;
					}
				}
			}else if(ModifierTraitType.Weakness == trait){
				for(int i = 0; i < this.weakness.Count; ++i){
					if(this.weakness[i].modifierID == modifierID && this.weakness[i].attributeID == attributeID){
						return true;
					}
				}
			}else if(ModifierTraitType.Immunity == trait){
				for(int i = 0; i < this.immunity.Count; ++i){
					if(this.immunity[i].modifierID == modifierID && this.immunity[i].attributeID == attributeID){
						return true;
					}
				}
			}else if(ModifierTraitType.Recovery == trait){
				for(int i = 0; i < this.recovery.Count; ++i){
					if(this.recovery[i].modifierID == modifierID && this.recovery[i].attributeID == attributeID){
						return true;
					}
				}
			}
			// Also reached for any trait value not handled above.
			return false;
		}
		
		/// <summary>
		/// Gets a trait list by list type.
		/// </summary>
		/// <returns>The list.</returns>
		/// <param name="type">List type.</param>
		public List<ModifierTraits.ID> Get(ModifierListType type){
			// Returns the live internal list, so callers' changes change these traits. Unhandled
			// types give null.
			if(ModifierListType.Strength == type){
				return this.strength;
			}else if(ModifierListType.Weakness == type){
				return this.weakness;
			}else if(ModifierListType.Immunity == type){
				return this.immunity;
			}else if(ModifierListType.Recovery == type){
				return this.recovery;
			}
			return null;
		}
		
		/// <summary>
		/// Gets a trait list by attribute list type.
		/// </summary>
		/// <returns>The list.</returns>
		/// <param name="type">List type.</param>
		public List<ModifierTraits.ID> Get(ModifierAttributeListType type){
			// Same mapping as the other overload, for the attribute list type, with the same live
			// list returned.
			if(ModifierAttributeListType.Strength == type){
				return this.strength;
			}else if(ModifierAttributeListType.Weakness == type){
				return this.weakness;
			}else if(ModifierAttributeListType.Immunity == type){
				return this.immunity;
			}else if(ModifierAttributeListType.Recovery == type){
				return this.recovery;
			}
			return null;
		}
		
		/// <summary>
		/// Gets the strength list.
		/// </summary>
		/// <value>The strength.</value>
		public List<ModifierTraits.ID> Strength{
			// The list itself is exposed, not a copy, so callers can add or remove entries.
			get{
				return this.strength;
			}
		}
		
		/// <summary>
		/// Gets the weakness list.
		/// </summary>
		/// <value>The weakness.</value>
		public List<ModifierTraits.ID> Weakness{
			get{
				return this.weakness;
			}
		}
		
		/// <summary>
		/// Gets the immunity list.
		/// </summary>
		/// <value>The immunity.</value>
		public List<ModifierTraits.ID> Immunity{
			get{
				return this.immunity;
			}
		}
		
		/// <summary>
		/// Gets the recovery list.
		/// </summary>
		/// <value>The recovery.</value>
		public List<ModifierTraits.ID> Recovery{
			get{
				return this.recovery;
			}
		}
		
		/// <summary>
		/// Holds modifier traits ID's.
		/// </summary>
		public class ID{
			/// <summary>
			/// The modifier ID.
			/// </summary>
			public int modifierID = 0;
			/// <summary>
			/// The attribute ID.
			/// </summary>
			public int attributeID = 0;
			
			/// <summary>
			/// Creates a new instance of <see cref="VeldaRia.ORKFramework.ModifierTraits.ID"/>.
			/// </summary>
			/// <param name="modifierID">Modifier ID.</param>
			/// <param name="attributeID">Attribute ID.</param>
			public ID(int modifierID, int attributeID){
				// Plain pair of values; trait checks compare both fields, since the class defines
				// no equality of its own.
				this.modifierID = modifierID;
				this.attributeID = attributeID;
			}
		}
	}
}

using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework{
	/// <summary>
	/// Holds a selection to an ability with level.
	/// </summary>
	[System.Serializable]
	public class AbilitySelection : BaseData, IPortraitContent{
		/// <summary>
		/// The ability.
		/// </summary>
		[EditorHelp("Ability", "Select the ability that will be used.", "")]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();
		/// <summary>
		/// The ability level.
		/// </summary>
		[EditorHelp("Ability Level", "Define the level of the ability that will be used.", "")]
		[EditorLimit(1)]
		public int level = 1;
		
		/// <summary>
		/// Gets the ability ID.
		/// </summary>
		/// <value><see cref="VeldaRia.ORKFramework.Ability.ID"/> or -1 if ability is not set.</value>
		public int ID{
			get{
				// Returns -1 when no ability asset is selected, so callers can spot an unset
				// selection.
				return this.ability.StoredAsset != null ? this.ability.StoredAsset.Settings.ID : -1;
			}
		}
		
		/// <summary>
		/// Checks if the combatant has learned the ability.
		/// </summary>
		/// <returns><c>true</c>, if the combatant has learned the ability, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant instance.</param>
		/// <param name="isGroupAbility">If set to <c>true</c> check for other group members that share their abilities.</param>
		public bool HasLearned(Combatant combatant, bool isGroupAbility){
			// An unset ability is never counted as learned. The check is against the selected
			// level.
			if(this.ability.StoredAsset != null){
				if(isGroupAbility){
					// The group check uses the combatant's group, so the combatant must belong to
					// one.
					return combatant.Group.Abilities.HasLearned(this.ability.StoredAsset.Settings, this.level);
				}
				return combatant.Abilities.HasLearned(this.ability.StoredAsset.Settings, this.level);
			}
			return false;
		}
		
		/// <summary>
		/// Checks if the shortcut is the active ability.
		/// </summary>
		/// <returns><c>true</c>, if the shortcut is the active ability, <c>false</c> otherwise.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public bool IsAbility(IShortcut shortcut){
			// A link shortcut is unwrapped to the ability it points to. Any other shortcut type
			// gives null and fails the check.
			AbilityShortcut ability = shortcut is AbilityLinkShortcut ? ((AbilityLinkShortcut)shortcut).Shortcut : shortcut as AbilityShortcut;
			// Matches when the shortcut has the same ability at the selected level or higher. For
			// example, level 3 satisfies a selection of level 2.
			return ability != null && this.ability.Is(ability.Setting) && ability.Level >= this.level;
		}
		
		/// <summary>
		/// Creates a new ability instance.
		/// </summary>
		/// <returns>Ability instance.</returns>
		/// <param name="state">The ability state.</param>
		public AbilityShortcut CreateShortcut(AbilityState state){
			return this.ability.StoredAsset != null ? new AbilityShortcut(this.ability.StoredAsset.Settings, this.level, state) : null;
		}

		/// <summary>
		/// Gets a Ability instance from a combatant.
		/// </summary>
		/// <returns>Ability instance or null if not learned.</returns>
		/// <param name="combatant">Combatant instance.</param>
		public AbilityShortcut GetAbility(Combatant combatant){
			// The lookup asks for the selected level; the method returns null when the combatant
			// has not learned the ability or none is selected.
			return this.ability.StoredAsset != null ? combatant.Abilities.Get(this.ability.StoredAsset.Settings, this.level, false) : null;
		}

		/// <summary>
		/// Gets a Ability instance at use level from a combatant.
		/// </summary>
		/// <returns>Ability instance or null if not learned.</returns>
		/// <param name="combatant">Combatant instance.</param>
		public AbilityShortcut GetAbilityAtUseLevel(Combatant combatant){
			// Fetches the combatant's usable instance of the ability, whatever level was learned,
			// then sets its use level to the selected level.
			AbilityShortcut abilityLevel = this.ability.StoredAsset != null ? combatant.Abilities.GetUseable(this.ability.StoredAsset.Settings) : null;
			if(abilityLevel != null){
				// This changes the combatant's own ability instance, so its use level stays set
				// after this call.
				abilityLevel.UseLevel = this.level;
			}
			return abilityLevel;
		}

		/// <summary>
		/// Gets the target selection settings.
		/// </summary>
		/// <param name="targetSettings">Target settings.</param>
		public void GetTargetSettings(ref TargetSelectionSettings targetSettings){
			if(this.ability.StoredAsset != null){
				Ability ab = this.ability.StoredAsset.Settings;
				// Abilities not usable anywhere leave the target settings unchanged.
				if(!ab.IsUseable(UseableIn.None)){
					// The levels are stored from 0, so selected level 1 reads level entry 0.
					ActiveAbility active = ab.GetLevel(this.level - 1).active;
					if(active != null){
						// The reference is replaced only when the level has active settings;
						// otherwise the caller's value stays.
						targetSettings = active.TargetSelection;
					}
				}
			}
		}
		
		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait or null.</returns>
		/// <param name="portraitType">The portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType){
			if(this.ability.StoredAsset != null){
				// The portrait lookup also uses a level index that starts at 0, so it is the
				// selected level minus one.
				return this.ability.StoredAsset.Settings.GetPortrait(portraitType, this.level - 1);
			}
			return null;
		}
		
		/// <summary>
		/// Learn the ability for the combatant.
		/// </summary>
		/// <param name="combatant">The combatant instance.</param>
		/// <param name="isGroupAbility">If set to <c>true</c> the ability will be learned as a group ability.</param>
		/// <param name="showNotification">If set to <c>true</c> show notifications and console.</param>
		/// <param name="showConsole">Show console?</param>
		public void Learn(Combatant combatant, bool isGroupAbility, bool showNotification, bool showConsole){
			if(this.ability.StoredAsset != null){
				ORK.Access.Combatant.LearnAbility(combatant, isGroupAbility, this.ability.StoredAsset.Settings, this.level, showNotification, showConsole);
			}
		}
		
		/// <summary>
		/// Forgets the ability for the combatant.
		/// </summary>
		/// <param name="combatant">Combatant instance.</param>
		/// <param name="isGroupAbility">If set to <c>true</c> the ability will be forgot as a group ability.</param>
		/// <param name="showNotification">If set to <c>true</c> show notifications and console.</param>
		/// <param name="showConsole">Show console?</param>
		public void Forget(Combatant combatant, bool isGroupAbility, bool showNotification, bool showConsole){
			if(this.ability.StoredAsset != null){
				// Forgetting passes no level, unlike learning, so the ability is forgotten
				// whatever level was learned.
				ORK.Access.Combatant.ForgetAbility(combatant, isGroupAbility, this.ability.StoredAsset.Settings, showNotification, showConsole);
			}
		}
		
		/// <summary>
		/// Learn the ability for the class.
		/// </summary>
		/// <param name="instance">Class instance.</param>
		/// <param name="atLevel">Level.</param>
		/// <param name="classLevel">If set to <c>true</c> it is learned at class level, else character level.</param>
		/// <param name="isGroupAbility">If set to <c>true</c> it is learned as a group ability.</param>
		/// <param name="showNotification">If set to <c>true</c> show notifications and console.</param>
		/// <param name="showConsole">Show console?</param>
		public AbilityShortcut Learn(ClassShortcut instance, int atLevel, bool classLevel, bool isGroupAbility, bool showNotification, bool showConsole){
			if(this.ability.StoredAsset != null){
				// Returns null when no ability is selected. Otherwise it returns what the class
				// instance gives back.
				return instance.LearnAbility(this.ability.StoredAsset.Settings, this.level, atLevel, classLevel, isGroupAbility, showNotification, showConsole);
			}
			return null;
		}
		
		/// <summary>
		/// Forgets the ability for the class.
		/// </summary>
		/// <param name="instance">Class instance.</param>
		/// <param name="atLevel">Level.</param>
		/// <param name="classLevel">If set to <c>true</c> it is forgot at class level, else character level.</param>
		/// <param name="isGroupAbility">If set to <c>true</c> it is forgot as a group ability.</param>
		/// <param name="showNotification">If set to <c>true</c> show notifications and console.</param>
		/// <param name="showConsole">Show console?</param>
		public void Forget(ClassShortcut instance, int atLevel, bool classLevel, bool isGroupAbility, bool showNotification, bool showConsole){
			if(this.ability.StoredAsset != null){
				instance.ForgetAbility(this.ability.StoredAsset.Settings, this.level, atLevel, classLevel, isGroupAbility, showNotification, showConsole);
			}
		}
	
		/// <summary>
		/// A string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString(){
			// Shows the ability name at the selected level when one is chosen; otherwise the
			// selection's own text.
			return this.ability.StoredAsset != null ? this.ability.StoredAsset.Settings.GetName(this.level) : this.ability.ToString();
		}
	}
}

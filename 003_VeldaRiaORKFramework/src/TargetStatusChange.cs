using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework{
	
	/// <summary>
	/// Target status change.
	/// </summary>
	public class TargetStatusChange : StatusChange{
		
		/// <summary>
		/// The enemy setting.
		/// </summary>
		[EditorHelp("Is Enemy", "Select if the targets are enemies of the user:\n- Yes: The targets are enemies.\n- No: The targets are allies.\n- Ignore: Ignores the faction standings.")]
		public Consider isEnemy=Consider.Ignore;
		
		/// <summary>
		/// The main target setting.
		/// </summary>
		[EditorHelp("Is Main Target", "Select if the targets are main targets (i.e. not coming from affect range):\n- Yes: The targets are main targets.\n- No: The targets are not main targets.\n- Ignore: Ignores this condition.")]
		public Consider isMainTarget=Consider.Ignore;
		
		/// <summary>
		/// The switch setting.
		/// </summary>
		[EditorHelp("Switch User/Target", "Switch the user and target, letting the target change the user's status.")]
		public bool switchUserTarget=false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.TargetStatusChange"/> class.
		/// </summary>
		public TargetStatusChange(){
		}
		
		#region methods
		
		/// <summary>
		/// Determines wether this instance can be used by the specified user and target.
		/// </summary>
		/// <returns><c>true</c> if this instance can be used by the specified user and target; otherwise, <c>false</c>.</returns>
		/// <param name="user">The specified user.</param>
		/// <param name="target">The specified target.</param>
		public virtual bool CanUse(Combatant user, Combatant target){
			// This overload skips the main-target check, as if no action were given.
			return this.CheckIsEnemy(user, target);
		}
		
		/// <summary>
		/// Determines wether this instance can be used by the specified user, target and action.
		/// </summary>
		/// <returns><c>true</c> if this instance can be used by the specified user, target and action; otherwise, <c>false</c>.</returns>
		/// <param name="user">The specified user.</param>
		/// <param name="target">The specified target.</param>
		/// <param name="action">The action to use.</param>
		public virtual bool CanUse(Combatant user, Combatant target, BaseAction action){
			return this.CheckIsEnemy(user, target)&&this.CheckIsMainTarget(target, action);
		}
		
		/// <summary>                                                           
		/// Check the setting of isEnemy.
		/// </summary>                                                          
		/// <returns><c>true</c>, if isEnemy requirements are met, <c>false</c> otherwise.</returns>
		/// <param name="user">The user to check.</param>
		/// <param name="target">The target to check.</param>
		protected bool CheckIsEnemy(Combatant user, Combatant target){
			if(Consider.Ignore==this.isEnemy){
				return true;
			}
			// With Yes the target must be an enemy of the user; with No it must not be.
			return target.IsEnemy(user)==(this.isEnemy==Consider.Yes);
		}
		
		/// <summary>
		/// Check the setting of isMainTarget.
		/// </summary>
		/// <returns><c>true</c>, if isMainTarget requirements are met, <c>false</c> otherwise.</returns>
		/// <param name="target">The target to check.</param>
		/// <param name="action">The action to check.</param>
		protected bool CheckIsMainTarget(Combatant target, BaseAction action){
			// Without an action the main-target setting can't be checked, so it passes.
			if(action==null||Consider.Ignore==this.isMainTarget){
				return true;
			}
			return action.IsMainTarget(target)==(this.isMainTarget==Consider.Yes);
		}
		
		/// <summary>
		/// Apply the changes for the specified parameters.
		/// </summary>                                                                                                             
		/// <param name="user">The user of the action.</param>
		/// <param name="target">The targeted combatant.</param>
		/// <param name="flyingTextTargetObject">The flying text target object.</param>
		/// <param name="damageFactor">The damage factor from target faction.</param>
		/// <param name="damageMultiplier">The damage multiplier from the user faction.</param>
		/// <param name="changeSource">The change source.</param>
		/// <param name="results">The action result.</param>
		/// <param name="isCritical">If set to <c>true</c> change from critical.</param>
		/// <param name="damageType">The type of damage.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public override void Use(Combatant user, Combatant target, UnityEngine.GameObject flyingTextTargetObject, float damageFactor, float damageMultiplier, object changeSource, ActionResults results, bool isCritical, DamageType damageType, VariableHandler localVariables, SelectedDataHandler selectedData){
			if(this.switchUserTarget){
				// Swapped: the target acts as user and the change lands on the original user.
				base.Use(target, user, flyingTextTargetObject, damageFactor, damageMultiplier, changeSource, results, isCritical, damageType, localVariables, selectedData);
			}
			else{
				base.Use(user, target, flyingTextTargetObject, damageFactor, damageMultiplier, changeSource, results, isCritical, damageType, localVariables, selectedData);
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance contains given attack modifier.
		/// </summary>
		/// <returns><c>true</c> if this instance contains given attack modifier; otherwise, <c>false</c>.</returns>
		/// <param name="user">The user of the action.</param>
		/// <param name="target">The targeted combatant.</param>
		/// <param name="modifier">The modifier.</param>
		/// <param name="attributeID">The attribute to check, or -1 for all attributes</param>
		public override bool ContainsAttackModifier(Combatant user, Combatant target, AttackModifierSetting modifier, int attributeID){
			// A swapped change never reports attack modifiers, and the check uses the enemy filter
			// only, not the main-target one.
			if(!this.switchUserTarget&&this.CanUse(user, target)){
				return base.ContainsAttackModifier(user, target, modifier, attributeID);
			}
			return false;
		}
		
		/// <summary>
		/// Gets the target changes from a shortcut.
		/// </summary>
		/// <returns>The target changes.</returns>
		/// <param name="shortcut">The shortcut to get the changes from.</param>
		public static TargetStatusChange[] GetTargetChanges(IShortcut shortcut){
			// Only items, abilities and ability links carry target changes; any other shortcut
			// gives null.
			if(shortcut is ItemShortcut){
				return ((ItemShortcut)shortcut).Setting.targetChange;
			}
			else if(shortcut is AbilityShortcut){
				// An ability with no active level gives null as well.
				ActiveAbility ability=((AbilityShortcut)shortcut).GetActiveLevel();
				if(ability!=null){
					return ability.targetChange;
				}
			}
			else if(shortcut is AbilityLinkShortcut){
				ActiveAbility ability=((AbilityLinkShortcut)shortcut).Shortcut.GetActiveLevel();
				if(ability!=null){
					return ability.targetChange;
				}
			}
			return null;
		}
		
		#endregion
	}
}

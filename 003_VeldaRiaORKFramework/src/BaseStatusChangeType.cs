/*
 * Supplies the shared base for status change types: every member is virtual with a neutral
 * default, so a subtype overrides only the hooks it needs. The defaults are to allow use, add no
 * cost text or HUD cost, apply nothing, report no change info, report no status value or status
 * effect changes, and contain no attack modifier. The action bar and animation subtypes override
 * only Use (and ToString) and keep the rest of these defaults. Use receives user, target, local
 * variables and selected data, which those subtypes pass on to their own condition checks.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using System.Text;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	//InternalDoc: Final ############################################################################################################
	public abstract class BaseStatusChangeType : BaseTypeData
	{//InternalDoc: general type functions ######################################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//constructor
		protected BaseStatusChangeType()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//can use
		public virtual bool CanUse(
			Combatant user,
			VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
			// The default never blocks use. Subtypes that don't override this, such as the action
			// bar and animation types, are gated only by the condition check inside their own Use.
			return true;
		}
		//---------------------------------------------------------------------------------------------------------------
		//get cost text
		public virtual void GetCostText(
			Combatant user,
			float actionCost,
			VariableHandler localVariables,
			SelectedDataHandler selectedData,
			ref StringBuilder builder)
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//get hud cost
		public virtual void GetHUDCost(
			Combatant user,
			List<HUDBaseCostWrapper> list,
			VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//use
		public virtual void Use(
			StatusChange parentChange,
			Combatant user,
			Combatant target,
			UnityEngine.GameObject flyingTextTargetObject,
			float damageFactor,
			float damageMultiplier,
			object changeSource,
			ActionResults results,
			bool isCritical,
			DamageType damageType,
			VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//get change info
		public virtual bool GetChangeInfo(
			StatusChangeInformation.Changes info,
			Combatant user,
			Combatant target,
			float damageMultiplier,
			VariableHandler localVariables,
			SelectedDataHandler selectedData)
		{
			// Leaves info untouched and returns false. A subtype that writes into info should
			// override this and return its own result.
			return false;
		}
		//---------------------------------------------------------------------------------------------------------------
		//get unmodified status value changes
		public virtual void GetUnmodifiedStatusValueChanges(
			Combatant user,
			Combatant target,
			VariableHandler localVariables,
			SelectedDataHandler selectedData,
			ref int[] statusValueChanges)
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//get status effect changes
		public virtual void GetStatusEffectChanges(
			EffectCast castType,
			ref List<StatusEffectSetting> list)
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//contains attack modifier
		public virtual bool ContainsAttackModifier(
			Combatant user,
			AttackModifierSetting modifier,
			int attributeID)
		{
			// Ignores user, modifier and attributeID and reports no attack modifier. Only a
			// subtype that carries attack modifier settings needs to override this.
			return false;
		}
		//---------------------------------------------------------------------------------------------------------------
	}
	//InternalDoc: Final ############################################################################################
}

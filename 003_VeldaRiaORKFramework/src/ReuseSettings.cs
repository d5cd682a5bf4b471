/*
 * Describes when an ability or item can be used again and what the block covers, and records that
 * as a UseBlock on the user's battle data. reuseAfter only applies to the Turn and Time reuse
 * types: NeedsCall, GetTime, SetAbility and SetItem each check `type` against those two before
 * reading it. SetAbility and SetItem build the same UseBlock, differing only in the block type,
 * and pass scope, type, removeOnBattleEnd and key through unchanged.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	public class ReuseSettings<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Reuse After", "The turns or time (in seconds) until the action can be reused.")]
		[EditorCondition("type", ReuseType.Turn)]
		[EditorCondition("type", ReuseType.Time)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<T>		reuseAfter;

		[EditorHelp("Reuse Type", "The action can be reused after:"
		+ "- Turn: The action can be reused after a defined amount of turns.\n"
		+ "- Time: The action can be reused after a defined amount of time.\n"
		+ "- Battle Start: The action can be reused after the start of the next battle.\n"
		+ "- Battle End: The action can be reused after the end of the battle.", "")]
		public ReuseType			type								= ReuseType.Turn;

		[EditorHelp("Block Scope", "Select the scope that will be blocked:\n"
		+ "- Single: This action is blocked.\n"
		+ "- Type: All action of this action's ability/item type are blocked (only uses the main type, not secondary types).\n"
		+ "- Root Type: All action of this action's root ability/item type are blocked (i.e. the uppermost type in the ability/item type tree and all it's sub-types).\n"
		+ "- All: All abilities or items are blocked.\n"
		+ "- Custom: All abilities or items using the 'Custom' scope with the same reuse key are blocked.", "")]
		public UseBlockScope		scope								= UseBlockScope.Single;

		[EditorHelp("Reuse Key", "Define the custom reuse key.\nAll abilities/items with the same reuse key will be blocked.")]
		[EditorCondition("scope", UseBlockScope.Custom)]
		[EditorEndCondition]
		public string				key									= "";
		
		[EditorHelp("Remove On Battle End", "Remove the reuse block when a battle ends.")]
		[EditorCondition("type", ReuseType.BattleStart)]
		[EditorCondition("type", ReuseType.BattleEnd)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool					removeOnBattleEnd					= false;

		
		
		
		public virtual bool NeedsCall
		{
			get
			{
				// For the BattleStart and BattleEnd types, reuseAfter is never evaluated, so no
				// call is needed.
				return ReuseType.Turn == type || ReuseType.Time == type ? reuseAfter.NeedsCall : false;
			}
		}

		
		
		
		public virtual bool CheckKey(string reuseKey)
		{
			// Keys are only compared under the Custom scope. With any other scope, the result is
			// false even when the keys are equal; for example, Single with key "x" checked against
			// "x" gives false.
			return UseBlockScope.Custom == scope ? key == reuseKey : false;
		}

		
		
		
		public virtual float GetTime(IDataCall call)
		{
			// Returns 0 for the BattleStart and BattleEnd types, because those have no delay.
			return ReuseType.Turn == type || ReuseType.Time == type ? reuseAfter.GetValue(call) : 0;
		}

		
		
		
		public virtual void SetAbility(Combatant user, int abilityID, IDataCall call)
		{
			// user must not be null, since user.Battle is dereferenced. For the BattleStart and
			// BattleEnd types, the block's delay is -1, unlike the 0 that GetTime returns.
			user.Battle.AddUseBlock(new UseBlock(
				UseBlockType.Ability, scope, abilityID, 
				ReuseType.Turn == type || ReuseType.Time == type ? reuseAfter.GetValue(call) : -1,
				type, removeOnBattleEnd, key
			));
		}
		
		
		
		
		public virtual void SetItem(Combatant user, int itemID, IDataCall call)
		{
			// Mirrors SetAbility but creates an Item block keyed by the item ID.
			user.Battle.AddUseBlock(new UseBlock(
				UseBlockType.Item, scope, itemID, 
				ReuseType.Turn == type || ReuseType.Time == type ? reuseAfter.GetValue(call) : -1,
				type, removeOnBattleEnd, key
			));
		}
	}
}

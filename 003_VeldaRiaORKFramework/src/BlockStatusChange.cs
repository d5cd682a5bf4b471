using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// -HTML- <summary>
	/// <para>Blocks certain type of status change from being used on the combatant.</para>
	/// </summary>
	public class BlockStatusChange
		: BaseData
	{//InternalDoc: Final ######################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//inspector variables
		//-----------------------basics---------------
		//***EditorHelpVideo: Status_Change_Types#Block_Status_Changes
		/// -HTML- <summary>
		/// <para>The status changes of base attacks will be blocked completly when used against the combatant (target changes).</para>
		/// </summary>
		[EditorHelp("Block Attack Changes", "The status changes of base attacks will be blocked completly when used against the combatant (target changes).", "")]
		public bool blockChangesAttacks = false;


		/// -HTML- <summary>
		/// <para>The status changes of any ability will be blocked completely when used against the combatant (target changes).</para>
		/// <para>If disabled, you can optionally define abilities and ability types that will be blocked.</para>
		/// </summary>
		[EditorHelp("Block Abilities Changes", "The status changes of any ability will be blocked completely when used against the combatant (target changes).\nIf disabled, you can optionally define abilities and ability types that will be blocked.", "")]
		[EditorFoldout("Block Ability Changes", "Optionally block status changes from abilities used on the combatant (target changes).")]
		public bool blockChangesAbilities = false;

		/// <summary>
		/// Closes the ability foldout opened on blockChangesAbilities, so the ability list below
		/// sits outside it.
		/// </summary>
		[EditorEndFoldout]
		//-----------------------abilities--------------
		//***EditorHelpVideo: Status_Change_Types#Block_Status_Changes
		/// -HTML- <summary>
		/// <para>Block the status changes of certain abilities and ability types.</para>
		/// </summary>
		[EditorCondition("blockChangesAbilities", false)]
		[EditorEndCondition]
		public LimitAbility blockAbilityChanges = new LimitAbility();


		/// -HTML- <summary>
		/// <para>The status changes of any item will be blocked completely when used against the combatant (target changes).</para>
		/// <para>If disabled, you can optionally define items and item types that will be blocked.</para>
		/// </summary>
		[EditorHelp("Block Items Changes", "The status changes of any item will be blocked completely when used against the combatant (target changes).\nIf disabled, you can optionally define items and item types that will be blocked.", "")]
		[EditorFoldout("Block Item Changes", "Optionally block status changes from items used on the combatant (target changes).")]
		public bool blockChangesItems = false;
		/// <summary>
		/// Closes the item foldout opened on blockChangesItems, so the item list below sits outside
		/// it.
		/// </summary>
		[EditorEndFoldout]
		//-----------------------items------------------
		//***EditorHelpVideo: Status_Change_Types#Block_Status_Changes
		/// -HTML- <summary>
		/// <para>Block the status changes of certain items and item types.</para>
		/// </summary>
		[EditorCondition("blockChangesItems", false)]
		[EditorEndCondition]
		public LimitItem blockItemChanges = new LimitItem();
		//---------------------------------------------------------------------------------------------------------------
		//initialize block status change
		public BlockStatusChange()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//has any
		public bool HasAny
		{
			// True when any blocking is configured, so callers can skip the detailed checks for
			// combatants with nothing to block.
			get
			{
				// The attack flag is part of this check, although only abilities and items have
				// check methods here.
				return this.blockChangesAttacks ||
					this.blockChangesAbilities ||
					this.blockChangesItems ||
					this.blockAbilityChanges.HasAny ||
					this.blockItemChanges.HasAny;
			}
		}
		//---------------------------------------------------------------------------------------------------------------
		//is ability changes blocked
		public bool IsAbilityChangesBlocked(AbilityShortcut ability)
		{
			// The global ability flag wins; the list is consulted only when it is off, and any
			// match blocks.
			return(
				this.blockChangesAbilities ||
				this.blockAbilityChanges.Contains(ability));
		}
		//---------------------------------------------------------------------------------------------------------------
		//is item changes blocked
		public bool IsItemChangesBlocked(ItemShortcut item)
		{
			// Same order as for abilities: the global item flag first, then the item list.
			return(
				this.blockChangesItems ||
				this.blockItemChanges.Contains(item));
		}
	}
	//InternalDoc: Final ######################################################################
}

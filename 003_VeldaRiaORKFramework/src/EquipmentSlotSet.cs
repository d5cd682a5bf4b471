using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A set of equipment slots an equipment can be equipped on (with blocked slots and viewers).
	/// An equipment can define several sets, the first one that can be used is taken.
	/// </summary>
	public class EquipmentSlotSet : EquipableOn
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public EquipmentSlotSet()
		{
		}

		/// <summary>
		/// Gets the equipable on settings of this set.
		/// </summary>
		/// <returns>The equipable on settings.</returns>
		public virtual EquipableOn GetSet()
		{
			return this;
		}
	}

	/// <summary>
	/// An item type that is available (or excluded) for equipping.
	/// </summary>
	public class AvailableEquipmentItemType : BaseData
	{
		/// <summary>
		/// The item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be used.", "")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		/// <summary>
		/// Also check the sub-types of the item type.
		/// </summary>
		[EditorHelp("Use Sub-Types", "The sub-types of the item type are also checked.", "")]
		public bool useSubTypes = true;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public AvailableEquipmentItemType()
		{
		}

		/// <summary>
		/// Checks if an equipment is of the item type.
		/// </summary>
		/// <param name="equipment">The equipment.</param>
		/// <returns><c>true</c> if it is of the item type.</returns>
		public virtual bool IsType(Equipment equipment)
		{
			return equipment != null && this.itemType.StoredAsset != null &&
				equipment.IsType(this.itemType.StoredAsset.Settings, this.useSubTypes);
		}
	}

	/// <summary>
	/// Blocks the use of abilities or items after use (reuse time), added to a combatant's battle.
	/// </summary>
	public class UseBlock
	{
		/// <summary>
		/// The kind of content that is blocked (abilities or items).
		/// </summary>
		public UseBlockType type;

		/// <summary>
		/// What is blocked (a single content, a type, all, or a custom key).
		/// </summary>
		public UseBlockScope scope;

		/// <summary>
		/// The ID of the blocked content (single scope) or type (type scopes).
		/// </summary>
		public int id;

		/// <summary>
		/// The remaining turns or time of the block, -1 if it's removed by a battle event.
		/// </summary>
		public float remaining;

		/// <summary>
		/// How the block is removed (turns, time, battle start or end).
		/// </summary>
		public ReuseType reuseType;

		/// <summary>
		/// Remove the block at the end of a battle.
		/// </summary>
		public bool removeOnBattleEnd;

		/// <summary>
		/// The reuse key (custom scope).
		/// </summary>
		public string key;

		/// <summary>
		/// Creates a new use block.
		/// </summary>
		/// <param name="type">The kind of content that is blocked.</param>
		/// <param name="scope">What is blocked.</param>
		/// <param name="id">The ID of the blocked content or type.</param>
		/// <param name="remaining">The remaining turns or time, -1 if removed by a battle event.</param>
		/// <param name="reuseType">How the block is removed.</param>
		/// <param name="removeOnBattleEnd">Remove the block at the end of a battle.</param>
		/// <param name="key">The reuse key (custom scope).</param>
		public UseBlock(UseBlockType type, UseBlockScope scope, int id, float remaining,
			ReuseType reuseType, bool removeOnBattleEnd, string key)
		{
			this.type = type;
			this.scope = scope;
			this.id = id;
			this.remaining = remaining;
			this.reuseType = reuseType;
			this.removeOnBattleEnd = removeOnBattleEnd;
			this.key = key;
		}
	}
}

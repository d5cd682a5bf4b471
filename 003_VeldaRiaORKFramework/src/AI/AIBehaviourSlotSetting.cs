using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// The settings of a AI behaviour slot: the AI behaviour equipped in it and whether it's blocked.
	/// </summary>
	public class AIBehaviourSlotSetting : BaseData
	{
		[EditorHelp("AI Behaviour", "Select the AI behaviour equipped in the slot.\nSelect none to leave the slot empty.", "")]
		public AssetSelection<AIBehaviourAsset> aiBehaviour = new AssetSelection<AIBehaviourAsset>();

		[EditorHelp("Blocked", "The slot is blocked, its AI behaviour can't be changed.", "")]
		public bool blocked = false;

		/// <summary>
		/// Creates new slot settings.
		/// </summary>
		public AIBehaviourSlotSetting()
		{
		}

		/// <summary>
		/// Uses the settings on a slot of a combatant: the AI behaviour is equipped (or the slot
		/// emptied) and the slot is blocked or unblocked.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="slotIndex">The index of the slot.</param>
		/// <param name="showNotification">Show notifications and console texts.</param>
		public virtual void Use(Combatant combatant, int slotIndex, bool showNotification)
		{
			if (combatant != null && slotIndex >= 0 && slotIndex < combatant.AI.AIBehaviourSlot.Length)
			{
				combatant.AI.AIBehaviourSlot[slotIndex].Blocked = false;
				if (this.aiBehaviour.StoredAsset != null)
				{
					combatant.AI.EquipAIBehaviourAccess(this.aiBehaviour.StoredAsset.Settings, slotIndex, false,
						showNotification, showNotification);
				}
				else
				{
					combatant.AI.UnequipAIBehaviourSlotAccess(slotIndex, showNotification, showNotification);
				}
				combatant.AI.AIBehaviourSlot[slotIndex].Blocked = this.blocked;
			}
		}

		/// <summary>
		/// Returns the AI behaviour of the settings.
		/// </summary>
		public override string ToString()
		{
			return this.aiBehaviour.ToString() + (this.blocked ? " (blocked)" : "");
		}
	}
}

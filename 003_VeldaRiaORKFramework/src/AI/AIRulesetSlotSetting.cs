using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// The settings of a AI ruleset slot: the AI ruleset equipped in it and whether it's blocked.
	/// </summary>
	public class AIRulesetSlotSetting : BaseData
	{
		[EditorHelp("AI Ruleset", "Select the AI ruleset equipped in the slot.\nSelect none to leave the slot empty.", "")]
		public AssetSelection<AIRulesetAsset> aiRuleset = new AssetSelection<AIRulesetAsset>();

		[EditorHelp("Blocked", "The slot is blocked, its AI ruleset can't be changed.", "")]
		public bool blocked = false;

		/// <summary>
		/// Creates new slot settings.
		/// </summary>
		public AIRulesetSlotSetting()
		{
		}

		/// <summary>
		/// Uses the settings on a slot of a combatant: the AI ruleset is equipped (or the slot
		/// emptied) and the slot is blocked or unblocked.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="slotIndex">The index of the slot.</param>
		/// <param name="showNotification">Show notifications and console texts.</param>
		public virtual void Use(Combatant combatant, int slotIndex, bool showNotification)
		{
			if (combatant != null && slotIndex >= 0 && slotIndex < combatant.AI.AIRulesetSlot.Length)
			{
				combatant.AI.AIRulesetSlot[slotIndex].Blocked = false;
				if (this.aiRuleset.StoredAsset != null)
				{
					combatant.AI.EquipAIRulesetAccess(this.aiRuleset.StoredAsset.Settings, slotIndex, false,
						showNotification, showNotification);
				}
				else
				{
					combatant.AI.UnequipAIRulesetSlotAccess(slotIndex, showNotification, showNotification);
				}
				combatant.AI.AIRulesetSlot[slotIndex].Blocked = this.blocked;
			}
		}

		/// <summary>
		/// Returns the AI ruleset of the settings.
		/// </summary>
		public override string ToString()
		{
			return this.aiRuleset.ToString() + (this.blocked ? " (blocked)" : "");
		}
	}
}

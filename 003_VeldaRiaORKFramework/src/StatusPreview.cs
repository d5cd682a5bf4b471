namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class to store values of a possible character change.
	/// </summary>
    public class StatusPreview
    {
		/// <summary>
		/// The status changes.
		/// </summary>
        public StatusChangeInformation.Changes statusChanges = new StatusChangeInformation.Changes(false);

		/// <summary>
		/// The attack modifiers.
		/// </summary>
		public ModifierChangeInstance[] attackModifier;

		/// <summary>
		/// The defence modifiers.
		/// </summary>
		public ModifierChangeInstance[] defenceModifier;

		/// <summary>
		/// The IDs of the defence modifier.
		/// </summary>
		public int[] defenceModifierID;
        
		/// <summary>
		/// A flag to mark if there is a chance to hit a target.
		/// </summary>
        public bool isChanceAvailable = false;

		/// <summary>
		/// A flag to mark if a chance should be used or if the hit always hits.
		/// </summary>
		public bool useHitChance = false;

		/// <summary>
		/// The hit chance.
		/// </summary>
        public float hitChance = 100.0f;

        /// <summary>
        /// The critical flag.
        /// </summary>
        public bool hasCritical = false;

		/// <summary>
		/// The critical chance.
		/// </summary>
        public float criticalChance = 0.0f;

        /// <summary>
        /// The turn value.
        /// </summary>
        public bool removeTurn = false;

		/// <summary>
		/// The turn value change.
		/// </summary>
        public float turnValueChange = 0f;
        
		/// <summary>
		/// The used action bar.
		/// </summary>
        public float usedActionBar = 0f;

		/// <summary>
		/// The grid move range.
		/// </summary>
        public float gridMoveRange = 0f;

		/// <summary>
		/// Indicates if the combatant is able to use an equipment.
		/// </summary>
		public Consider isEquipable = Consider.Ignore;

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusPreview"/> class.
		/// </summary>
		/// <param name="combatant">Combatant for the status preview.</param>
		/// <param name="selectedPreview">The selected preview for status changes.</param>
		public StatusPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			for (int i = 0; i < ORK.StatusValues.Count; i++)
			{
				// For combined values the preview starts from the base value, otherwise from the
				// current value; min and max start equal.
				this.statusChanges.statusValueMin[i] = combatant.Status[i].IsCombined() ? combatant.Status[i].GetBaseValue() : combatant.Status[i].GetValue();
				this.statusChanges.statusValueMax[i] = this.statusChanges.statusValueMin[i];
			}

			// attack modifier
			this.attackModifier = new ModifierChangeInstance[ORK.AttackModifiers.Count];

			for (int m = 0; m < this.attackModifier.Length; m++)
			{
				var attackmod = combatant.Status.GetAttackModifier(m);
				// Each modifier copies the combatant's current bonuses, so later preview changes
				// don't reach the combatant's data.
				this.attackModifier[m] = new ModifierChangeInstance(attackmod.Count);

				for (int i = 0; i < attackmod.Count; i++)
				{
					this.attackModifier[m].bonus[i] = attackmod.GetValue(i);
				}
			}

			// defence modifier
			this.defenceModifier = new ModifierChangeInstance[ORK.DefenceModifiers.Count];

			for (int m = 0; m < this.defenceModifier.Length; m++)
			{
				var defmod = combatant.Status.GetDefenceModifier(m);
				this.defenceModifier[m] = new ModifierChangeInstance(defmod.Count);

				for (int i = 0; i < defmod.Count; i++)
				{
					this.defenceModifier[m].bonus[i] = defmod.GetValue(i);
				}
			}

			// defence modifier ids
			this.defenceModifierID = new int[ORK.DefenceModifiers.Count];

			for (int m = 0; m < this.defenceModifierID.Length; m++)
			{
				// The index is the defence modifier slot; the stored value is the ID chosen for
				// that slot.
				this.defenceModifierID[m] = combatant.Status.GetDefenceModifierID(m).GetID();
			}

            // values
            this.usedActionBar = combatant.Battle.UsedActionBar;
            this.gridMoveRange = combatant.Battle.GridMoveRange;

            // Pending action-bar, grid-move and move-cost changes apply only to the combatant who
            // is the selected preview's user.
            if (selectedPreview != null && selectedPreview.UserValues != null && combatant == selectedPreview.User)
            {
                this.usedActionBar += selectedPreview.UserValues.usedActionBarChange;
                this.gridMoveRange += selectedPreview.UserValues.gridMoveRangeChange;

                // The grid move cost is added to the configured cost status value, and only when
                // that value is set and the change is non-zero.
                if (selectedPreview.UserValues.gridMoveStatusValueChange != 0 && ORK.BattleGridSettings.moveCommand.costStatusValue.StoredAsset != null)
                {
                    int id = ORK.BattleGridSettings.moveCommand.costStatusValue.StoredAsset.Settings.ID;
                    this.statusChanges.statusValueMin[id] += selectedPreview.UserValues.gridMoveStatusValueChange;
                    this.statusChanges.statusValueMax[id] += selectedPreview.UserValues.gridMoveStatusValueChange;
                }
            }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusPreview"/> class.
		/// </summary>
		/// <param name="info">The initial values the preview get's.</param>
		public StatusPreview(StatusPreviewInformation info)
		{
			// This copies the array references, so this preview and info share the same modifier
			// arrays.
			this.attackModifier = info.attackModifier;
			this.defenceModifier = info.defenceModifier;
			this.defenceModifierID = info.defenceModifierID;
		}

		/// <summary>
		/// Checks is the combatant is able to equip the given equipment.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="equip">Equip.</param>
		public virtual void CheckEquipable(Combatant combatant, EquipShortcut equip)
		{
			// Without a combatant, an equipment or its setting the result is Ignore rather than
			// No.
			if (combatant != null && equip != null && equip.Setting != null)
			{
				this.isEquipable = equip.CanEquip(combatant) ? Consider.Yes : Consider.No;
			}
			else
			{
				this.isEquipable = Consider.Ignore;
			}
		}
    }
}

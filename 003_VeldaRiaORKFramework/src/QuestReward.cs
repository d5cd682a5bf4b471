/*
 * Holds a quest's rewards in three editor-set arrays: experience, permanent 'Normal' status value
 * bonuses and item gains. It grants them all to one combatant. HasRewards reports whether any
 * array has an entry. GetRewards applies experience first, then status values, then passes the
 * whole item array to the combatant's inventory in a single call.
 */
namespace VeldaRia.ORKFramework {
	using VeldaRia.Makinom;

	/// <summary>
	/// Quest reward.
	/// </summary>
	public class QuestReward : BaseData {
		#region Fields

		/// <summary>
		/// Each entry's AddExperience is run against the rewarded combatant. The array starts
		/// empty, so a new reward grants nothing.
		/// </summary>
		[EditorFoldout("Experience Rewards", "The player can receive experience rewards.\n" + 
				"The player is used as user and target when using formulas to calculate the reward.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Experience Reward", "Adds an experience reward.", "", "Remove", "Removes this experience reward.",
			"", isMove = true, isCopy = true, removeCheckField = "status",
			foldout = true, foldoutText = new string[]{"Experience Reward", "Define the 'Experience' type status value and reward the player receives.\n" + 
					"The player is used as user and target when using formulas to calculate the reward.", ""}
		)]
		public QuestExperienceReward[] experience = new QuestExperienceReward[0];

		[EditorFoldout("Normal Status Value Rewards", 
				"The player can receive 'Normal' status value rewards.\n" + 
				"This will add permanent bonuses to 'Normal' type status values.\n" + 
				"The player is used as user and target when using formulas to calculate the reward.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Normal Reward", 
			"Adds a 'Normal' status value reward.", "", "Remove", "Removes this 'Normal' status value reward.", "", 
			isMove = true, isCopy = true, removeCheckField = "status", foldout = true, 
			foldoutText = new string[]{"Normal Reward", "Define the 'Normal' type status value and reward the player receives.\n" + 
			"The player is used as user and target when using formulas to calculate the reward.", ""})]
		public NormalStatusValueReward[] normalSV = new NormalStatusValueReward[0];

		[EditorFoldout("Item Rewards", 
				"The player can receive items, currencies, equipment, etc. as rewards.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Item Reward", "Add an item reward.", "", "Remove", "Remove this item reward.", "",
			isMove = true, isCopy = true, 
			foldout = true, foldoutText = new string[] {"Item Reward", 
			"This item will be added to the player's inventory.\nUse the chance setting to determine if the item will be added to the inventory.",
			""}
		)]
		public ItemGain<GameObjectSelection>[] item = new ItemGain<GameObjectSelection>[0];
		#endregion

		public QuestReward() {}

		#region Properties

		/// <summary>
		/// Only array lengths are checked, so none of the arrays may be null. The field
		/// initializers guarantee empty arrays rather than null.
		/// </summary>
		public bool HasRewards {
			get {
				return this.experience.Length != 0 ||
					this.normalSV.Length != 0 || 
					this.item.Length != 0;
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// The combatant must not be null, since its Inventory is used unconditionally.
		/// </summary>
		public void GetRewards(Combatant combatant) {
			for (int i = 0; i < this.experience.Length; i++) {
				this.experience[i].AddExperience(combatant);
			}
			for (int i = 0; i < this.normalSV.Length; i++) {
				this.normalSV[i].AddValue(combatant);
			}
			// The item array is passed as a whole, together with combatant.Call and two true
			// flags. This call runs even when the array is empty.
			combatant.Inventory.Add(combatant.Call, this.item, true, true);
		}
		#endregion
	}
}

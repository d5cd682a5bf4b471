using System;
using VeldaRia.Makinom;
using UnityEngine;
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status bonus setting.
	/// </summary>
	public class StatusBonusSetting : BaseData
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="StatusBonusSetting"/> class.
		/// </summary>
		public StatusBonusSetting()
		{
			// Empty arrays and fresh sub-objects keep the loops and member access in BonusSettings
			// from ever reaching null.
			this.bonus = new StatusBonusSelection[0];
			this.statusEffects = new AutoEffects();
			this.blockChange = new BlockStatusChange();
		}
		#endregion
		#region fields
		#region values
		/// <summary>
		/// The status value bonuses.
		/// </summary>
	    [EditorFoldout("Status Bonuses", "Add a status bonus, e.g. changes to status values, " +
		                                 "attack/defence modifiers or chances.", "")]
	    [EditorEndFoldout]
	    [EditorArray("Add Status Bonus", "Adds a status bonus.", "",
	        "Remove", "Removes this status bonus.", "",
	        isCopy = true, isMove = true,
	        foldout = true, foldoutText = new [] { "Status Bonus", "Define the status bonus that'll be used.", "" })]
		public StatusBonusSelection[] bonus;
		#endregion
	    #region effects
		/// <summary>
		/// The status effects.
		/// </summary>
		public AutoEffects statusEffects;
		#endregion
	    #region block
		/// <summary>
		/// Block all charging.
		/// </summary>
	    [EditorFoldout("Block Status Changes", "Completely block the status changes of base attacks, " +
		                                       "abilities and items used on a combatant.\n" +
                                               "Blocked attacks, abilities and items don't use their target" +
		                                       " changes on the combatant, counting as blocked.", "")]
	    [EditorEndFoldout]
        public BlockStatusChange blockChange;
		#endregion
		#endregion
		#region methods
		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// A stored "hitBonus" float marks data in the older flat layout; it is converted into
			// the selection array and replaces whatever base.SetData loaded.
			if (data.Contains<float>("hitBonus") == true)
			{
				bonus = StatusBonusSelection.Upgrade(data);
			}
		}
		#region bonuses
		/// <summary>
		/// Gets the bonuses.
		/// </summary>
		/// <returns>The bonuses.</returns>
		/// <param name="info">Status preview information.</param>
		public void GetBonuses(StatusPreviewInformation info)
		{
			for (int n = 0; n < this.bonus.Length; n++)
			{
				// Each selection adds its values into the shared preview object; the entries are
				// summed in array order.
				this.bonus[n].settings.GetBonus(info);
			}
		}
		#endregion
		#endregion
	}
}

using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using UnityEngine;
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The base for development leafs, e.g. development nodes, upgrades or attributes.
	/// </summary>
	public abstract class DevelopmentLeaf : BaseData
	{
        #region fields
        #region content
        /// <summary>
        /// The override language content.
        /// </summary>
        [EditorFoldout("Override Content", "Optionally override the name, description or icon.", "")]
        [EditorEndFoldout]
        public OverrideLanguageContent overrideContent = new OverrideLanguageContent();
        #endregion        
        #region variables
        /// <summary>
        /// The variables to set on finish.
        /// </summary>
        [EditorFoldout("Finish Variable Changes", 
            "Change global variables or object variables on the user after learning/upgrading.", "")]
        [EditorEndFoldout]
        public VariableSetter<GameObjectSelection> finishVariables = 
            new VariableSetter<GameObjectSelection>();
        #endregion
        #region cost
        /// <summary>
		/// Costs needed for learning or upgrading.
		/// </summary>
        [EditorHelp("Needed", "Either all or only one cost will be used.\n" 
            + "When only using one cost, the first available cost will be used (must be consumed).", "")]
        [EditorFoldout("Learn Costs", 
            "Define the costs for learning this ability or using this upgrade.\n" +
            "Learning/upgrading can cost 'Experience' type status values, items, equipment and currency.", "")]
        public Needed costsNeeded = Needed.All;
        [EditorEndFoldout]
        [EditorArray("Add Learn Cost", "Adds a learn cost.", "",
	    "Remove", "Removes this learn cost.", "",
	    isCopy = true, isMove = true,
	    removeCheckField = "status",
	    foldout = true, foldoutText = new[] { "Learn Cost", "Learning can consume " +
	        "status values, items, equipment, currency, etc..", "" })]
		public CostSetting[] learnCost = new CostSetting[0];
        #endregion
        #endregion
        #region conditions
        /// <summary>
		/// The learn condition.
		/// </summary>
        [EditorFoldout("Learn Conditions", 
        "Learning/upgrading can depend on valid conditions, e.g. combatant status or variable conditions.\n" +
                       "Uses the user combatant for the checks.", "")]
        [EditorEndFoldout]
        public CombatantGeneralConditionSettings learnConditions = new CombatantGeneralConditionSettings();
        #endregion
        #region constructors
		#endregion

        #region methods
        #region learning
        /// <summary>
		/// Learns this development leaf.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public abstract void Learn(Combatant combatant);
        /// <summary>
        /// Determines whether this leaf can be learned.
        /// </summary>
        /// <returns><c>true</c> if this instance can be learned; otherwise, <c>false</c>.</returns>
        /// <param name="combatant">Combatant.</param>
        public virtual bool CanLearn(Combatant combatant)
        {
            // Both checks are always run for a null combatant too; costs pass, but conditions
            // fail, so the leaf can't be learned.
            return this.CheckCosts(combatant) && this.CheckConditions(combatant);
        }
        /// <summary>
        /// Checks the costs.
        /// </summary>
        /// <returns><c>true</c> if this instance can be learned; otherwise, <c>false</c>.</returns>
        /// <param name="combatant">Combatant.</param>
        public virtual bool CheckCosts(Combatant combatant)
        {
            // Without a combatant there is nothing to pay from, so costs count as met.
            return combatant != null ? CostSetting.Check(combatant, this.learnCost, this.costsNeeded) : true;
        }
        /// <summary>
        /// Checks the conditions.
        /// </summary>
        /// <returns><c>true</c>, if conditions was checked, <c>false</c> otherwise.</returns>
        /// <param name="combatant">Combatant.</param>
        public virtual bool CheckConditions(Combatant combatant)
        {
            // A null combatant always fails, so the overall CanLearn check stays false.
            return combatant != null && this.learnConditions.Check(combatant);
        }
        /// <summary>
        /// Gets the cost string.
        /// </summary>
        /// <returns>The cost string.</returns>
        /// <param name="combatant">Combatant.</param>
        public virtual string GetCostString(Combatant combatant)
        {
            StringBuilder builder = new StringBuilder();
            for (int n = 0; n < this.learnCost.Length; n++)
            {
	            this.learnCost[n].GetCostString(ref builder, combatant);
            }
	        return builder.ToString();
        }
        /// <summary>
        /// Gets the learn cost for HUDs.
        /// </summary>
        /// <param name="combatant">Combatant.</param>
        /// <param name="list">List for HUD cost elements.</param>
        public virtual void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list)
        {
	        for (int n = 0; n < this.learnCost.Length; n++)
	        {
		        this.learnCost[n].GetHUDCost(combatant, list);
	        }
        }
        /// <summary>
		/// Gets the cost preview.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="preview">Preview.</param>
		public virtual void GetCostPreview(Combatant combatant, StatusPreview preview)
		{
			for (int n = 0; n < this.learnCost.Length; n++)
			{
				this.learnCost[n].GetCostPreview(combatant, preview);
			}
		}
        /// <summary>
        /// Consumes the costs.
        /// </summary>
        /// <param name="combatant">Combatant.</param>
        public virtual void ConsumeCosts(Combatant combatant)
		{
            // The variables are changed before any cost is taken and regardless of whether
            // consuming succeeds; the user combatant's call is passed as the target of these
            // changes.
            if (finishVariables.HasChanges)
            {
                this.finishVariables.SetVariables(combatant.Call);
            }
            // In one-cost mode the first cost that both passes its check and actually consumes
            // wins; if none does, nothing is consumed, yet the variables were already set.
            if (Needed.One == this.costsNeeded)
            {
                for (int n = 0; n < this.learnCost.Length; n++)
                {
                    if (this.learnCost[n].CheckCosts(combatant)
                        && this.learnCost[n].Consume(combatant) == true)
                    {
                        /* only one cost */
                        break;
                    }
                }
            }
            else
            {
                // In all-costs mode every cost is consumed without a prior check, so CanLearn must
                // be called beforehand to avoid paying partially.
                for (int n = 0; n < this.learnCost.Length; n++)
                {
                    this.learnCost[n].Consume(combatant);
                }
            }
		}
		#endregion
		#endregion
	}
}

using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A base class for a development leaf with a value change.
	/// </summary>
	public class StatusValueLeaf : DevelopmentLeaf, IFoldoutInfo
	{
		#region Variables

		#region Saved

		/// <summary>
		/// The status to change.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that can be upgraded.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Normal, true)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// The change to the status value.
		/// </summary>
		[EditorHelp("Change", "Define the value added to the status value.", "")]
		public FloatValue<GameObjectSelection> change = new FloatValue<GameObjectSelection>(1);

		/// <summary>
		/// Show the skills flying text.
		/// </summary>
		[EditorHelp("Show Flying Text", "The status value's change flying text will be displayed (if defined).", "")]
		public bool showFlyingText = true;

		/// <summary>
		/// Show the console output.
		/// </summary>
		[EditorHelp("Show Console", "The changes will be displayed in the console.", "")]
		public bool showConsole = true;

		#region Description

		/// <summary>
		/// The description of the status value when the upgrade can't be used due to missing costs.
		/// </summary>
		[EditorHelp("Description", "The description used for the upgrade when it can't be used due to the upgrade costs.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownCostDescription", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		public LanguageData<TextContent> costDescription;

		/// <summary>
		/// The description of the status value when the learn conditions are not met.
		/// </summary>
		[EditorHelp("Description", "The description used for the upgrade when it can't be used due to the learn conditions.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConditionsDescription", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		public LanguageData<TextContent> conditionsDescription;
		/// <summary>
		/// When enabled, the upgrade uses its own cost description.
		/// </summary>
		[EditorHelp("Own Cost Description", "Override the description of the status value if it can't be upgraded due to the upgrade costs.", "")]
		[EditorFoldout("Costs Description", "The description of the status value can optionally be overridden by this upgrade.", "")]
		public bool ownCostDescription = false;
		/// <summary>
		/// When enabled, the upgrade uses its own conditions description.
		/// </summary>
		[EditorHelp("Own Condition Description", "Override the description of the status value if it can't be upgraded due to the learn conditions.", "")]
		[EditorFoldout("Failed Conditions Description", "The description of the status value can optionally be overridden by this upgrade if it can't be upgraded due to the learn conditions.", "")]
		public bool ownConditionsDescription = false;

		#endregion

		#endregion

		#endregion
		#region Initialization

		public StatusValueLeaf() : base()
		{
		}

		#endregion
		#region Functions

		/// <summary>
		/// Older saved data stored 'change' as an int. It is turned into a FloatValue so those
		/// settings still load.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// deprecated
			if (data.Contains<int>("change"))
			{
				int change = 0;
				data.Get("change", ref change);
				this.change = new FloatValue<GameObjectSelection>(change);
			}
		}

		public virtual string GetFoldoutInfo()
		{
			return this.status.ToString();
		}

		#endregion
		#region Base Functions

		/// <summary>
		/// Learn the Development at the specified level.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void Learn(Combatant combatant)
		{
			// Costs are only paid after CanLearn passes, and only if a status value is selected.
			if (this.status.StoredAsset != null && this.CanLearn(combatant))
			{
				this.ConsumeCosts(combatant);
				// The change is truncated to an int before it is applied, so fractional results
				// are dropped, for example 2.7 becomes 2.
				int ch = (int)this.change.GetValue(combatant.Call);
				var sv = combatant.Status.Get(this.status.StoredAsset.Settings);
				// The base value is raised first, then the current value by the same amount.
				// Flying text and console output follow this upgrade's settings.
				sv.AddBaseValueAccess(ch);
				sv.AddValueAccess(ch,
					false, false, false, true, true, this.showFlyingText, this.showConsole
				);
                // Marks the combatant's status for a reset after the base value has changed.
                combatant.Status.MarkResetStatus();
			}
		}

		#endregion
	}
}

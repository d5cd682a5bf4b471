using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Blocks changes to a status value by the sign of the change, not by its amount.
	/// </summary>
	[EditorSettingInfo("Block Status Value", "Blocks changes to a status value (either all or only positive/negative changes).")]
	/// <summary>
	/// Handles blocking changes to a status value.
	/// </summary>
	public class BlockStatusValueEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region Fields

		[EditorFoldout("Block Status Value", "Define the status effect and which changes are blocked.")]
		[EditorHelp("Status Value", "Select the status value that will be blocked.", "")]
		[EditorLabel("Doesn't support user/target switching.\nConditions/chance are checked each time a status value change is blocked.")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		[EditorEndFoldout]
		[EditorSeparator]
		[EditorHelp("Change Block", "Select if changes to this status value are blocked:\n- None: All changes are allowed.\n- Negative: Negative changes (i.e. reducing the status value) are not allowed.\n- Positive: Positive changes (i.e. increasing the status value) are not allowed.\n- All: No changes are allowed at all.", "")]
		public ChangeBlock changeBlock = ChangeBlock.None;

		#endregion

		#region Public

		#region BlockStatusValueEffectStatusChangeType()
		/// <summary>
		/// Creates a new <see cref="BlockStatusValueEffectStatusChangeType"/> instance.
		/// </summary>
		public BlockStatusValueEffectStatusChangeType()
		{}
		#endregion

		#region ToString()
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.BlockStatusValueEffectStatusChangeType"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.BlockStatusValueEffectStatusChangeType"/>.</returns>
		public override string ToString()
		{
			return "Block " + this.status;
		}
		#endregion

		#endregion

		#region Protected

		#region HasUseOn
		/// <summary>
		/// Gets the if the type has "Use On" settings.
		/// </summary>
		/// <value>Returns false.</value>
		public override bool HasUseOn
		{
			get
			{
				// Passive block without "Use On" timing.
				return false;
			}
		}
		#endregion

		#region CanChangeStatusValue(StatusValueSetting statusValue, int change)
		/// <summary>
		/// Checks if the status value can be changed.
		/// </summary>
		/// <returns><c>false</c> if the status value can't be changed, <c>true</c> otherwise.</returns>
		/// <param name="statusValue">The status value to check.</param>
		/// <param name="change">The amount of change before.</param>
		public override bool CanChangeStatusValue(StatusValueSetting statusValue, int change)
		{
			// A change of 0 is never blocked by Positive or Negative; only All blocks it. Example:
			// Negative blocks -5 but lets +3 and 0 through.
			if(this.status.Is(statusValue)
				&& (ChangeBlock.All == this.changeBlock
				|| (ChangeBlock.Positive == this.changeBlock && change > 0)
				|| (ChangeBlock.Negative == this.changeBlock && change < 0)))
			{
				return false;
			}
			return true;
		}
		#endregion

		#endregion
	}
}

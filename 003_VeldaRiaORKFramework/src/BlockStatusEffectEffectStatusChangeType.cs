using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Blocks adding and/or removing one status effect through the base class hook; it never
	/// changes effects that were added before the block applied.
	/// </summary>
	[EditorSettingInfo("Block Status Effect", "Blocks changes of a status effect (either all or only adding/removing the effect).\nDoesn't affect already added status effects.")]
	/// <summary>
	/// Handles blocking changes to a status effect.
	/// </summary>
	public class BlockStatusEffectEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region Fields

		[EditorFoldout("Block Status Effect", "Define the status effect and which changes are blocked.")]
		[EditorHelp("Status Effect", "Select the status effect that will be blocked.", "")]
		[EditorLabel("Doesn't support user/target switching.\nConditions/chance are checked each time a status effect change is blocked.")]
		public AssetSelection<StatusEffectAsset> effect = new AssetSelection<StatusEffectAsset>();

		[EditorEndFoldout]
		[EditorSeparator]
		[EditorHelp("Change Block", "Select if changes of this status effect are blocked:\n- None: All changes are allowed.\n- Add: Adding the effect is not allowed.\n- Remove: Removing the effect is not allowed.\n- All: No changes are allowed at all.", "")]
		public EffectChangeBlock changeBlock = EffectChangeBlock.None;

		#endregion

		#region Public

		#region BlockStatusEffectEffectStatusChangeType()
		/// <summary>
		/// Creates a new <see cref="BlockStatusEffectEffectStatusChangeType"/> instance.
		/// </summary>
		public BlockStatusEffectEffectStatusChangeType()
		{}
		#endregion

		#region ToString()
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.BlockStatusEffectEffectStatusChangeType"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.BlockStatusEffectEffectStatusChangeType"/>.</returns>
		public override string ToString()
		{
			return "Block " + this.effect;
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
				// Blocking is passive, so there is no "Use On" timing; EffectStatusChange
				// therefore never reports any use-on event for this type.
				return false;
			}
		}
		#endregion

		#region CanChangeStatusEffect(StatusEffectSetting effect, bool isAdd)
		/// <summary>
		/// Checks if the status effect can be changed.
		/// </summary>
		/// <returns><c>false</c> if the status effect can't be changed, <c>true</c> otherwise.</returns>
		/// <param name="effect">The status effect the check.</param>
		/// <param name="isAdd">If set to <c>true</c> is add.</param>
		public override bool CanChangeStatusEffect(StatusEffectSetting effect, bool isAdd)
		{
			// Only a matching effect is considered; with None every branch fails, so the change is
			// allowed. Example: Remove blocks isAdd false but still lets the effect be added.
			if(this.effect.Is(effect)
				&& (EffectChangeBlock.All == this.changeBlock
				|| (EffectChangeBlock.Add == this.changeBlock && isAdd)
				|| (EffectChangeBlock.Remove == this.changeBlock && !isAdd)))
			{
				return false;
			}
			// Any other effect, or an unblocked direction, passes through.
			return true;
		}
		#endregion

		#endregion
	}
}

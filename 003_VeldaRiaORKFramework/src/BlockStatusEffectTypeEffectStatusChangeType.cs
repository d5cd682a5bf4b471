using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Same as the status effect block, but it matches on the effect's type, so one setting covers
	/// every effect of that type.
	/// </summary>
	[EditorSettingInfo("Block Status Effect Type", "Blocks changes of a status effect type (either all or only adding/removing the effect type).\nDoesn't affect already added status effects.")]
	/// <summary>
	/// Handles blocking changes to a status effect type.
	/// </summary>
	public class BlockStatusEffectTypeEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region Fields

		[EditorFoldout("Block Status Effect", "Define the status effect and which changes are blocked.")]
		[EditorHelp("Status Effect", "Select the status effect type that will be blocked.", "")]
		[EditorLabel("Doesn't support user/target switching.\nConditions/chance are checked each time a status effect type change is blocked.")]
		public AssetSelection<StatusEffectTypeAsset> effectType = new AssetSelection<StatusEffectTypeAsset>();

		[EditorEndFoldout]
		[EditorSeparator]
		[EditorHelp("Change Block", "Select if changes of this status effect type are blocked:\n- None: All changes are allowed.\n- Add: Adding the effect type is not allowed.\n- Remove: Removing the effect type is not allowed.\n- All: No changes are allowed at all.", "")]
		public EffectChangeBlock changeBlock = EffectChangeBlock.None;

		#endregion

		#region Public

		#region BlockStatusEffectTypeEffectStatusChangeType()
		/// <summary>
		/// Creates a new <see cref="BlockStatusEffectTypeEffectStatusChangeType"/> instance.
		/// </summary>
		public BlockStatusEffectTypeEffectStatusChangeType()
		{}
		#endregion

		#region ToString()
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.BlockStatusEffectTypeEffectStatusChangeType"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.BlockStatusEffectTypeEffectStatusChangeType"/>.</returns>
		public override string ToString()
		{
			return "Block " + this.effectType;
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
				// Passive block: no "Use On" timing, so every use-on check in EffectStatusChange
				// returns false for it.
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
			// The match goes through effect.TypeData rather than the effect itself. With None
			// nothing is blocked; with Add only adding is blocked.
			if(this.effectType.Is(effect.TypeData)
				&& (EffectChangeBlock.All == this.changeBlock
				|| (EffectChangeBlock.Add == this.changeBlock && isAdd)
				|| (EffectChangeBlock.Remove == this.changeBlock && !isAdd)))
			{
				return false;
			}
			return true;
		}
		#endregion

		#endregion
	}
}

using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Animations
{
	/// <summary>
	/// Animations used in the field and in battle: a combatant in battle uses the battle
	/// animations (or the field animations if none are set).
	/// </summary>
	public class AnimationsFieldBattle : BaseData
	{
		[EditorHelp("Field Animations", "The animations used outside of battles.", "")]
		[EditorArray("Add Field Animation", "Adds an animation.", "", "Remove", "Removes the animation.", "", isCopy = true, isMove = true)]
		public AssetSelection<AnimationAsset>[] field = new AssetSelection<AnimationAsset>[0];

		[EditorHelp("Battle Animations", "The animations used in battles.", "")]
		[EditorArray("Add Battle Animation", "Adds an animation.", "", "Remove", "Removes the animation.", "", isCopy = true, isMove = true)]
		public AssetSelection<AnimationAsset>[] battle = new AssetSelection<AnimationAsset>[0];

		/// <summary>
		/// Creates new animations.
		/// </summary>
		public AnimationsFieldBattle()
		{
		}

		/// <summary>
		/// The animations used for a combatant (battle animations while in battle).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The animations.</returns>
		protected virtual AssetSelection<AnimationAsset>[] GetUsed(Combatant combatant)
		{
			if (combatant != null && combatant.Battle.InBattle && this.battle.Length > 0)
			{
				return this.battle;
			}
			return this.field;
		}

		/// <summary>
		/// Checks if animations are set for a combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if animations are set.</returns>
		public virtual bool HasAnimations(Combatant combatant)
		{
			AssetSelection<AnimationAsset>[] used = this.GetUsed(combatant);
			for (int i = 0; i < used.Length; i++)
			{
				if (used[i].StoredAsset != null)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the animations of a combatant to a list (each once).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="list">The list.</param>
		public virtual void GetAnimations(Combatant combatant, ref List<AnimationSetting> list)
		{
			AssetSelection<AnimationAsset>[] used = this.GetUsed(combatant);
			for (int i = 0; i < used.Length; i++)
			{
				if (used[i].StoredAsset != null && !list.Contains(used[i].StoredAsset.Settings))
				{
					list.Add(used[i].StoredAsset.Settings);
				}
			}
		}
	}
}

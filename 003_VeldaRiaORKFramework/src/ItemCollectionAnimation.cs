/*
 * Plays the optional sound and animation a combatant performs when collecting items, and reports
 * how long the animation runs.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	public class ItemCollectionAnimation : BaseData
	{
		/// <summary>
		/// Used only when playSound is on; Play also skips it when it is null.
		/// </summary>
		[EditorConditionAttribute("playSound", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public PlayAudioCombatant audioSetting;

		[EditorHelp("Use Animation", "The player will play an animation when collecting items.")]
		public bool useAnimation = false;

		[EditorHelp("Animation Type", "Select the animation type that will be used.")]
		[EditorCondition("useAnimation", true)]
		[EditorEndCondition]
		public AssetSelection<Animations.AnimationTypeAsset> animationType = new AssetSelection<Animations.AnimationTypeAsset>();

		[EditorHelp("Play Sound", "A sound will be played when collecting items.")]
		[EditorSeparator]
		[EditorTitleLabel("Audio Settings")]
		public bool playSound = false;

		public ItemCollectionAnimation()
		{
		}

		/// <summary>
		/// Returns the played animation's length, or -1 when the combatant is null or useAnimation
		/// is off. The sound does not depend on the animation: with playSound on and useAnimation
		/// off, the sound plays and -1 is still returned.
		/// </summary>
		public float Play(Combatant combatant)
		{
			if (combatant != null)
			{
				if (playSound && audioSetting != null)
				{
					audioSetting.Play(combatant);
				}

				if (useAnimation)
				{
					return combatant.Animations.Play(animationType).length;
				}
			}

			return -1f;
		}
	}
}

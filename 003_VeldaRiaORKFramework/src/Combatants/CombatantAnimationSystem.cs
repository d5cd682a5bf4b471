using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The animation system of a combatant (or its prefab): the animation (Animator state or Animation clip)
	/// played for each animation type and the audio clip of each sound type.
	/// </summary>
	public class CombatantAnimationSystem : BaseData
	{
		/// <summary>
		/// The animations by animation type.
		/// </summary>
		[EditorArray("Add Animation", "Adds an animation of an animation type.", "",
			"Remove", "Removes the animation.", "", isCopy = true, isMove = true)]
		public CombatantAnimationEntry[] animation = new CombatantAnimationEntry[0];

		/// <summary>
		/// The sounds by sound type.
		/// </summary>
		[EditorArray("Add Sound", "Adds the audio clip of a sound type.", "",
			"Remove", "Removes the sound.", "", isCopy = true, isMove = true)]
		public CombatantSoundEntry[] sound = new CombatantSoundEntry[0];

		/// <summary>
		/// The battle animations by battle animation type.
		/// </summary>
		[EditorArray("Add Battle Animation", "Adds the battle animation of a battle animation type.", "",
			"Remove", "Removes the battle animation.", "", isCopy = true, isMove = true)]
		public CombatantBattleAnimationEntry[] battleAnimation = new CombatantBattleAnimationEntry[0];

		/// <summary>
		/// Creates a new animation system.
		/// </summary>
		public CombatantAnimationSystem()
		{
		}

		/// <summary>
		/// Gets the animation (state or clip) name of the animation type, null if none is defined.
		/// </summary>
		/// <param name="type">The animation type.</param>
		public virtual string GetAnimationName(AnimationType type)
		{
			for (int i = 0; i < this.animation.Length; i++)
			{
				if (this.animation[i].type.StoredAsset != null && this.animation[i].type.StoredAsset.Settings == type)
				{
					return this.animation[i].name;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the battle animation schematics of the battle animation type to the list.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="type">The battle animation type.</param>
		/// <param name="list">The list.</param>
		public virtual void GetBattleAnimation(Combatant combatant, BattleAnimationType type, ref List<KeyValuePair<BattleAnimation, Schematic>> list)
		{
			for (int i = 0; i < this.battleAnimation.Length; i++)
			{
				if (this.battleAnimation[i].type == type)
				{
					this.battleAnimation[i].animation.GetBattleAnimation(combatant, ref list);
				}
			}
		}

		/// <summary>
		/// Gets the audio clip of the sound type, null if none is defined.
		/// </summary>
		/// <param name="soundType">The sound type.</param>
		public virtual AudioClip GetAudioClip(SoundTypeAsset soundType)
		{
			for (int i = 0; i < this.sound.Length; i++)
			{
				if (this.sound[i].type.StoredAsset == soundType)
				{
					return this.sound[i].audioClip.StoredAsset;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The animation of an animation type.
	/// </summary>
	public class CombatantAnimationEntry : BaseData
	{
		/// <summary>
		/// The animation type.
		/// </summary>
		public AssetSelection<AnimationTypeAsset> type = new AssetSelection<AnimationTypeAsset>();

		/// <summary>
		/// The Animator state or Animation clip name.
		/// </summary>
		[EditorHelp("Name", "The name of the Animator state or Animation clip that is played.", "")]
		public string name = "";

		/// <summary>
		/// Creates a new animation entry.
		/// </summary>
		public CombatantAnimationEntry()
		{
		}
	}

	/// <summary>
	/// The audio clip of a sound type.
	/// </summary>
	public class CombatantSoundEntry : BaseData
	{
		/// <summary>
		/// The sound type.
		/// </summary>
		public AssetSelection<SoundTypeAsset> type = new AssetSelection<SoundTypeAsset>();

		/// <summary>
		/// The audio clip.
		/// </summary>
		public AssetSource<AudioClip> audioClip = new AssetSource<AudioClip>();

		/// <summary>
		/// Creates a new sound entry.
		/// </summary>
		public CombatantSoundEntry()
		{
		}
	}

	/// <summary>
	/// The battle animation of a battle animation type.
	/// </summary>
	public class CombatantBattleAnimationEntry : BaseData
	{
		/// <summary>
		/// The battle animation type.
		/// </summary>
		[EditorHelp("Type", "Select the battle animation type.", "")]
		public BattleAnimationType type = BattleAnimationType.None;

		/// <summary>
		/// The battle animation.
		/// </summary>
		public BattleAnimationSetting animation = new BattleAnimationSetting();

		/// <summary>
		/// Creates a new battle animation entry.
		/// </summary>
		public CombatantBattleAnimationEntry()
		{
		}
	}
}

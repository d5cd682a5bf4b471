using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant animations: plays the animations and sounds of a combatant's animation system on its
	/// game object (Animator states, or Animation clips without an Animator).
	/// </summary>
	public class CombatantAnimations
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The Animator of the combatant's game object, null if none.
		/// </summary>
		protected Animator animator;

		/// <summary>
		/// The Animation of the combatant's game object, null if none.
		/// </summary>
		protected Animation animation;

		/// <summary>
		/// The names of the playing animations.
		/// </summary>
		protected List<string> playing = new List<string>();

		/// <summary>
		/// The animations are updated in the next tick.
		/// </summary>
		protected bool markUpdate = false;

		/// <summary>
		/// Creates the animation handler of the combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantAnimations(Combatant owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Finds the Animator and Animation of the combatant's (new) game object.
		/// </summary>
		public virtual void UpdateGameObject()
		{
			GameObject gameObject = this.owner.GameObject;
			this.animator = gameObject != null ? gameObject.GetComponentInChildren<Animator>() : null;
			this.animation = gameObject != null ? gameObject.GetComponentInChildren<Animation>() : null;
			this.playing.Clear();
			this.UpdateAnimations();
		}

		/// <summary>
		/// Marks the animations for an update in the next tick (e.g. after equipment changed the animations).
		/// </summary>
		public virtual void UpdateAnimations()
		{
			this.markUpdate = true;
		}

		/// <summary>
		/// Plays the animation of the animation type (if the animation system defines one).
		/// </summary>
		/// <param name="type">The animation type.</param>
		/// <returns>If an animation was played and its length.</returns>
		public virtual PlayedAnimation Play(AssetSelection<AnimationTypeAsset> type)
		{
			return type != null ? this.Play(type.StoredAsset) : new PlayedAnimation();
		}

		/// <summary>
		/// Plays the animation of the animation type (if the animation system defines one).
		/// </summary>
		/// <param name="type">The animation type asset.</param>
		/// <returns>If an animation was played and its length.</returns>
		public virtual PlayedAnimation Play(AnimationTypeAsset type)
		{
			return type != null ? this.Play(type.Settings) : new PlayedAnimation();
		}

		/// <summary>
		/// Plays the animation of the animation type (if the animation system defines one).
		/// </summary>
		/// <param name="type">The animation type.</param>
		/// <returns>If an animation was played and its length.</returns>
		public virtual PlayedAnimation Play(AnimationType type)
		{
			PlayedAnimation played = new PlayedAnimation();
			string name = this.owner.Object.AnimationSystem.GetAnimationName(type);
			if (string.IsNullOrEmpty(name))
			{
				return played;
			}
			if (this.animator != null)
			{
				this.animator.Play(name);
				if (this.animator.runtimeAnimatorController != null)
				{
					foreach (AnimationClip clip in this.animator.runtimeAnimatorController.animationClips)
					{
						if (clip != null && clip.name == name)
						{
							played.length = clip.length;
						}
					}
				}
			}
			else if (this.animation != null &&
				this.animation.Play(name))
			{
				played.length = this.animation[name].length;
			}
			else
			{
				return played;
			}
			played.played = true;
			if (!this.playing.Contains(name))
			{
				this.playing.Add(name);
			}
			return played;
		}

		/// <summary>
		/// Stops all playing animations.
		/// </summary>
		public virtual void StopAll()
		{
			if (this.animation != null)
			{
				this.animation.Stop();
			}
			this.playing.Clear();
		}

		/// <summary>
		/// Gets the audio clip of the sound type (from the animation system), null if none.
		/// </summary>
		/// <param name="soundType">The sound type.</param>
		public virtual AudioClip GetAudioClip(AssetSelection<SoundTypeAsset> soundType)
		{
			return soundType != null && soundType.StoredAsset != null ?
				this.owner.Object.AnimationSystem.GetAudioClip(soundType.StoredAsset) : null;
		}

		/// <summary>
		/// Update every frame: marked updates find the game object's animation components again.
		/// </summary>
		public virtual void Tick()
		{
			if (this.markUpdate)
			{
				this.markUpdate = false;
				if (this.animator == null && this.animation == null && this.owner.GameObject != null)
				{
					this.UpdateGameObject();
				}
			}
			if (this.animation != null)
			{
				for (int i = this.playing.Count - 1; i >= 0; i--)
				{
					if (!this.animation.IsPlaying(this.playing[i]))
					{
						this.playing.RemoveAt(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// An animation played by a combatant's animations: if it was played and the length of its animation.
	/// </summary>
	public struct PlayedAnimation
	{
		/// <summary>
		/// True, if an animation was played.
		/// </summary>
		public bool played;

		/// <summary>
		/// The length of the played animation (in seconds).
		/// </summary>
		public float length;
	}
}

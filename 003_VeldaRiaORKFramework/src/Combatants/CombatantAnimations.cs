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
		/// <returns>True, if an animation was played.</returns>
		public virtual bool Play(AssetSelection<AnimationTypeAsset> type)
		{
			return type != null && this.Play(type.StoredAsset);
		}

		/// <summary>
		/// Plays the animation of the animation type (if the animation system defines one).
		/// </summary>
		/// <param name="type">The animation type asset.</param>
		/// <returns>True, if an animation was played.</returns>
		public virtual bool Play(AnimationTypeAsset type)
		{
			return type != null && this.Play(type.Settings);
		}

		/// <summary>
		/// Plays the animation of the animation type (if the animation system defines one).
		/// </summary>
		/// <param name="type">The animation type.</param>
		/// <returns>True, if an animation was played.</returns>
		public virtual bool Play(AnimationType type)
		{
			string name = this.owner.Object.AnimationSystem.GetAnimationName(type);
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			if (this.animator != null)
			{
				this.animator.Play(name);
			}
			else if (this.animation != null)
			{
				this.animation.Play(name);
			}
			else
			{
				return false;
			}
			if (!this.playing.Contains(name))
			{
				this.playing.Add(name);
			}
			return true;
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
}

using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The audio and prefab an action hands to the damage dealers it activates.
	/// </summary>
	public class DamageDealerActivation : BaseData
	{
		[EditorHelp("Add Audio", "The damage dealers play audio when dealing damage.", "")]
		public bool addAudio = false;

		[EditorHelp("Use Sound Type", "A sound type of the user is played.", "")]
		[EditorCondition("addAudio", true)]
		public bool useSoundType = false;

		[EditorHelp("Sound Type", "The sound type played.", "")]
		[EditorCondition("useSoundType", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<SoundTypeAsset> soundType;

		[EditorHelp("Audio Clip", "The audio clip played.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSource<AudioClip> audioClip = new AssetSource<AudioClip>();

		[EditorHelp("Audio Settings", "How the audio is played.", "")]
		[EditorEndCondition]
		[EditorAutoInit]
		public PlayAudioSettings audio;

		[EditorHelp("Add Prefab", "The damage dealers spawn a prefab when dealing damage.", "")]
		public bool addPrefab = false;

		[EditorHelp("Prefab", "The prefab spawned at the damaged object.", "")]
		[EditorCondition("addPrefab", true)]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		[EditorHelp("Mount Prefab", "The prefab is mounted on the damaged object.", "")]
		public bool mountPrefab = false;

		[EditorHelp("Destroy After (s)", "The time after which the prefab is destroyed, 0 keeps it.", "")]
		[EditorEndCondition]
		public float destroyAfter = 0;

		/// <summary>
		/// Creates new activation settings.
		/// </summary>
		public DamageDealerActivation()
		{
		}

		/// <summary>
		/// Hands the audio and prefab to a damage dealer.
		/// </summary>
		/// <param name="dealer">The damage dealer.</param>
		/// <param name="user">The user of the action.</param>
		public virtual void Add(DamageDealer dealer, Combatant user)
		{
			this.AddAudio(dealer, user);
			this.AddPrefab(dealer);
		}

		/// <summary>
		/// Hands the audio to a damage dealer.
		/// </summary>
		/// <param name="dealer">The damage dealer.</param>
		/// <param name="user">The user of the action.</param>
		public virtual void AddAudio(DamageDealer dealer, Combatant user)
		{
			if (this.addAudio)
			{
				if (this.useSoundType)
				{
					dealer.SetAudioClip(user.Animations.GetAudioClip(this.soundType), this.audio);
				}
				else
				{
					dealer.SetAudioClip(this.audioClip.StoredAsset, this.audio);
				}
			}
		}

		/// <summary>
		/// Hands the prefab to a damage dealer.
		/// </summary>
		/// <param name="dealer">The damage dealer.</param>
		public virtual void AddPrefab(DamageDealer dealer)
		{
			if (this.addPrefab)
			{
				dealer.SetPrefab(this.prefab.StoredAsset, this.mountPrefab, this.destroyAfter, -1);
			}
		}
	}
}

using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A damage dealer: while activated with an action, damage zones it touches are damaged by
	/// the action (e.g. a weapon's collider hitting a combatant).
	/// </summary>
	public class DamageDealer : MonoBehaviour
	{
		/// <summary>
		/// The settings of the damage dealer.
		/// </summary>
		public DamageDealerSettings settings = new DamageDealerSettings();

		/// <summary>
		/// The action dealing damage.
		/// </summary>
		protected BaseAction action;

		/// <summary>
		/// Damage is dealt.
		/// </summary>
		protected bool damageActive = false;

		/// <summary>
		/// The time after which the damage dealer deactivates itself, -1 for never.
		/// </summary>
		protected float autoDeactivateAfter = -1;

		/// <summary>
		/// The time left until the damage dealer deactivates itself.
		/// </summary>
		protected float deactivateTimeout = -1;

		/// <summary>
		/// The audio clip played when damage is dealt.
		/// </summary>
		protected AudioClip audioClip;

		/// <summary>
		/// The sound type of the target played when damage is dealt.
		/// </summary>
		protected AssetSelection<SoundTypeAsset> soundType;

		/// <summary>
		/// The audio settings used when damage is dealt.
		/// </summary>
		protected PlayAudioSettings audioSettings;

		/// <summary>
		/// The prefab spawned when damage is dealt.
		/// </summary>
		protected GameObject prefab;

		/// <summary>
		/// The prefab is mounted on the damaged object.
		/// </summary>
		protected bool mountPrefab = false;

		/// <summary>
		/// The time after which the spawned prefab is destroyed (0 keeps it).
		/// </summary>
		protected float prefabAfter = 0;

		/// <summary>
		/// The zones damaged by the current activation (each only once).
		/// </summary>
		protected List<IDamageZone> damaged = new List<IDamageZone>();

		/// <summary>
		/// The action dealing damage, or null.
		/// </summary>
		public BaseAction Action
		{
			get { return this.action; }
		}

		/// <summary>
		/// Damage is dealt.
		/// </summary>
		public bool DamageActive
		{
			get { return this.settings.alwaysOn || this.damageActive; }
		}

		/// <summary>
		/// Sets the action dealing damage; the audio and prefab of a previous action are removed.
		/// </summary>
		/// <param name="action">The action, null to remove it.</param>
		public virtual void SetAction(BaseAction action)
		{
			if (this.action != action)
			{
				this.action = action;
				this.audioClip = null;
				this.soundType = null;
				this.audioSettings = null;
				this.prefab = null;
				this.damaged.Clear();
			}
		}

		/// <summary>
		/// Activates or deactivates dealing damage.
		/// </summary>
		/// <param name="active">Active or not.</param>
		public virtual void SetDamageActive(bool active)
		{
			this.damageActive = active;
			this.damaged.Clear();
			this.deactivateTimeout = active ? this.autoDeactivateAfter : -1;
		}

		/// <summary>
		/// The damage dealer deactivates itself after a time once activated.
		/// </summary>
		/// <param name="time">The time in seconds.</param>
		public virtual void AutoDeactivateAfter(float time)
		{
			this.autoDeactivateAfter = time;
			if (this.damageActive)
			{
				this.deactivateTimeout = time;
			}
		}

		/// <summary>
		/// Checks if one of the tags activates the damage dealer.
		/// </summary>
		/// <param name="tags">The tags.</param>
		/// <returns><c>true</c> if a tag matches.</returns>
		public virtual bool CheckTags(string[] tags)
		{
			if (tags != null)
			{
				for (int i = 0; i < tags.Length; i++)
				{
					for (int j = 0; j < this.settings.activationTag.Length; j++)
					{
						if (this.settings.activationTag[j] == tags[i])
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the audio clip played when damage is dealt.
		/// </summary>
		/// <param name="clip">The audio clip.</param>
		/// <param name="audio">The audio settings.</param>
		public virtual void SetAudioClip(AudioClip clip, PlayAudioSettings audio)
		{
			this.audioClip = clip;
			this.soundType = null;
			this.audioSettings = audio;
		}

		/// <summary>
		/// Sets the sound type of the damaged combatant played when damage is dealt.
		/// </summary>
		/// <param name="type">The sound type.</param>
		/// <param name="audio">The audio settings.</param>
		public virtual void SetAudioType(AssetSelection<SoundTypeAsset> type, PlayAudioSettings audio)
		{
			this.soundType = type;
			this.audioClip = null;
			this.audioSettings = audio;
		}

		/// <summary>
		/// Sets the prefab spawned when damage is dealt.
		/// </summary>
		/// <param name="prefab">The prefab.</param>
		/// <param name="mount">The prefab is mounted on the damaged object.</param>
		/// <param name="after">The time after which the prefab is destroyed, 0 keeps it.</param>
		/// <param name="stopAfter">The time after which particles stop, -1 for never.</param>
		public virtual void SetPrefab(GameObject prefab, bool mount, float after, float stopAfter)
		{
			this.prefab = prefab;
			this.mountPrefab = mount;
			this.prefabAfter = after;
		}

		/// <summary>
		/// Counts down the auto deactivation.
		/// </summary>
		protected virtual void Update()
		{
			if (this.deactivateTimeout > 0)
			{
				this.deactivateTimeout -= Time.deltaTime;
				if (this.deactivateTimeout <= 0)
				{
					this.SetDamageActive(false);
				}
			}
		}

		/// <summary>
		/// Damages the damage zones of a touched object.
		/// </summary>
		/// <param name="other">The touched collider.</param>
		protected virtual void OnTriggerEnter(Collider other)
		{
			this.DealDamage(other.gameObject);
		}

		/// <summary>
		/// Damages the damage zones of an object with the action, each zone once per activation.
		/// </summary>
		/// <param name="target">The object.</param>
		/// <returns><c>true</c> if a zone was damaged.</returns>
		public virtual bool DealDamage(GameObject target)
		{
			bool dealt = false;
			if (this.DamageActive && this.action != null && target != null)
			{
				IDamageZone[] zones = target.GetComponentsInParent<IDamageZone>();
				for (int i = 0; i < zones.Length; i++)
				{
					if (!this.damaged.Contains(zones[i]))
					{
						this.damaged.Add(zones[i]);
						zones[i].Damage(this.action);
						dealt = true;
					}
				}
				if (dealt)
				{
					this.SpawnPrefab(target);
				}
			}
			return dealt;
		}

		/// <summary>
		/// Spawns the prefab at the damaged object.
		/// </summary>
		/// <param name="target">The damaged object.</param>
		protected virtual void SpawnPrefab(GameObject target)
		{
			if (this.prefab != null)
			{
				GameObject instance = Instantiate(this.prefab, target.transform.position, target.transform.rotation);
				if (this.mountPrefab)
				{
					instance.transform.SetParent(target.transform, true);
				}
				if (this.prefabAfter > 0)
				{
					Destroy(instance, this.prefabAfter);
				}
			}
		}
	}

	/// <summary>
	/// The settings of a damage dealer.
	/// </summary>
	public class DamageDealerSettings : BaseData
	{
		[EditorHelp("Always On", "The damage dealer always deals damage while it has an action.", "")]
		public bool alwaysOn = false;

		[EditorHelp("Auto Activate", "The damage dealer is activated automatically by the battle animations of its combatant's actions.", "")]
		public bool autoActivate = true;

		[EditorHelp("Activation Tags", "Actions with one of these tags activate the damage dealer.", "")]
		public string[] activationTag = new string[0];

		[EditorArray("Add Item", "Adds an item that activates the damage dealer.", "", "Remove", "Removes the item.", "", isCopy = true, isMove = true)]
		public AssetSelection<ItemAsset>[] item = new AssetSelection<ItemAsset>[0];

		/// <summary>
		/// Creates new damage dealer settings.
		/// </summary>
		public DamageDealerSettings()
		{
		}

		/// <summary>
		/// Checks if the damage dealer is activated automatically for a combatant's actions.
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <returns><c>true</c> if it is activated automatically.</returns>
		public virtual bool CheckAutoActivate(Combatant user)
		{
			return this.autoActivate && !this.alwaysOn && user != null && !user.Status.IsDead;
		}
	}
}

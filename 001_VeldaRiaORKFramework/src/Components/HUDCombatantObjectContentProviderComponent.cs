/*
 * A standalone HUD content provider whose content is a combatant found from a game object, e.g. on
 * a combatant's own world space canvas. Start registers and updates at once. After that,
 * MarkUpdateContent defers updates to the next Update while the object is active in the hierarchy,
 * and runs them at once otherwise. UpdateContent resolves the combatant through
 * Settings.GetCombatant and initialises with the global control input ID, skipping Init when none
 * is found. The settings are kept out of Unity's serialization and round-tripped through a
 * ComponentDataFile in the serialization callbacks.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Combatant Object (Content Provider)")]
	public class HUDCombatantObjectContentProviderComponent : HUDContentProviderComponent, ISerializationCallbackReceiver
	{
		/// <summary>
		/// Not serialized by Unity directly: OnBeforeSerialize writes it into serialize_setting,
		/// and OnAfterDeserialize reads it back.
		/// </summary>
		[NonSerialized]
		public Settings settings = new Settings();
		
		/// <summary>
		/// Holds data only between the serialization callbacks; it is set to null once it has been
		/// read back into settings.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		protected ComponentDataFile serialize_setting;
		
		/// <summary>
		/// Lets Register and Unregister act only when the state actually changes, so repeated calls
		/// do nothing.
		/// </summary>
		protected bool isRegistered = false;
		protected bool markUpdateContent = false;
		
		
		// MARK: HUDContentProviderComponent
		protected override void Start()
		{
			base.Start();
			this.Register();
			this.UpdateContent();
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.Unregister();
		}
		
		/// <summary>
		/// Marks the HUD content for an update in the next update cycle, or updates it immediately when the game object is inactive.
		/// </summary>
		public virtual void MarkUpdateContent()
		{
			// Update does not run on an inactive object, so a deferred flag would never be
			// cleared; updating immediately keeps the content current.
			if(base.gameObject.activeInHierarchy == true)
			{
				this.markUpdateContent = true;
			}
			else
			{
				this.UpdateContent();
			}
		}
		
		protected virtual void Update()
		{
			if(this.markUpdateContent)
			{
				// The flag is cleared before updating, so a MarkUpdateContent raised during
				// UpdateContent schedules another pass instead of being lost.
				this.markUpdateContent = false;
				this.UpdateContent();
			}
		}
		
		public virtual void UpdateContent()
		{
			var combatant = this.settings.GetCombatant(this.gameObject);
			if(combatant != null)
			{
				base.Init(combatant, Maki.Control.InputID);
			}
		}
		
		// MARK: Events
		protected virtual void PlayerChanged(Combatant newPlayer, Combatant oldPlayer)
		{
			this.MarkUpdateContent();
		}
		
		// MARK: Registration
		public virtual void Register()
		{
			if(this.isRegistered == false)
			{
				this.isRegistered = true;
			}
		}
		
		public virtual void Unregister()
		{
			if(this.isRegistered == true)
			{
				this.isRegistered = false;
			}
		}
		
		// MARK: Serialize
		public virtual void OnBeforeSerialize()
		{
			// Stores the settings under the key "settings"; OnAfterDeserialize reads the same file
			// back.
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings", false);
		}
		
		public virtual void OnAfterDeserialize()
		{
			if(this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				this.serialize_setting = null;
			}
		}
		
		
		[Serializable]
		public class Settings : BaseData
		{
			[EditorLabel("Requires no other HUD content provider and can be used on it's own.\nE.g. use this component to add HUDs on a combatant's game object using a world space canvas.")]
			[EditorHelp("Combatant Game Object", "Select the game object that will be searched for the combatant.\nSearches on the game object itself, it's children and parent objects (in that order).\nIf left empty, uses the component's game object.")]
			[EditorInfo(allowSceneObjects = true)]
			public GameObject combatantObject;
			
			// MARK: Get
			public virtual Combatant GetCombatant(GameObject gameObject)
			{
				// An explicitly assigned combatant object takes precedence over the component's
				// own game object.
				if(this.combatantObject != null)
				{
					return ORKComponentHelper.GetCombatant(this.combatantObject);
				}
				return ORKComponentHelper.GetCombatant(gameObject);
			}
		}
	}
}

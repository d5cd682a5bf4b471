/*
 * A standalone HUD content provider showing one selected quest, filtered by its status. Start
 * subscribes to the game's quest Changed event and updates at once, and OnDestroy unsubscribes.
 * Each change calls MarkUpdateContent, which defers to the next Update while the object is active
 * and updates at once otherwise. UpdateContent always passes the result of Settings.GetQuest to
 * Init, so a filtered-out quest clears the content. The settings are round-tripped through a
 * ComponentDataFile in the serialization callbacks.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Quest (Content Provider)")]
	public class HUDQuestContentProviderComponent : HUDContentProviderComponent, ISerializationCallbackReceiver
	{
		[NonSerialized]
		public Settings settings = new Settings();
		
		[SerializeField]
		[HideInInspector]
		protected ComponentDataFile serialize_setting;
		
		/// <summary>
		/// Keeps MarkUpdateContent from being added to Quests.Changed twice, which would run it
		/// twice per change, and lets Unregister skip when nothing was added.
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
				// Cleared before updating, so a change raised during UpdateContent marks another
				// pass instead of being lost.
				this.markUpdateContent = false;
				this.UpdateContent();
			}
		}
		
		public virtual void UpdateContent()
		{
			var quest = this.settings.GetQuest();
			// A null quest reinitialises the provider without content, clearing the previous quest.
			base.Init(quest, Maki.Control.InputID);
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
				ORK.Game.Quests.Changed += this.MarkUpdateContent;
				this.isRegistered = true;
			}
		}
		
		public virtual void Unregister()
		{
			if(this.isRegistered == true)
			{
				// Removing the handler on destroy stops the quest list from calling into a
				// destroyed component.
				ORK.Game.Quests.Changed -= this.MarkUpdateContent;
				this.isRegistered = false;
			}
		}
		
		// MARK: Serialize
		public virtual void OnBeforeSerialize()
		{
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings", false);
		}
		
		public virtual void OnAfterDeserialize()
		{
			if(this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				// Set to null once read, so the transient file does not hold the settings after
				// deserialization.
				this.serialize_setting = null;
			}
		}
		
		
		[Serializable]
		public class Settings : BaseData
		{
			[EditorLabel("Requires no other HUD content provider and can be used on it's own.")]
			[EditorHelp("Quest", "Select the quest that will be used.")]
			public AssetSelection<QuestAsset> quest = new AssetSelection<QuestAsset>();
			
			/// <summary>
			/// Applies only when the player's quest list lacks the quest; the other flags filter a
			/// quest the player already has.
			/// </summary>
			[EditorHelp("Show Not Added", "Quests not yet added to the player's quest list will be used.")]
			[EditorTitleLabel("Quest Status Settings"), EditorSeparator]
			public bool showNotAdded = true;
			
			[EditorHelp("Show Inactive", "Inactive quests will be used.", "")]
			public bool showInactive = true;
			
			[EditorHelp("Show Active", "Active quests will be used.", "")]
			public bool showActive = true;
			
			[EditorHelp("Show Finished", "Finished quests will be used.", "")]
			public bool showFinished = true;
						
			[EditorHelp("Show Failed", "Failed quests will be used.", "")]
			public bool showFailed = true;
			
			// MARK: Get
			public virtual Quest GetQuest()
			{
				Quest quest = null;
				// Without a selected asset there is no reference, and GetQuest returns null.
				var reference = this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings : null;
				if(reference != null)
				{
					if(ORK.Game.Quests.HasQuest(reference) == true)
					{
						quest = ORK.Game.Quests.GetQuest(reference);
						// Each status is checked on its own, so any status that is true and
						// switched off drops the quest; e.g. a finished quest with showFinished
						// false gives null.
						if((quest.IsInactive() == true && this.showInactive == false)
							|| (quest.IsActive() == true && this.showActive == false)
							|| (quest.IsFinished() == true && this.showFinished == false)
							|| (quest.IsFailed() == true && this.showFailed == false))
						{
							quest = null;
						}
					}
					else if(this.showNotAdded == true)
					{
						// A quest missing from the player's list is shown as a new Quest built
						// from the reference, not taken from the list; the bool arguments are
						// passed as they stand.
						quest = new Quest(reference, false, true, false, false);
					}
				}
				return quest;
			}
		}
	}
}

/*
 * Supplies a player group combatant as HUD content without reading a parent provider. By default
 * this is the active group's leader, or else the member at a set index. It subscribes to the
 * player handler's player and group change events. While the object is active in the hierarchy,
 * each change only sets a flag that the next Update consumes, so several changes in one frame lead
 * to one refresh. Settings are not serialized by Unity directly: they are packed into a data file
 * before serialization and unpacked after deserialization.
 */
using UnityEngine;
using System;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD player combatant content provider component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Player Combatant (Content Provider)")]
	public class HUDPlayerCombatantContentProviderComponent
		: HUDContentProviderComponent
		, ISerializationCallbackReceiver
	{
		#region fields
		/// <summary>
		/// Live settings. Unity skips this field, and serialize_setting carries its data.
		/// </summary>
		[NonSerialized]
		public Settings settings = 
			new Settings();
		
		/// <summary>
		/// Hidden storage that Unity serializes in place of settings.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		protected ComponentDataFile serialize_setting;
		
		/// <summary>
		/// Guards Register and Unregister, so handlers are added at most once and removed only when
		/// added.
		/// </summary>
		protected bool isRegistered = false;
		/// <summary>
		/// Set by MarkUpdateContent and cleared by Update just before it refreshes.
		/// </summary>
		protected bool markUpdateContent = false;
		#endregion
		
		#region methods
		protected override void Start()
		{
			base.Start();
			
			// Registering before the first refresh lets changes after Start reach this component.
			this.Register();
			this.UpdateContent();
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Unsubscribing stops the player handler from calling into a destroyed component.
			this.Unregister();
		}
		
		public virtual void MarkUpdateContent()
		{
			// An inactive object gets no Update calls, so a flag set now would not be read. In
			// that case the content is refreshed at once.
			if(this.gameObject.activeInHierarchy == true)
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
			if(this.markUpdateContent == true)
			{
				this.markUpdateContent = false;
				this.UpdateContent();
			}
			
		}
		
		public virtual void UpdateContent()
		{
			var combatant = this.settings.GetCombatant();
			if(combatant != null)
			{
				// Input ID comes from the global control, since no parent provider is read. With a
				// null combatant, Init is skipped and the last content stays.
				this.Init(
					combatant,
					Maki.Control.InputID);
			}
		}
		
		protected virtual void PlayerChanged(
			Combatant newPlayer,
			Combatant oldPlayer)
		{
			// Only defers a refresh; neither player argument is used.
			this.MarkUpdateContent();
		}
		
		public virtual void Register()
		{
			if(this.isRegistered == false)
			{
				// Player changes go through PlayerChanged to match the event's two-argument
				// signature, while group changes call MarkUpdateContent directly.
				ORK.Game.PlayerHandler.Changed +=
					this.PlayerChanged;
				ORK.Game.PlayerHandler.GroupChanged +=
					this.MarkUpdateContent;
				
				this.isRegistered = true;
			}
		}
		
		public virtual void Unregister()
		{
			if(this.isRegistered == true)
			{
				ORK.Game.PlayerHandler.Changed -=
					this.PlayerChanged;
				ORK.Game.PlayerHandler.GroupChanged -=
					this.MarkUpdateContent;
				
				this.isRegistered = false;
			}
		}
		#endregion
		
		#region ISerializationCallbackReceiver
		public virtual void OnBeforeSerialize()
		{
			// Writes the current settings into the hidden field just before Unity stores the
			// component.
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings", false);
		}

		public virtual void OnAfterDeserialize()
		{
			if(this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				// Clearing the file after loading leaves settings as the single live copy until
				// the next serialization.
				this.serialize_setting = null;
			}
		}
		#endregion
		
		#region classes
		/// <summary>
		/// Chooses which player group combatant is supplied.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorLabel(
				"Requires no other HUD content provider and can be used on it's own.")]
			
			[EditorHelp(
				"Use Member",
				"Define a member that will be used.\n"
				+"If disabled, the player group's leader will be used.")]
			public bool useDefinedMember = false;
			
			/// <summary>
			/// Read only when useDefinedMember is set.
			/// </summary>
			[EditorHelp(
				"Member Index",
				"The index of the member in the player group.\n"
				+"If the index is higher than the number of group members, "
				+"the first member (usually the player/leader) is used.",
				"")]
			[EditorLimit(0.0f, false)]
			[EditorCondition(
				"useDefinedMember",
				true)]
			public int memberIndex = 0;
			
			/// <summary>
			/// Decides whether memberIndex is looked up among battle members or among all members.
			/// </summary>
			[EditorHelp(
				"Only Battle Group",
				"Only members of the battle group are used.",
				"")]
			[EditorEndCondition]
			public bool onlyBattle = false;
			
			/// <summary>
			/// Returns the leader unless a defined member is used. With onlyBattle set, memberIndex
			/// is passed to BattleMemberAt instead of MemberAt. A null result leaves UpdateContent
			/// without effect.
			/// </summary>
			public virtual Combatant GetCombatant()
			{
				if(this.useDefinedMember == true)
				{
					if(this.onlyBattle == true)
					{
						return ORK.Game.ActiveGroup.BattleMemberAt(this.memberIndex);
					}
					else
					{
						return ORK.Game.ActiveGroup.MemberAt(this.memberIndex);
					}
				}
				else
				{
					return ORK.Game.ActiveGroup.Leader;
				}
			}
		}
		#endregion
	}
}

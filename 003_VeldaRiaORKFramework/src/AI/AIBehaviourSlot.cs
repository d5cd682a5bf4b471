using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// A combatant's AI behaviour slot: holds the equipped AI behaviour.
	/// </summary>
	public class AIBehaviourSlot : IContent
	{
		/// <summary>
		/// The combatant owning the slot.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The index of the slot.
		/// </summary>
		protected int index = 0;

		/// <summary>
		/// The equipped AI behaviour, <c>null</c> if empty.
		/// </summary>
		protected AIBehaviourShortcut equipped;

		/// <summary>
		/// Creates a slot of a combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		/// <param name="index">The index of the slot.</param>
		public AIBehaviourSlot(Combatant owner, int index)
		{
			this.owner = owner;
			this.index = index;
		}

		/// <summary>
		/// The combatant owning the slot.
		/// </summary>
		public Combatant Owner
		{
			get { return this.owner; }
		}

		/// <summary>
		/// The index of the slot.
		/// </summary>
		public int Index
		{
			get { return this.index; }
			set { this.index = value; }
		}

		/// <summary>
		/// The equipped AI behaviour, <c>null</c> if empty.
		/// </summary>
		public AIBehaviourShortcut AIBehaviour
		{
			get { return this.equipped; }
			set
			{
				if (this.equipped != value)
				{
					this.equipped = value;
					this.owner.UI.FireChanged();
				}
			}
		}

		/// <summary>
		/// A AI behaviour is equipped.
		/// </summary>
		public bool Equipped
		{
			get { return this.equipped != null; }
		}

		/// <summary>
		/// The slot is blocked, nothing can be equipped or unequipped.
		/// </summary>
		public bool Blocked
		{
			get;
			set;
		}

		/// <summary>
		/// The slot is highlighted.
		/// </summary>
		public bool IsHighlighted
		{
			get { return ORK.Game.Previews.HighlightedAIBehaviourSlot == this; }
		}

		/// <summary>
		/// Marks the slot as the highlighted slot.
		/// </summary>
		public virtual void SetHighlighted()
		{
			ORK.Game.Previews.HighlightedAIBehaviourSlot = this;
		}

		/// <summary>
		/// The content shown for the slot: the equipped AI behaviour, or the empty slot content.
		/// </summary>
		protected virtual IContent Content
		{
			get
			{
				if (this.equipped != null)
				{
					return this.equipped;
				}
				return ORK.AIBehaviours.emptyContent;
			}
		}

		/// <summary>
		/// The index of the slot.
		/// </summary>
		public int ID
		{
			get { return this.index; }
		}

		/// <summary>
		/// The name of the slot's content.
		/// </summary>
		public string GetName()
		{
			return this.Content.GetName();
		}

		/// <summary>
		/// The short name of the slot's content.
		/// </summary>
		public string GetShortName()
		{
			return this.Content.GetShortName();
		}

		/// <summary>
		/// The description of the slot's content.
		/// </summary>
		public string GetDescription()
		{
			return this.Content.GetDescription();
		}

		/// <summary>
		/// The icon of the slot's content.
		/// </summary>
		public Sprite GetIconSprite()
		{
			return this.Content.GetIconSprite();
		}

		/// <summary>
		/// The icon texture of the slot's content.
		/// </summary>
		public Texture GetIconTexture()
		{
			return this.Content.GetIconTexture();
		}

		/// <summary>
		/// The icon text code of the slot's content.
		/// </summary>
		public string GetIconTextCode()
		{
			return this.Content.GetIconTextCode();
		}

		/// <summary>
		/// A custom content of the slot's content.
		/// </summary>
		/// <param name="contentKey">The key of the custom content.</param>
		public string GetCustomContent(string contentKey)
		{
			return this.Content.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Equips a AI behaviour in this slot.
		/// </summary>
		/// <param name="shortcut">The AI behaviour.</param>
		public virtual void Equip(AIBehaviourShortcut shortcut)
		{
			if (!this.Blocked && shortcut != null)
			{
				this.owner.AI.EquipAIBehaviourAccess(shortcut.Setting, this.index, true, true, true);
			}
		}

		/// <summary>
		/// Unequips the AI behaviour of this slot.
		/// </summary>
		public virtual void Unequip()
		{
			if (!this.Blocked && this.Equipped)
			{
				this.owner.AI.UnequipAIBehaviourSlotAccess(this.index, true, true);
			}
		}
	}
}

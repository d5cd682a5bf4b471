using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut wrapper.
	/// </summary>
	public class DragShortcutWrapper : IContent, ITypeContent, IPortraitContent
    {
    	//references
		protected IShortcut shortcut;
		/// <summary>
		/// Assumed non-null: IsActive, IsUseable and ClickUse read members of the user without a
		/// null check.
		/// </summary>
		protected Combatant user;
		
		//slots
		protected ShortcutSlotOrigin slotOrigin;
		protected InventoryContainerSlotOrigin containerOrigin;
		/// <summary>
		/// -1 means no AI slot; any value above -1 marks the wrapper as an AI slot.
		/// </summary>
		protected int aiSlot = -1;

		//checks
		protected bool isUseable = false;
		/// <summary>
		/// Time in real seconds after which IsUseable recomputes its cached result; starting at 0
		/// forces a check on the first read.
		/// </summary>
		protected float useableTimestamp = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.DragShortcutWrapper"/> class.
		/// </summary>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="user">Combatant that has the shortcut.</param>
		public DragShortcutWrapper(IShortcut shortcut, Combatant user)
		{
			// Ability link shortcuts are unwrapped so every later check, use and equality compares
			// the linked shortcut itself.
			this.shortcut = shortcut is AbilityLinkShortcut ? ((AbilityLinkShortcut)shortcut).Shortcut : shortcut;
			this.user = user;
		}
		
		/// <summary>
		/// Gets the shortcut.
		/// </summary>
		/// <value>The shortcut.</value>
		public virtual IShortcut Shortcut
		{
			get
		    {
		        return this.shortcut;
		    }
		}

		/// <summary>
		/// Gets the combatant.
		/// </summary>
		/// <value>The combatant.</value>
		public virtual Combatant User
		{
			get
			{
				return this.user;
			}
		}

		/// <summary>
		/// Gets or sets the ai slot.
		/// </summary>
		/// <value>The ai slot.</value>
		/// <remarks>
		/// If the value is > -1, then the slot is an AI slot
		/// </remarks>
		public virtual int AISlot
		{
			get
			{
				return this.aiSlot;
			}
			set
			{
				this.aiSlot = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the inventory container slot origin.
		/// </summary>
		/// <value>The inventory container slot.</value>
		public virtual InventoryContainerSlotOrigin InventoryContainerSlot
		{
			get
			{
				return this.containerOrigin;
			}
			set
			{
				this.containerOrigin = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the origin slot.
		/// </summary>
		/// <value>The origin slot.</value>
		public virtual ShortcutSlotOrigin SlotOrigin
		{
			get
			{
				return this.slotOrigin;
			}
			set
			{
				this.slotOrigin = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the shortcut is highlighted.
		/// </summary>
		/// <value><c>true</c> if highlighted; otherwise, <c>false</c>.</value>
		public bool IsHighlighted
		{
		    get
		    {
		        return ORK.Game.Previews.HighlightedShortcutSlot.Is(this.slotOrigin);
		    }
		}

		/// <summary>
		/// Gets a value indicating whether the shortcut is selected and active.
		/// </summary>
		/// <value><c>true</c> if is active; otherwise, <c>false</c>.</value>
		public bool IsActive
		{
		    get
		    {
		        // Reference comparison; a null shortcut is never active even if the user has no
		        // active shortcut.
		        return this.shortcut != null && this.user.Shortcuts.Active == this.shortcut;
		    }
		}

		/// <summary>
		/// Gets a value indicating whether the shortcut is useable.
		/// </summary>
		/// <value><c>true</c> if is useable; otherwise, <c>false</c>.</value>
		public bool IsUseable
		{
			get
			{
				// Throttles the costly use checks to once per hudCheckTimeout. For example, with a
				// timeout of 0.5 a read at 10.0 s caches the result until 10.5 s. Real time is
				// used, so pausing time scale does not stop rechecks.
				if (this.useableTimestamp < Time.realtimeSinceStartup)
				{
					this.useableTimestamp = Time.realtimeSinceStartup+ORK.ShortcutSettings.hudCheckTimeout;
					if (this.shortcut == null)
					{
						// An empty slot reports as useable, so HUD slots without a shortcut are
						// not drawn as blocked.
						this.isUseable = true;
					}
					else if (this.slotOrigin != null && !this.slotOrigin.IsAvailable)
					{
						this.isUseable = false;
					}
					else if (this.shortcut is AbilityShortcut)
					{
						var ability = (AbilityShortcut)this.shortcut;
                        // Abilities not useable anywhere are passives; they count as useable only
                        // if they can be toggled by this user.
                        if (ability.IsUseable(UseableIn.None))
                        {
                            this.isUseable = ability.IsPassiveToggleable && ability.CanPassiveToggle(this.user);
                        }
                        else
                        {
                            // An active ability also needs at least one possible target, not just
                            // enough resources.
                            this.isUseable = ability.CanUse(this.user, true, true) && 
                                ability.HasPossibleTargets(this.user, null);
                        }
                    }
                    else if (this.shortcut is ItemShortcut)
                    {
						this.isUseable = this.shortcut.CanUse(this.user, true, true)
							&& ((ItemShortcut)this.shortcut).HasPossibleTargets(this.user, null);
					}
					else
					{
						this.isUseable = this.shortcut.CanUse(this.user, true, true);
					}
				}
				// Between rechecks this returns the cached value, which may lag behind a state
				// change by up to the timeout.
				return this.isUseable;
			}
		}
		
		//wrapper functions
		
		/// <summary>
		/// ID of the shortcut.
		/// </summary>
		/// <returns>ID.</returns>
		public virtual int ID
		{
			get
			{
				// -1 stands for an empty wrapper.
				return this.shortcut != null ? this.shortcut.ID : -1;
			}
		}

		/// <summary>
		/// Name of the shortcut.
		/// </summary>
		/// <returns>Name.</returns>
		public virtual string GetName()
		{
			return this.shortcut != null ? this.shortcut.GetName() : "";
		}

		/// <summary>
		/// Short name of the shortcut.
		/// </summary>
		/// <returns>Short name.</returns>
		public virtual string GetShortName()
		{
			return this.shortcut != null ? this.shortcut.GetShortName() : "";
		}

		/// <summary>
		/// Description of the shortcut.
		/// </summary>
		/// <returns>Description.</returns>
		public virtual string GetDescription()
		{
			return this.shortcut != null ? this.shortcut.GetDescription() : "";
		}
		
		/// <summary>
		/// Icon sprite of the shortcut.
		/// </summary>
		/// <returns>Icon sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.shortcut != null ? this.shortcut.GetIconSprite() : null;
		}

		/// <summary>
		/// Icon texture of the shortcut.
		/// </summary>
		/// <returns>Icon texture.</returns>
		public virtual Texture GetIconTexture()
		{
			return this.shortcut != null ? this.shortcut.GetIconTexture() : null;
		}

		/// <summary>
		/// Icon text animation code of the shortcut.
		/// </summary>
		/// <returns>Icon text code.</returns>
		public virtual string GetIconTextCode()
		{
			return this.shortcut != null ? this.shortcut.GetIconTextCode() : "";
		}
		
		/// <summary>
		/// Custom content of the shortcut.
		/// </summary>
		/// <returns>Customs content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.shortcut != null ? this.shortcut.GetCustomContent(contentKey) : "";
		}
		
		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <returns>The type.</returns>
		public virtual IContent GetTypeContent()
		{
	        return TypeContentHelper.Get(this.shortcut);
		}
		
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
	        return this.shortcut != null ? this.shortcut.GetPortrait(portraitType) : null;
		}

		/// <summary>
		/// Use the shortcut on the given combatant target.
		/// </summary>
		/// <returns><c>true</c>, if the shortcut will be used, <c>false</c> otherwise.</returns>
		/// <param name="target">Target of the shortcut.</param>
		/// <param name="animate">If set to <c>true</c> the action is animated.</param>
		/// <remarks>
		/// The using combatant will be the one that has this shortcut.
		/// </remarks>
		public bool UseOn(Combatant target, bool animate)
		{
	        // A kept shortcut of a slot that isn't available (e.g. its item is gone) isn't used.
	        if (this.shortcut != null && (this.slotOrigin == null || this.slotOrigin.IsAvailable))
			{
	            // For group targets the target must be in the possible target list and the whole
	            // group is passed on; otherwise only the given target is used.
	            var targets = new System.Collections.Generic.List<Combatant>();
				var selectionSettings = TargetSelectionSettings.Get(this.shortcut);
				if (selectionSettings != null && selectionSettings.IsGroupTarget())
				{
					selectionSettings.GetPossibleTargets(ref targets, this.user, null, this.shortcut as IVariableSource);
					if (!targets.Contains(target))
					{
						// A target outside the possible group is rejected before any action is
						// started.
						return false;
					}
				}
				else
				{
					targets.Add(target);
				}
	            return ORK.Access.Action.UseShortcut(this.shortcut, this.user, targets, animate);
	        }
	        return false;
		}

		/// <summary>
		/// Auto use the shortcut.
		/// </summary>
		/// <returns><c>true</c>, if the shortcut will be used, <c>false</c> otherwise.</returns>
		public bool AutoUse()
		{
	        // A kept shortcut of a slot that isn't available (e.g. its item is gone) isn't used.
	        if (this.slotOrigin != null && !this.slotOrigin.IsAvailable)
	        {
	            return false;
	        }
	        else if (this.shortcut is AbilityShortcut)
	        {
	            return ((AbilityShortcut)this.shortcut).AutoUse(this.user);
	        }
	        else if (this.shortcut is ItemShortcut)
	        {
	            return ((ItemShortcut)this.shortcut).AutoUse(this.user);
	        }
	        return false;
		}
		
    	/// <summary>
		/// Does the action when the shortcut button is clicked.
		/// </summary>
		public bool ClickUse(IUIBase origin)
		{
	        if (this.shortcut != null)
			{
	            // A second click on the already active shortcut turns it off instead of using it
	            // again when the setting allows it.
	            if (ORK.ShortcutSettings.deactivateOn2ndCall 
	                && this.user.Shortcuts.Active == this.shortcut)
	            {
	                this.user.Shortcuts.DisableActive();
	                return true;
	            }
	            
				// Only the slot's availability and the basic use check run here; the cached
				// IsUseable result is not consulted, so a click is never blocked by a stale cache.
				if ((this.slotOrigin == null || this.slotOrigin.IsAvailable) &&
					this.shortcut.CanUse(this.user, true, true))
	            {
	                if (this.shortcut is AbilityShortcut)
	                {
	                    var ability = (AbilityShortcut)this.shortcut;
	                    // Passive abilities are toggled, not used; a passive that cannot be
	                    // toggled falls through and returns false.
	                    if (ability.IsUseable(UseableIn.None))
	                    {
	                        if (ability.IsPassiveToggleable)
	                        {
	                            ability.TogglePassiveState(this.user);
	                            return true;
	                        }
	                    }
	                    else
	                    {
	                        var selectionSettings = TargetSelectionSettings.Get(this.shortcut);
	                        // Self-targeting skips target selection and uses the shortcut on the
	                        // user right away.
	                        if (selectionSettings != null && selectionSettings.TargetSelf())
	                        {
	                            return this.UseOn(this.user, true);
	                        }
	                        if (ability.HasPossibleTargets(this.user, null))
	                        {
	                            if (this.user.Battle.BattleMenu.StartTargetSelection(this.shortcut, false))
	                            {
	                                // The clicked UI is stored so target selection can return to
	                                // it.
	                                this.user.Battle.BattleMenu.targetOriginUI = origin;
	                                return true;
	                            }
	                        }
	                    }
	                }
	                else if (this.shortcut is ItemShortcut)
	                {
	                    var selectionSettings = TargetSelectionSettings.Get(this.shortcut);
	                    if (selectionSettings != null && selectionSettings.TargetSelf())
	                    {
	                        return this.UseOn(this.user, true);
	                    }
	                    if (((ItemShortcut)this.shortcut).HasPossibleTargets(this.user, null))
	                    {
	                        if (this.user.Battle.BattleMenu.StartTargetSelection(this.shortcut, false))
	                        {
	                        	this.user.Battle.BattleMenu.targetOriginUI = origin;
	                            return true;
	                        }
	                    }
	                }
	                else
	                {
	                    // Shortcuts other than abilities and items are used directly on the user
	                    // with no target selection.
	                    return this.UseOn(this.user, true);
	                }
	            }
	        }
			return false;
		}
		
		/// <summary>
		/// Returns null for shortcuts that are neither abilities nor items, and for an empty
		/// wrapper.
		/// </summary>
		public BaseAction GetAction()
		{
	        if (this.shortcut is AbilityShortcut)
	        {
	            return new AbilityAction(this.user, this.shortcut as AbilityShortcut);
	        }
	        else if (this.shortcut is ItemShortcut)
	        {
	            return new ItemAction(this.user, this.shortcut as ItemShortcut);
	        }
	        return null;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode ()
		{
			// The hash is the reference-based one while Equals compares fields, so two equal
			// wrappers can hash differently in hash based collections.
			return base.GetHashCode();
		}

		/// <summary>
		/// Check if the given object is equal.
		/// </summary>
		/// <returns><c>true</c>, equal, <c>false</c> otherwise.</returns>
		/// <param name="obj">Object.</param>
		public override bool Equals(object obj)
		{
	        if (obj is DragShortcutWrapper)
	        {
	            var wrapper = (DragShortcutWrapper)obj;
	            // The cached useable state and the container origin are not compared.
	            return wrapper.user == this.user
	                && wrapper.shortcut == this.shortcut
	                && wrapper.aiSlot == this.aiSlot
	                && wrapper.slotOrigin == this.slotOrigin;
	        }
	        return false;
		}

		/// <summary>
		/// Check equal operator.
		/// </summary>
		/// <param name="wrapper1">First wrapper.</param>
		/// <param name="wrapper2">Second wrapper.</param>
		public static bool operator ==(DragShortcutWrapper wrapper1, DragShortcutWrapper wrapper2)
		{
	        // Null handling uses ReferenceEquals so these operators do not call themselves.
	        if (object.ReferenceEquals(wrapper1, null))
	        {
	            return object.ReferenceEquals(wrapper2, null);
	        }
	        else if (object.ReferenceEquals(wrapper2, null))
	        {
	            return object.ReferenceEquals(wrapper1, null);
	        }

	        return wrapper1.user == wrapper2.user
	                && wrapper1.shortcut == wrapper2.shortcut
	                && wrapper1.aiSlot == wrapper2.aiSlot
	                && wrapper1.slotOrigin == wrapper2.slotOrigin;
		}
		
		/// <summary>
		/// Check not equal operator.
		/// </summary>
		/// <param name="wrapper1">First wrapper.</param>
		/// <param name="wrapper2">Second wrapper.</param>
		public static bool operator !=(DragShortcutWrapper wrapper1, DragShortcutWrapper wrapper2)
		{
	        if (object.ReferenceEquals(wrapper1, null))
	        {
	            return !object.ReferenceEquals(wrapper2, null);
	        }
	        else if (object.ReferenceEquals(wrapper2, null))
	        {
	            return !object.ReferenceEquals(wrapper1, null);
	        }

	        return wrapper1.user != wrapper2.user
	                || wrapper1.shortcut != wrapper2.shortcut
	                || wrapper1.aiSlot != wrapper2.aiSlot
	                || wrapper1.slotOrigin != wrapper2.slotOrigin;
		}
	}
}

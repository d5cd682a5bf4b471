using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Preview selection.
	/// </summary>
	public class PreviewSelection : IContent, ITypeContent, IContentCombatantInfo
	{
		private Combatant user;
		private List<Combatant> targets;
		private List<Combatant> selectedTargets;
		private IPreviewable content;
		private IUIBox boxOrigin;
		private PreviewValues userValues;
		private bool isTooltip = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.PreviewSelection"/> class.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="userValues">User values.</param>
		public PreviewSelection(Combatant user, PreviewValues userValues)
		{
			// A missing user falls back to the active group's leader, so User is set whenever a
			// group leader exists.
			this.user = (user != null) ? user : ORK.Game.ActiveGroup.Leader;
			this.userValues = userValues;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.PreviewSelection"/> class.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="targets">Targets.</param>
		/// <param name="content">Content.</param>
		/// <param name="isTooltip">If set to <c>true</c> is tooltip.</param>
		public PreviewSelection(Combatant user, List<Combatant> targets, IPreviewable content, bool isTooltip)
			: this(user, targets, content, isTooltip, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.PreviewSelection"/> class.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="targets">Targets.</param>
		/// <param name="content">Content.</param>
		/// <param name="isTooltip">If set to <c>true</c> is tooltip.</param>
		/// <param name="boxOrigin">Box origin.</param>
		public PreviewSelection(Combatant user, List<Combatant> targets, IPreviewable content, bool isTooltip, IUIBox boxOrigin)
			: this(user, targets, null, content, isTooltip, boxOrigin)
		{
		}

		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.PreviewSelection"/> class.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="targets">Targets.</param>
		/// <param name="content">Content.</param>
		/// <param name="isTooltip">If set to <c>true</c> is tooltip.</param>
		/// <param name="boxOrigin">Box origin.</param>
		public PreviewSelection(Combatant user, List<Combatant> targets, List<Combatant> selectedTargets, IPreviewable content, bool isTooltip, IUIBox boxOrigin)
		{
			this.user = (user != null) ? user : ORK.Game.ActiveGroup.Leader;
			this.targets = targets;
			this.selectedTargets = selectedTargets;
			this.isTooltip = isTooltip;
			this.boxOrigin = boxOrigin;

			// A shop wrapper is unwrapped, so equality and all content calls use its inner
			// shortcut.
			ShopWrapperShortcut wrapper = content as ShopWrapperShortcut;
			if (wrapper != null)
			{
				this.content = wrapper.Shortcut;
			}
			else
			{
				this.content = content;
			}
		}
		
		/// <summary>
		/// Gets the user.
		/// </summary>
		/// <value>The user.</value>
		public Combatant User
		{
			get
			{
				return this.user;
			}
		}
		
		/// <summary>
		/// Gets the targets.
		/// </summary>
		/// <value>The targets.</value>
		public List<Combatant> Targets
		{
			get
			{
				return this.targets;
			}
		}
		
		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <value>The content.</value>
		public IPreviewable Content
		{
			get
			{
				return this.content;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is tooltip.
		/// </summary>
		/// <value><c>true</c> if this instance is tooltip; otherwise, <c>false</c>.</value>
		public bool IsTooltip
		{
			get
			{
				return this.isTooltip;
			}
		}
		
		/// <summary>
		/// Gets or sets the box origin.
		/// </summary>
		/// <value>The box origin.</value>
		public IUIBox BoxOrigin
		{
			get
			{
				return this.boxOrigin;
			}
			set
			{
				this.boxOrigin = value;
			}
		}
		
		/// <summary>
		/// Gets the user values.
		/// </summary>
		/// <value>The user values.</value>
		public PreviewValues UserValues
		{
			get
			{
				return this.userValues;
			}
		}

		/// <summary>
		/// Determines if the current target exists in the list.
		/// </summary>
		/// <param name="target">Target.</param>
		public bool ContainsTarget(Combatant target)
		{
			// A null target list counts as containing every target.
			return (this.targets == null || this.targets.Contains(target));
		}

		/// <summary>
		/// Determines if the current target has been selected.
		/// </summary>
		/// <param name="target">Target.</param>
		public bool IsSelectedTarget(Combatant target)
		{
			// A null selection list counts as no target being selected.
			return (this.selectedTargets != null && this.selectedTargets.Contains(target));
		}
		
		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public int ID
		{
			get
			{
				return this.content.ID;
			}
		}
		
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName()
		{
			return this.content.GetName();
		}
		
		/// <summary>
		/// Gets the name of the short data.
		/// </summary>
		/// <returns>The name of the short.</returns>
		public string GetShortName()
		{
			return this.content.GetShortName();
		}
		
		/// <summary>
		/// Gets the description of the data.
		/// </summary>
		/// <returns>The description.</returns>
		public string GetDescription()
		{
			return this.content.GetDescription();
		}
		
		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string GetIconTextCode()
		{
			return this.content.GetIconTextCode();
		}
		
		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public Texture GetIconTexture()
		{
			return this.content.GetIconTexture();
		}

		/// <summary>
		/// Gets the texture of the data.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite GetIconSprite()
		{
			return this.content.GetIconSprite();
		}

		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.content.GetCustomContent(contentKey);
		}
		
		/// <summary>
		/// Gets the type content.
		/// </summary>
		/// <returns>The type content.</returns>
		public IContent GetTypeContent()
		{
			return TypeContentHelper.Get(this.content);
		}
		
		/// <summary>
		/// Gets the content for the specified combatant.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="c">Combatant.</param>
		public string GetInfo(Combatant c)
		{
			return CombatantContentHelper.Get(this.content, c);
		}
		
		public override int GetHashCode()
		{
			// Only user and content are hashed; Equals compares more fields, but equal instances
			// always share user and content, so they hash alike.
			int hash = 17;
			hash = hash * 23 + this.user.GetHashCode();
			hash = hash * 23 + this.content.GetHashCode();
			return hash;
		}

		/// <summary>
		/// Compare the target lists.
		/// </summary>
		/// <param name="list">List.</param>
		private bool CompareTargets(List<Combatant> list)
		{
			// Same reference or both null counts as equal; otherwise the order matters, since the
			// lists are compared index by index.
			if (this.targets == list)
			{
				return true;
			}
			
			if (this.targets != null && list != null && this.targets.Count == list.Count)
			{
				for (int i = 0; i < this.targets.Count; i++)
				{
					if (this.targets[i] != list[i])
					{
						return false;
					}
				}
				
				return true;
			}
			return false;
		}

		/// <summary>
		/// Compare the selected target lists.
		/// </summary>
		/// <param name="list">List.</param>
		private bool CompareSelectedTargets(List<Combatant> list)
		{
			if (this.selectedTargets == list)
			{
				return true;
			}
			
			if (this.selectedTargets != null && list != null && this.selectedTargets.Count == list.Count)
			{
				for (int i = 0; i < this.selectedTargets.Count; i++)
				{
					if (this.selectedTargets[i] != list[i])
					{
						return false;
					}
				}
				
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Compares the user values.
		/// </summary>
		/// <param name="other">Other.</param>
		private bool CompareUserValues(PreviewValues other)
		{
			// Equal only when both are null, or both are set and CompareTo reports them as
			// matching.
			if (this.userValues == null)
			{
				return (other == null);
			}
			else if (other == null)
			{
				return (this.userValues == null);
			}
			else
			{
				return this.userValues.CompareTo(other);
			}
		}
		
		/// <summary>
		/// Compares the box origin.
		/// </summary>
		/// <param name="other">Other.</param>
		private bool CompareBoxOrigin(IUIBox other)
		{
			// Box origins compare by reference, and null only equals null.
			if (this.boxOrigin == null)
			{
				return (other == null);
			}
			else if (other == null)
			{
				return (this.boxOrigin == null);
			}
			else
			{
				return (this.boxOrigin == other);
			}
		}
		
		public override bool Equals(System.Object obj)
		{
			if (obj is PreviewSelection)
			{
				PreviewSelection temp = (PreviewSelection) obj;
				
				// Uses the same fields as operator ==, so Equals and == agree.
				return (temp.user == this.user &&
				        temp.content == this.content &&
				        this.CompareTargets(temp.targets) &&
				        this.CompareSelectedTargets(temp.selectedTargets) &&
				        this.CompareUserValues(temp.userValues) &&
				        this.CompareBoxOrigin(temp.boxOrigin));
			}
			return false;
		}
		
		public static bool operator ==(PreviewSelection preview1, PreviewSelection preview2)
		{
			if (System.Object.ReferenceEquals(preview1, null))
			{
				return System.Object.ReferenceEquals(preview2, null);
			}
			else if (System.Object.ReferenceEquals(preview2, null))
			{
				return System.Object.ReferenceEquals(preview1, null);
			}
			
			return (preview1.user == preview2.user &&
			        preview1.content == preview2.content &&
			        preview1.CompareTargets(preview2.targets) &&
			        preview1.CompareSelectedTargets(preview2.selectedTargets) &&
			        preview1.CompareUserValues(preview2.userValues) &&
			        preview1.CompareBoxOrigin(preview2.boxOrigin));
		}
		
		public static bool operator !=(PreviewSelection preview1, PreviewSelection preview2)
		{
			if (System.Object.ReferenceEquals(preview1, null))
			{
				return !System.Object.ReferenceEquals(preview2, null);
			}
			else if (System.Object.ReferenceEquals(preview2, null))
			{
				return !System.Object.ReferenceEquals(preview1, null);
			}
			// The box origin test stands outside the negated group, so any difference in box
			// origin makes the pair unequal.
			return !(preview1.user == preview2.user &&
			         preview1.content == preview2.content &&
			         preview1.CompareTargets(preview2.targets) &&
			         preview1.CompareSelectedTargets(preview2.selectedTargets) &&
			         preview1.CompareUserValues(preview2.userValues)) ||
				!preview1.CompareBoxOrigin(preview2.boxOrigin);
		}
	}
}

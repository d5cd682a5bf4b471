using System;

using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;


namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// Display comparison between current and selected content, mainly for slots and content that will be assigned/equipped.
	/// E.g. the currently equipped equipment and selected equipment of an Equipment menu part.
	/// </summary>
	[EditorSettingInfo("Comparison", "Displays a comparison between current and selected content, " +
	                   "mainly for slots and content that will be assigned/equipped.\n" +
	                   "E.g. the currently equipped equipment and selected equipment of an 'Equipment' menu part.")]
	public class ComparisonMenuPart : BaseMenuPart, IUIBoxControl
	{
		// the current content box
		private IUIBox
			box = null;
		// the selected content box
		private IUIBox
			box2 = null;

		// specifies which checks need to be valid to actually show a comparison of content
		[EditorHelp("Needed", "Either all or only one content checks must be valid.")]
		public Needed needed = Needed.One;

		// content that is valid to display, first compared with the current content and after with the selected content
		[EditorLabel("Add no content checks to display for all content.\n" +
		             "If a content check is added, only content that match one of the checks will be displayed.\n" +
		             "Both current and selected content must fail the checks to not display them.")]
		[EditorArray("Add Content Check", "Adds a type of content that will be valid.", "",
		             "Remove", "Removes this content check.", "",
		             isCopy=true, foldout=true,
		             foldoutText=new string[] {"Content Check",
						"Define the type of content that will be displayed.", ""})]
		public TooltipCheck[] contentCheck = new TooltipCheck[0];

		#region Current

		// configuration for the current content box
		[EditorHelp("UI Box", "Select the UI box used to display the current content.")]
		[EditorFoldout("Current Content", "Displays the current content (e.g. equipment slot from 'Equipment' menu part).")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		// show current content box even if no content is available?
		[EditorHelp("Always Visible", "The current content box will always be visible, even if no content is available.\n" +
		            "If disabled, the current content box will only be displayed if a content is available.")]
		public bool always = false;

		// show current content box even if there is no selected content?
		[EditorHelp("Show Without Comparison", "Show the current content box if no comparison is available " +
		            "(i.e. no selected content is available).")]
		[EditorCondition("always", false)]
		[EditorEndCondition]
		public bool showWithoutComparison = false;
		[EditorEndFoldout]

		// current content description
		public ComparisonContent content = new ComparisonContent();



		#endregion


		#region Selected

		// configuration for the selected content box
		[EditorHelp("UI Box", "Select the UI box used to display the selected content.")]
		[EditorFoldout("Selected Content", "Displays the selected content (e.g. selected equipment from 'Equipment' menu part).")]
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();

		// show selected content box even if no content is available?
		[EditorHelp("Always Visible", "The selected content box will always be visible, even if no content is available.\n" +
		            "If disabled, the selected content box will only be displayed if a content is available.")]
		public bool always2 = false;

		// show selected content box even if there is no current content?
		[EditorHelp("Show Without Comparison", "Show the selected content box if no comparison is available " +
		            "(i.e. no current content is available).")]
		[EditorCondition("always2", false)]
		[EditorEndCondition]
		public bool showWithoutComparison2 = false;
		[EditorEndFoldout]

		// selected content description
		public ComparisonContent content2 = new ComparisonContent();
		#endregion




		#region IUIBoxControl

		public override bool Controlable
		{
			get
			{
				return false;
			}
			set
			{
				// Getter always reports false since the boxes only display content; the setter
				// still forwards the state to any existing box.
				if(this.box is IUIBox)
				{
					this.box.IsControlable = value;
				}
				if(this.box2 is IUIBox)
				{
					this.box2.IsControlable = value;
				}
			}
		}
		public virtual bool Tick(IUIBox origin)
		{
			return false;
		}
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		public virtual void BoxClosed(IUIBox origin)
		{
			if(this.box == origin)
			{
				this.box = null;
			}
			if(this.box2 == origin)
			{
				this.box2 = null;
			}
		}
		public override void Close(bool closeImmediately)
		{
			if(UIBoxSetting.IsActive(this.box))
			{
				if(closeImmediately)
				{
					// Control is cleared before the immediate close so the box does not call
					// BoxClosed back into this part while the reference is being dropped.
					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					// A normal close keeps the reference; it is cleared later in BoxClosed when
					// the box finishes closing.
					this.box.Close();
				}
			}
			if(UIBoxSetting.IsActive(this.box2))
			{
				if(closeImmediately)
				{
					this.box2.Control = null;
					this.box2.CloseImmediately();
					this.box2 = null;
				}
				else
				{
					this.box2.Close();
				}
			}
		}
		public override bool IsFocused()
		{
			return (this.box != null && this.box.IsFocused) ||
				(this.box2 != null && this.box2.IsFocused);
		}
		public virtual void FocusGained(IUIBox origin)
		{
		}
		public virtual void FocusLost(IUIBox origin)
		{
		}
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return false;
		}
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return false;
		}
		public virtual void Accepted(IUIBox origin)
		{
		}
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return false;
		}
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return false;
		}
		public virtual void Canceled(IUIBox origin)
		{
		}
		#endregion




		#region BaseMenuPart
		public override bool IsOpened
		{
			get
			{
				// With the current box always visible, the part only counts as opened once that
				// box is open, unless the selected box is also always visible and already open.
				if(this.always && (this.box == null || !this.box.IsOpen))
				{
					return !this.always2 || (this.box2 != null && this.box2.IsOpen);
				}
				return true;
			}
		}
		public override bool IsClosed
		{
			get
			{
				// Closed only after both boxes have reported BoxClosed or were dropped by an
				// immediate close; a box still fading out keeps this false.
				return (this.box == null && this.box2 == null);
			}
		}
		public override void Refresh()
		{
			this.markRefresh = false;
		}
		public override void Show(MenuScreen s)
		{
			this.screen = s;

			// Skipped when the current box already exists so reopening the screen keeps the last
			// comparison.
			if(this.box == null)
			{
				// Opening the part with no content shows only boxes flagged as always visible; the
				// owning menu part is expected to call Show with content later.
				Show(null, null);
			}
		}
		/// <summary>
		/// The current combatant was changed.
		/// </summary>
		/// <param name="old">The old combatant.</param>
		public override void ChangeCombatant(Combatant old)
		{
			// Only marks for refresh; Refresh itself just clears the flag, so new content arrives
			// through the next Show call.
			MarkRefresh();
		}
		#endregion




		#region Show
		/// <summary>
		/// Show the comparison for the specified current and selected content.
		/// </summary>
		/// <param name="currentContent">Current content.</param>
		/// <param name="selectedContent">Selected content.</param>
		public void Show(IContent currentContent, IContent selectedContent)
		{
			// make sure at least one of the content is valid to display
			if(!TooltipCheck.Check(currentContent, this.contentCheck, this.needed) &&
			   !TooltipCheck.Check(selectedContent, this.contentCheck, this.needed))
			{
				// When neither side passes the content checks, both are cleared so each box falls
				// back to its own visibility rules below; an always-visible box still opens, just
				// without content.
				currentContent = null;
				selectedContent = null;
			}

			// current content
			if(!this.always && (currentContent == null || (!this.showWithoutComparison && selectedContent == null)))
			{
				if(this.box != null)
				{
					this.box.Close();
				}
			}
			else
			{	
				// A box that is closing cannot be reused, so a fresh one is created from the
				// layout; reopening only happens through this path.
				if(this.box == null || this.box.IsClosingOrClosed)
				{
					this.box = this.uiBox.Create();
					if(this.box != null)
					{
						this.box.Control = this;
						// The boxes never take input, which is why the tick and button callbacks
						// below all return false or do nothing.
						this.box.IsControlable = false;
						this.box.InPause = (this.screen != null ? this.screen.pauseGame : false);
					}
				}
				if(this.box != null)
				{
					UIContent message;
					UIContent title;
					UIPortrait portrait;
					// Outside a menu screen the active group's leader is used as the combatant the
					// content is described for.
					this.content.GetContent(this.screen != null ? this.screen.Combatant :
					                        ORK.Game.ActiveGroup.Leader, currentContent,
					                        out message, out title, out portrait);
					this.box.SetPortrait(portrait);
					// The title is passed before the message, the order SetContent takes.
					this.box.SetContent(title, message);
					this.box.Open();
				}
			}

			// selected content
			if(!this.always2 && (selectedContent == null || (!this.showWithoutComparison2 && currentContent == null)))
			{
				if(this.box2 != null)
				{
					this.box2.Close();
				}
			}
			else
			{	
				if(this.box2 == null || this.box2.IsClosingOrClosed)
				{
					this.box2 = this.uiBox2.Create();
					if(this.box2 != null)
					{
						this.box2.Control = this;
						this.box2.IsControlable = false;
						this.box2.InPause = (this.screen != null ? this.screen.pauseGame : false);
					}
				}
				if(this.box2 != null)
				{
					UIContent message;
					UIContent title;
					UIPortrait portrait;
					this.content2.GetContent(this.screen != null ? this.screen.Combatant :
					                         ORK.Game.ActiveGroup.Leader, selectedContent,
					                         out message, out title, out portrait);
					this.box2.SetPortrait(portrait);
					this.box2.SetContent(title, message);
					this.box2.Open();
				}
			}
		}
		#endregion
	}
}

using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;


#pragma warning disable CS0067

namespace VeldaRia.ORKFramework.UI.Parts
{
	[EditorSettingInfoAttribute("Description", "Displays the description of selected menu items.")]
	/// <summary>
	/// Displays the description of selected menu items.
	/// </summary>
	public class DescriptionMenuPart : BaseMenuPart, IUIBoxControl
	{
		/// <summary>
		/// The UI box object.
		/// </summary>
		private IUIBox box;

		/// <summary>
		/// The source UI box object.
		/// </summary>
		private IUIBox source;

		#region Editor Values
		[EditorHelpAttribute("UI Box", 
		                     "Select the UI box used to display the description of a selected " +
		                     "menu item.", 
		                     "")]
		/// <summary>
		/// Select the UI box used to display the description.
		/// </summary>
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		[EditorHelpAttribute("Always Visible",
		                     "The description box will always be visible, even if no description is available.\n" +
		                     "If disabled, the description box will only be displayed if the selected menu item has " +
		                     "a description.",
		                     "")]
		/// <summary>
		/// Always visible. 
		/// </summary>
		public bool always = false;

		[EditorSeparatorAttribute]
		[EditorConditionAttribute("always", false)]
		[EditorHelpAttribute("At Input Position", 
		                     "Display the UI box at the position of the selected input.")]
		/// <summary>
		/// At input position.
		/// </summary>
		public bool atInputPosition = false;
		
		[EditorIndentAttribute]
		[EditorConditionAttribute("atInputPosition", true)]
		[EditorHelpAttribute("Input Anchor", 
		                     "Select the corner/edge of the input that will be used.\n" +
		                     "E.g. middle center of the input.")]
		/// <summary>
		/// Input anchor.
		/// </summary>
		public TextAnchor inputAnchor = TextAnchor.MiddleCenter;
		
		[EditorIndentAttribute]
		[EditorEndConditionAttribute(2)]
		[EditorHelpAttribute("Input Offset", 
		                     "Offset to the used input position.")]
		/// <summary>
		/// Input offset.
		/// </summary>
		public Vector2 inputOffset = Vector2.zero;
		#endregion


		/// <summary>
		/// The shared value container.
		/// </summary>
		public DescriptionContent content = new DescriptionContent();


		/// <summary>
		/// Initializes a new instance of the <see cref="DescriptionMenuPart"/> class.
		/// </summary>
		public DescriptionMenuPart()
		{
		}

		
		/// <summary>
		/// Gets or sets a value indicating whether input is controlable.
		/// </summary>
		/// <value><c>true</c> if controlable; otherwise, <c>false</c>.</value>
		public override bool Controlable
		{
			get { return false; }
			// The value is passed on to the box, while the getter keeps reporting this part as not
			// controlable.
			set
			{
				if(this.box != null)
				{
					this.box.IsControlable = value;
				}
			}
		}

		
		/// <summary>
		/// Called while the UI Box is focused.
		/// Returns true if a New Input was focused.
		/// </summary>
		/// <param name="origin">the calling UI box</param>
		/// <returns><c>true</c>, if new input was selected</returns>
		public virtual bool Tick(IUIBox origin)
		{
			// All three tick variants reposition the box, so it keeps following the input whether
			// the menu is focused, unfocused or not controlable.
			this.UpdatePosition();
			
			return false;
		} 
		
		/// <summary>
		/// Called if the UI Box is unfocused, e.g. if child is opened.
		/// </summary>
		/// <param name="origin">the calling UI box</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			this.UpdatePosition();
			
			return false;
		} 
		
		/// <summary>
		/// Called if the UI Box is focused but inputs are not controlable.
		/// </summary>
		/// <param name="origin">the calling UI box</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			this.UpdatePosition();
			
			return false;
		} 

		/// <summary>
		/// Updates the position.
		/// </summary>
		protected virtual void UpdatePosition()
		{
			// Following the input only applies when the box is not always visible, matching the
			// editor condition on atInputPosition. The box is taken to be non-null whenever source
			// is set, since both are assigned and cleared together.
			if(!this.always && this.atInputPosition && this.source != null)
			{
				// The anchor point of the selected input's bounds is used, e.g. MiddleCenter of a
				// rect at (100, 50) sized 200x40 gives (200, 70), and the offset is then applied
				// on top of it.
				Vector2 p = UIHelper.GetRectAnchor(
					this.source.GetInputBounds(this.source.SelectedIndex), this.inputAnchor);
				
				this.box.SetScreenPosition(p);
				this.box.ScreenOffset = this.inputOffset;
			}
		}

		/// <summary>
		/// Called if Opened is set to true.
		/// </summary>
		/// <param name="origin">the calling UI box</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		} 
		
		/// <summary>
		/// Called if Closed is set to true.
		/// </summary>
		/// <param name="origin">the calling UI box</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Only the box this part created clears the references, so closing an unrelated box
			// leaves this part's state alone.
			if(this.box == origin)
			{
				this.box = null;
				this.source = null;
			}
		} 

		/// <summary>
		/// Closes this menu part;
		/// </summary>
		/// <param name="closeImmediately">if set to <c>true</c> close immediately.</param>
		public override void Close(bool closeImmediately)
		{
			if(UIBoxSetting.IsActive(this.box))
			{
				if(closeImmediately)
				{
					// Control is detached before closing immediately so the box does not call back
					// into this part while it is torn down.
					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
					this.source = null;
				}
				else
				{
					// A normal close keeps the references; they are cleared later in BoxClosed
					// when the box reports itself closed.
					this.box.Close();
				}
			}
		}

		/// <summary>
		/// Determines whether focus is gained.
		/// </summary>
		/// <returns><c>true</c> if focus is gained; otherwise, <c>false</c>.</returns>
		public override bool IsFocused()
		{
			return(this.box != null && this.box.IsFocused);
		}

		/// <summary>
		/// Called if this box gains focus.
		/// </summary>
		/// <param name="origin">the caller</param>
		public virtual void FocusGained(IUIBox origin)
		{
		} 
		
		/// <summary>
		/// Called if this box loses focus.
		/// </summary>
		/// <param name="origin">the caller</param>
		public virtual void FocusLost(IUIBox origin)
		{
		} 
		
		/// <summary>
		/// Called if an out of box area was clicked.
		/// </summary>
		/// <param name="origin">the caller</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		} 
		
		/// <summary>
		/// Called to check the visibility of the 'OK' button.
		/// </summary>
		/// <param name="origin">the caller</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return false;
		} 
		
		/// <summary>
		/// Called to check is the 'OK' button can be activated.
		/// </summary>
		/// <param name="origin">the caller</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return false;
		} 
		
		/// <summary>
		/// Called if the 'OK' button was clicked.
		/// </summary>
		/// <param name="origin">the caller</param>
		public virtual void Accepted(IUIBox origin)
		{
		} 
		
		/// <summary>
		/// Called to check the visibility of the 'CANCEL' button.
		/// </summary>
		/// <param name="origin">the caller</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return false;
		} 
		
		/// <summary>
		/// Called to check is the 'CANCEL' button can be activated.
		/// </summary>
		/// <param name="origin">the caller</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return false;
		} 
		
		/// <summary>
		/// Called if the 'CANCEL' button was clicked.
		/// </summary>
		/// <param name="origin">the caller</param>
		public virtual void Canceled(IUIBox origin)
		{
		} 
		
		/// <summary>
		/// Gets a value indicating whether this part is opened.
		/// </summary>
		/// <value><c>true</c> if opened; otherwise, <c>false</c>.</value>
		public override bool IsOpened
		{
			// When the box is not always visible the part counts as opened at once, since an empty
			// description may legitimately leave no box open.
			get { return(!this.always || this.box != null && this.box.IsOpen); }
		}

		/// <summary>
		/// Gets a value indicating whether this part is closed.
		/// </summary>
		/// <value><c>true</c> if closed; otherwise, <c>false</c>.</value>
		public override bool IsClosed
		{
			// Closed means no box is held, which only happens after BoxClosed or an immediate
			// close.
			get { return(this.box == null); }
		}

		/// <summary>
		/// Refresh this menu part.
		/// </summary>
		public override void Refresh()
		{
			// Nothing is cached here, so refreshing only clears the refresh mark.
			this.markRefresh = false;
		}

		/// <summary>
		/// Show this menu part.
		/// </summary>
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			
			// An existing box is left as it is; only a missing box is created with empty content,
			// which shows it only when always visible.
			if(this.box == null)
			{
				this.Show(null, null, null);
			}
		}
		
		/// <summary>
		/// Called if the menu screen's combatant has changed.
		/// </summary>
		/// <param name="old">the old combatant</param>
		public override void ChangeCombatant(Combatant old)
		{
			// The combatant affects the shown content, so a refresh is marked instead of
			// rebuilding the box at once.
			this.MarkRefresh();
		}

		
		/// <summary>
		/// Show the specified box with a certain description.
		/// </summary>
		/// <param name="button">the button input object</param>
		/// <param name="content">the content object</param>
		/// <param name="source">the source UI box</param>
		public void Show(UIInputContent button, IContent content, IUIBox source)
		{
			// The box is kept only when something can be shown: always visible, custom content, a
			// non-empty button description, or a non-empty content description. Otherwise an open
			// box is closed, so an empty selection hides the description.
			if(!this.always && 
			   !this.content.IsCustomContent(content) &&
			       (button == null || button.Description == null || button.Description.IsEmpty) &&
			       (content == null || string.IsNullOrEmpty(content.GetDescription())))
			{
				if(this.box != null)
				{
					this.box.Close();
				}
			}
			else
			{
				// A box that is closing or closed is never reused; a new one is created so the
				// fresh content is not lost to a box that is about to disappear.
				if(this.box == null || this.box.IsClosingOrClosed)
				{
					this.box = this.uiBox.Create();
					
					if(this.box != null)
					{
						this.box.Control = this;
						// The description box only displays text and never takes input, which is
						// also why Controlable always reads false.
						this.box.IsControlable = false;
						// Without a menu screen the box does not follow the game pause state.
						this.box.InPause = (this.screen != null ? this.screen.pauseGame : false);
					}
				}
				
				if(this.box != null)
				{
					// The source is stored before positioning, because UpdatePosition reads the
					// selected input bounds from it.
					this.source = source;
					
					// get content
					Combatant combatant = (this.screen != null ? this.screen.Combatant : ORK.Game.ActiveGroup.Leader);
					UIContent message = null;
					UIContent title = null;
					UIPortrait portrait = null;
					this.content.GetContent(combatant, button, content, out message, out title, out portrait);
					
					this.box.SetPortrait(portrait);
					this.box.SetContent(title, message);
					
					// The position is set before Open so the box does not appear at its old place
					// for one frame when it follows the input.
					this.UpdatePosition();
					
					this.box.Open();
				}
			}
		}
	}
}

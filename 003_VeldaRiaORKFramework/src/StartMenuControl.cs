namespace VeldaRia.ORKFramework
{
	using System;
	using System.Collections.Generic;
	using Makinom;
	using Makinom.UI;
	using VeldaRia.ORKFramework.UI;

	/// <summary>
	/// Start menu control.
	/// </summary>
	public class StartMenuControl : BaseData, IUIBoxControl, IUIBoxInput
	{
        // EDITOR

        #region EDITOR

        /// <summary>
        /// The UI box used to display the start menu.
        /// </summary>
        [EditorHelp("UI Box", "The UI box used to display the start menu.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		/// <summary>
		/// Blocks the focus while displaying the start menu.
		/// No other UI box can be selected/clicked while the focus is blocked.
		/// </summary>
		[EditorHelp("Block Focus", "Block the focus while displaying the start menu.\nNo other UI box can be selected/clicked while the focus is blocked.", "")]
		public bool blockFocus = true;
		/// <summary>
		/// The title content to be displayed in the name box of the UI box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;
		/// <summary>
		/// The show title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Title Settings")]
		public bool useTitle = false;
		/// <summary>
		/// The content displayed in the start menu.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the start menu.", "")]
		[EditorFoldout("Message Content", "The content displayed in the start menu.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		/// <summary>
		/// Use a portrait.
		/// The portrait is displayed when a menu item without a portrait is selected.
		/// </summary>
		[EditorHelp("Use Portrait", "The start menu displays a portrait.\nThe portrait is displayed when a menu item without a portrait is selected.", "")]
		[EditorFoldout("Portrait Settings", "Optionally display a portrait in the mastartin menu.", "")]
		public bool usePortrait = false;
		/// <summary>
		/// The portrait content.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("usePortrait", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public PortraitContent<Portrait> portrait;
		/// <summary>
		/// Actions of the start menu.
		/// </summary>
		[EditorArray("Add Option", "Adds an option to the start menu.", "", "Remove", "Removes this option.", "",
			isCopy = true, 
			isMove = true, 
			noRemoveCount = 1,
			foldout = true,
			foldoutText = new string[] { 
			 	"Option",
				"Define the start menu option that will be used.",
				""
			}
		)]
		public StartMenuOption[] option = new StartMenuOption[] { 
			new StartMenuOption(new NewGameStartMenuOption("New Game")),
			new StartMenuOption(new LoadGameStartMenuOption("Load Game")),
			new StartMenuOption(new ExitStartMenuOption("Exit"))
		};

        #endregion
        // !EDITOR

        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        /// <value>The check.</value>
        public bool IsOpen
		{
			get
			{
				return UIBoxSetting.IsActive(box);
			}
		}
		
		/// <summary>
		/// Gets the id of the start menu input.
		/// With this id, you can create virtual input buttons.
		/// </summary>
		/// <value>The input identifier.</value>
		public virtual int InputID
		{
			get
			{
				return Maki.Control.InputID;
			}
		}
		
		/// <summary>
		/// The last selected item in the start menu.
		/// </summary>
		private int lastSelection = -1;
		/// <summary>
		/// The current selected item in the start menu.
		/// </summary>
		private int current = -1;
		/// <summary>
		/// The active start menu box.
		/// </summary>
		private IUIBox box = null;
		/// <summary>
		/// Start menu choices.
		/// </summary>
		private List<UIButtonInputContent> choices = null;
		/// <summary>
		/// Start menu actions.
		/// </summary>
		private List<StartMenuOption> action = null;

		#region IUIBoxControl
    	
        /// <summary>
        /// While this UI box has the focus and this method is called, all active UI shortcuts will be ignored.
        /// </summary>
        /// <param name="origin">The UI box which calls the method.</param>
        public virtual bool Tick(IUIBox origin)
		{
			for(int i = 0; i < action.Count; i++)
			{
				// The second argument tells each option whether it is the currently selected one.
				// The first option returning true ends the loop, and that result is reported for
				// the whole menu.
				if(action[i].settings.Tick(origin, current == i))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// While this UI box has the focus and this method is called, all UI shortcuts are always ignored.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// This is called each frame if the UI box has the focus.
		/// It can be used by input controls to determine when #IUIBoxControl.Tick,
		/// #IUIBoxControl.UnfocusedTick or #IUIBoxControl.NotControlableTick should be called.
		/// While it returns true, no other UI box will get the focus and UI shortcuts are ignored.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// This is called, when the UI box is opened and fully completed the opening animation.
		/// If this UI box gets the focus directly, it is called after the box was opened.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
			
		}
		
		/// <summary>
		/// Closes the start menu.
		/// </summary>
		public void CloseStartMenu()
		{
			if(UIBoxSetting.IsActive(box))
			{
				if(blockFocus)
				{
					Maki.UI.FocusBlocked = false;
				}
				
				// The box and current are cleared so that a later BoxClosed for this box no longer
				// matches and runs no action.
				this.box.Control = null;
				this.box.Close();
				this.box = null;
				current = -1;
			}
		}
		
		/// <summary>
		/// This delegate is called when the UI box is closed and fully completed the closing animation.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			if (blockFocus)
			{
				Maki.UI.FocusBlocked = false;
			}
			
			// Only the box this control currently owns triggers an action, so a box closed by Show
			// or CloseStartMenu never runs one.
			if (this.box == origin)
			{
				// Cleared before Use, so a Show called from within Use starts without an active
				// box.
				box = null;
				// The current value is -1 unless an input was selected or accepted since Show, so
				// closing without a choice runs nothing.
				if(current >= 0 && current < action.Count)
				{
					// The chosen option runs only here, after the close animation, not when it is
					// accepted.
					action[current].settings.Use();
				}
			}
		}

        /// <summary>
        /// This delegate is called when the UI box gains the focus.
        /// </summary>
        /// <param name="origin">The UI box which calls the method.</param>
        public virtual void FocusGained(IUIBox origin)
		{
			
		}
		
		/// <summary>
		/// This is called, when the UI box is no longer focused.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			
		}
		
		/// <summary>
		/// This is called, when the UI box has the focus and the player clicks out of the box.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
			
		}

        /// <summary>
        /// Returns true, if the ok button could be displayed.
        /// The ok button is automatically displayed if a selection is possible.
        /// </summary>
        /// <returns>True, if the ok button can be displayed.</returns>
        /// <param name="origin">The UI box which calls the method.</param>
        public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// This delegate is called when the UI box checks if the ok button is active.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

        /// <summary>
        /// This delegate is called when the UI box input is accepted.
        /// </summary>
        /// <param name="origin">The UI box which calls the method.</param>
        public virtual void Accepted(IUIBox origin)
		{
			InputAccepted(origin, origin.SelectedIndex);
		}
		
		/// <summary>
		/// This delegate is called when the UI box checks if the cancel button is visible.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

        /// <summary>
        /// This delegate is called when the UI box checks if the cancel button is active.
        /// </summary>
        /// <param name="origin">The UI box which calls the method.</param>
        public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			// The cancel button is shown but always reported inactive, so Canceled has nothing to
			// handle.
			return false;
		}
		
		/// <summary>
		/// This delegate is called when the UI box input is canceled.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		public virtual void Canceled(IUIBox origin)
		{
			
		}
		
		#endregion
		
		#region IUIBoxInput
		
		/// <summary>
		/// This is called, when a UI box input is successfully accepted.
		/// You have to close the UI box by using the Close method if the input is successfully processed.
		/// </summary>
		/// <param name="origin">The UI box which calls the method.</param>
		/// <param name="index">The index of the UI box input.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if(this.box == origin)
			{
				// Remembered so the next Show can preselect the same entry. The index refers to
				// the filtered action list.
				lastSelection = index;
				current = index;
				// When Accepted returns false, the box stays open and current still holds this
				// index.
				if(action[index].settings.Accepted())
				{
					this.box.Close();
				}
			}
		}
		
		/// <summary>
		/// This delegate is called when a input gets selected (only useful for scrolling/picker lists).
		/// </summary>
		/// <param name="origin">The UI box which calls the method</param>
		/// <param name="index">The index of the UI box input.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{	
			if(this.box == origin)
			{
				// Keeps current in step with the highlighted entry so Tick and BoxClosed use it.
				current = index;
			}
		}
		
		#endregion

		/// <summary>
		/// Shows the start menu.
		/// </summary>
		public void Show()
		{
			if(UIBoxSetting.IsActive(box))
			{
				// Detached before closing so the replaced box is no longer handled by this
				// control.
				this.box.Control = null;
				this.box.Close();
			}
			
			this.box = uiBox.Create();
			
			if(this.box != null)
			{
				// Reset so the new box starts without a chosen action.
				current = -1;
				// The title is only read when useTitle is set.
				UIContent t = useTitle ? title.GetContent() : null;
				var m = message.GetContent();
				
				this.box.Control = this;
				this.box.SetContent(t, m);
				
				// Starts from the last accepted index, which CreateChoices may replace with an
				// auto-selected or New Game option.
				int selected = lastSelection;
				CreateChoices(ref selected);
				
				this.box.SetInputs(choices);
				// This can be -1 when nothing was ever accepted and no option qualifies for
				// preselection.
				this.box.SelectedIndex = selected;
				if (usePortrait)
				{
					// The portrait is only read when usePortrait is set.
					this.box.SetPortrait(portrait.GetPortrait());
				}
				
				this.box.Open();
				if (blockFocus)
				{
					// Focus is released again in both CloseStartMenu and BoxClosed.
					Maki.UI.FocusBlocked = true;
				}
			}
		}

		/// <summary>
		/// Creates the UI box inputs for the start menu.
		/// </summary>
		/// <param name="selection">The selected index.</param>
		public void CreateChoices(ref int selection)
		{
			choices = new List<UIButtonInputContent>();
			action = new List<StartMenuOption>();
			
			bool found = false;
			int index = 0;
			int firstNew = -1;
			
			// Options whose GetButton returns null are skipped, so an index into choices and
			// action is not an index into option. With New Game, a hidden Load Game and Exit, the
			// choices 0 and 1 map to options 0 and 2. Both lists are always filled together and
			// stay parallel.
			for(int i = 0; i < option.Length; i++)
			{
				UIButtonInputContent btn = option[i].settings.GetButton();
				if(btn != null)
				{
					if(firstNew < 0 && option[i].settings is NewGameStartMenuOption)
					{
						firstNew = index;
					}
					
					// Only the first active option with AutoSelect set wins; later matches leave
					// the selection unchanged.
					if(!found && btn.IsActive && option[i].settings.AutoSelect)
					{
						found = true;
						selection = index;
					}
					choices.Add(btn);
					action.Add(option[i]);
					index++;
				}
			}
			
			// none found, try to select "New Game"
			if(!found && firstNew >= 0)
			{
				selection = firstNew;
			}
		}
	}
}

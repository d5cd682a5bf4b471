/*
 * Shows status information for one combatant in a UI box and lets the player page through the info
 * display's pages. SetCombatant stores a selection from a group menu and marks a refresh. Refresh
 * and Show(MenuScreen) both end in Show(), which creates the box when needed, passes the combatant
 * and current page to infoDisplay, and opens the box. Page input arrives through the tick
 * callbacks or accept events and goes through UsePageKeys or ChangePage, which redraws. The box
 * reference is cleared on an immediate close or when the box reports itself closed, and IsClosed
 * reads that reference.
 */
namespace VeldaRia.ORKFramework.UI.Parts
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;

	using UI;
	using UI.Parts;

	/// <summary>
	/// Menu part for the group combatant information.
	/// </summary>
	[EditorSettingInfo("Group Combatant", "Displays status information of the currently selected " +
	                   "combatant of a 'Group' menu part.")]
	public class GroupCombatantMenuPart: BaseMenuPart, IUIBoxControl, IUIBoxInput
	{
		[EditorHelp("Show OK Button", "Show the 'Ok' button of the UI box.\n" +
		            "When using 'Accept Next Page', this will toggle to the next combatant page.", "")]
		public bool showOkButton=false;
		[EditorHelp("Show Cancel Button", "Show the 'Cancel' button of the UI box.\n" +
		            "This will close this menu screen.", "")]
		public bool showCancelButton=false;
		[EditorHelp("Unfocused Control", "This menu part can't be focused and the input keys " +
		            "can be used unfocused.\nOnly used when having more than 1 page.", "")]
		public bool unfocusedControl=false;
		[EditorHelp("UI Box", "Select the UI box used to display the combatant information.", "")]
		[EditorSeparator()]
		public UIBoxLayoutSelection uiBox=new UIBoxLayoutSelection();
		[EditorHelp("Combatant Scope", "Select the scope of the combatant info:\n" +
		            "- Battle: The currently selected battle group member.\n" +
		            "- Non Battle: The currently selected non-battle group member.\n" +
		            "- Both: The last selected battle group or non-battle group member.", "")]
		public GroupMenuCombatantScope scope=GroupMenuCombatantScope.Both;
		[EditorHelp("Close If Empty", "Close the UI box when no combatant is displayed.\n" +
					"The box will open again when a combatant is displayed.")]
		public bool closeIfEmpty=false;
		
		public BaseCombatantInformationDisplay infoDisplay=new BaseCombatantInformationDisplay();
		
		protected IUIBox box;
		
		protected Combatant combatant;
		
		protected int current=0;
		
		public override bool IsFocused()
		{
			return(box!=null && box.IsFocused);
		}
		
		/// <summary>
		/// Sets the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="origin">Origin.</param>
		public virtual void SetCombatant(Combatant combatant, GroupMenuCombatantScope origin)
		{
			// The same combatant again does nothing, so no refresh is marked. Both accepts any
			// origin, while Battle or Non Battle only accepts its own. For example, with scope
			// Battle, a selection coming from the non-battle list is ignored.
			if(this.combatant!=combatant && (GroupMenuCombatantScope.Both==scope || scope==origin))
			{
				this.combatant=combatant;
				MarkRefresh();
			}
		}
		
		public override bool IsOpened { get {
			// A part whose box was closed because closeIfEmpty found no combatant still reports as
			// opened.
			return(box!=null && box.IsOpen || closeIfEmpty && combatant==null);
		}}
		
		public override bool IsClosed { get {
			return(box==null);
		}}
		
		/// <summary>
		/// The getter is fixed at false. The setter only forwards to an existing box.
		/// </summary>
		public override bool Controlable { get { return(false); } set {
			if(box!=null)
			{
				box.IsControlable=value;
			}
		}}
		
		public virtual bool Tick(IUIBox origin)
		{
			return(UsePageKeys(origin));
		}
		
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			// Unfocused and not-controllable ticks read page keys only when unfocusedControl is
			// set.
			return(unfocusedControl && UsePageKeys(origin));
		}
		
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return(unfocusedControl && UsePageKeys(origin));
		}
		
		protected bool UsePageKeys(IUIBox origin)
		{
			// With one page or none, no keys are read and the input is not consumed. AcceptNext is
			// checked first, and the first check that returns true consumes the input.
			if(infoDisplay.page.Length>1)
			{
				if(infoDisplay.pageKeys.AcceptNext(InputID, origin, infoDisplay.page.Length, ChangePage))
				{
					return(true);
				}
				if(infoDisplay.pageKeys.UsePageKeys(InputID, origin, infoDisplay.page.Length, ChangePage))
				{
					return(true);
				}
			}
			
			return(false);
		}
		
		protected void ChangePage(int change)
		{
			// Wraps around at both ends. With 3 pages, current 2 and change +1 gives 3, which
			// becomes 0. Current 0 and change -1 gives -1, which becomes 2.
			current+=change;
			if(current<0)
			{
				current=infoDisplay.page.Length-1;
			}
			else if(current>=infoDisplay.page.Length)
			{
				current=0;
			}
			Show();
		}
		
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		
		public override void Close(bool closeImmediately)
		{
			if(UIBoxSetting.IsActive(box))
			{
				if(closeImmediately)
				{
					box.Control=null;
					box.CloseImmediately();
					
					box=null;
				}
				else
				{
					// A normal close leaves box set. BoxClosed clears it once the box reports
					// back, matching by reference.
					box.Close();
				}
			}
		}
		
		public virtual void BoxClosed(IUIBox origin)
		{
			if(box==origin)
			{
				box=null;
			}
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
			return(showOkButton);
		}
		
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return(true);
		}
		
		public virtual void Accepted(IUIBox origin)
		{
			if(box==origin)
			{
				// Accepting steps to the next page only when acceptNext is set and the event comes
				// from this part's own box.
				if(infoDisplay.pageKeys.acceptNext)
				{
					ChangePage(1);
				}
			}
		}
		
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return(showCancelButton);
		}
		
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return(true);
		}
		
		public virtual void Canceled(IUIBox origin)
		{
			origin.BoxSettings.Audio.PlayCancel();
			// Cancel closes the whole menu screen, not just this box.
			screen.Close();
		}
		
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if(box==origin)
			{
				if(infoDisplay.pageKeys.acceptNext)
				{
					ChangePage(1);
				}
			}
		}
		
		public virtual void InputSelected(IUIBox origin, int index)
		{
		}
		
		public override void Refresh()
		{
			markRefresh=false;
			Show();
		}
		
		public override void Show(MenuScreen s)
		{
			screen=s;
			// Opening the screen starts again at the first page, while Refresh keeps the current
			// page.
			current=0;
			Show();
		}
		
		public void Show()
		{
			if(closeIfEmpty && combatant==null)
			{
				// An active box is closed and nothing is redrawn until a combatant is set again.
				if(UIBoxSetting.IsActive(box))
				{
					box.Close();
					return;
				}
			}
			else if(box==null || box.IsClosingOrClosed)
			{
				box=uiBox.Create();
				if(box!=null)
				{
					box.Control=this;
					box.InPause=screen.pauseGame;
					
					// The box takes focus and input only when there is a button or more than one
					// page. With unfocusedControl set it stays unfocusable, so page keys come
					// through UnfocusedTick or NotControlableTick instead.
					if(showOkButton || showCancelButton || infoDisplay.page.Length>1)
					{
						box.IsControlable=!unfocusedControl;
						box.IsFocusable=!unfocusedControl;
					}
					else
					{
						box.IsControlable=false;
						box.IsFocusable=false;
					}
				}
			}
			
			if(box!=null)
			{
				// Content is set on both new and existing boxes before Open, so a redraw always
				// uses the current page.
				infoDisplay.SetContent(box, combatant, current);
				
				box.Open();
			}
		}
		
		public override void ChangeCombatant(Combatant old)
		{
		}
	}
}

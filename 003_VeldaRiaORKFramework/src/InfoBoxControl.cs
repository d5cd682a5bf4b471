using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;


namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Info box control.
	/// </summary>
	public class InfoBoxControl : BaseData, IUIBoxControl
	{
		//--------------------------------------------------
		// Attributes (editor)
		//--------------------------------------------------
		[EditorHelp("UI Box", "The UI box used to display the information.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		
		[EditorHelp("UI Hides Box", "This info box will be hidden while the cursor is over a UI box (e.g. a HUD or menu).", "")]
		public bool uiHidesBox = false;
		
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
		[EditorSeparator()]
		public bool useTitle = false;
		
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout()]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition()]
		[EditorAutoInit()] [EditorLanguageExport("Title")]
		public Content title;

		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout()]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		
		//--------------------------------------------------
		// Control
		//--------------------------------------------------
		private IUIBox box;
		private Notify callback;

		/// <summary>
		/// Gets the input ID.
		/// </summary>
		/// <value>The input ID.</value>
		public virtual int InputID
		{
			get
			{
				return Maki.Control.InputID;
			}
		}
		
		/// <summary>
		/// Ticking the UI box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool Tick(IUIBox origin)
		{
			return this.CheckTick(origin);
		}
		
		/// <summary>
		/// Ticking the UI box while not focused.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return this.CheckTick(origin);
		}
		
		/// <summary>
		/// Ticking the UI box while not controlable.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return this.CheckTick(origin);
		}
		
		/// <summary>
		/// Checks the tick.
		/// </summary>
		/// <returns><c>true</c>, if tick was checked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		public bool CheckTick(IUIBox origin)
		{
			// Only the box this control created is hidden or shown; ticks from any other box are
			// ignored, and the check runs again on every tick.
			if (this.uiHidesBox == true && this.box == origin)
			{
				// Hidden state follows the cursor each tick, so the box reappears as soon as the
				// cursor leaves the other UI.
				this.box.IsHidden = Maki.UI.IsCursorOver;
			}
			
			// Always false, so ticking never consumes the tick for the box.
			return false;
		}
		
		//--------------------------------------------------
		// IUIBoxControl implementations
		//--------------------------------------------------
		/// <summary>
		/// A box has been opened.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxOpened(IUIBox origin)
		{
		
		}
		
		/// <summary>
		/// A box has been closed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			if (this.callback != null)
			{
				// The callback is cleared before it runs, so a callback that calls Show again
				// keeps its new callback and a second close does not fire the old one.
				var callback = this.callback;
				this.callback = null;
				callback();
			}
		}
		
		/// <summary>
		/// A box received focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(IUIBox origin)
		{
		
		}
		
		/// <summary>
		/// A box lost focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(IUIBox origin)
		{
		
		}
		
		/// <summary>
		/// The out of UI box input key was pressed.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		
		}
		
		/// <summary>
		/// Determines whether the ok button is visible of the specified origin.
		/// </summary>
		/// <returns><c>true</c> if the ok button is visible of the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Determines whether the ok button is active of the specified origin.
		/// </summary>
		/// <returns><c>true</c> if the ok button is active of the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// The box was accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Accepted(IUIBox origin)
		{
		
		}
		
		/// <summary>
		/// Determines whether the cancel button is visible of the specified origin.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is visible of the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Determines whether the cancel button is active of the specified origin.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is active of the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// The box was canceled.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Canceled(IUIBox origin)
		{

		}
		
		//--------------------------------------------------
		// Control
		//--------------------------------------------------
		/// <summary>
		/// Shows the info box.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="content">Content.</param>
		/// <param name="callback">Callback.</param>
		public void Show(UIContent title, UIContent content, Notify callback)
		{
			// The callback is replaced even when an open box is reused, so the earlier caller's
			// callback is never notified.
			this.callback = callback;
			
			// An already open box is reused and only gets new content, so it is not created or
			// opened again.
			if (UIBoxSetting.IsActive(this.box))
			{
				this.box.SetContent(title, content);
			}
			else
			{
				// create box
				this.box = this.uiBox.Create();
				if (this.box != null)
				{
					this.box.Control = this;
					// The info box takes no input; it closes only through Close or other code
					// closing the box.
					this.box.IsControlable = false;
					this.box.SetContent(title, content);
					this.box.Open();
				}
				else if (this.callback != null)
				{
					// With no box created the callback fires at once, so callers continue as if
					// the box had been shown and closed.
					this.callback();
				}
			}
		}
		
		/// <summary>
		/// Closes the info box.
		/// </summary>
		public void Close()
		{
			// Closing an inactive or null box does nothing, so Close can be called repeatedly.
			if (UIBoxSetting.IsActive(this.box))
			{
				this.box.Close();
			}
		}
	}
}

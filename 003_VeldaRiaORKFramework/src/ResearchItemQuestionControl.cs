using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;


namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Research item question control.
	/// </summary>
	public class ResearchItemQuestionControl : BaseData, IUIBoxControl, IUIBoxInput
	{
		//--------------------------------------------------
		// Attributes (editor)
		//--------------------------------------------------
		[EditorHelp("UI Box", "The UI box used to display the question dialogue.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
		[EditorSeparator()]
		public bool useTitle = false;
		
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Research Item:\n" +
			         "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
		             "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			         "Progress:\n" +
			         "<progress> = progress (0), <progress1> = progress (0.0), <progress2> = progress (0.00)\n" +
			         "<progressmax> = max progress (0), <progressmax1> = max progress (0.0), <progressmax2> = max progress (0.00)\n" +
			         "<researchcount> = research count, <researchcountmax> = max research count (limit)\n" +
			         "<costs> = costs")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition()]
		[EditorAutoInit()] [EditorLanguageExport("Title")]
		public Content title;
		
		[EditorHelp("Message Content", "The content displayed in the question dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the question dialogue.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Research Item:\n" +
			         "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
		             "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			         "Progress:\n" +
			         "<progress> = progress (0), <progress1> = progress (0.0), <progress2> = progress (0.00)\n" +
			         "<progressmax> = max progress (0), <progressmax1> = max progress (0.0), <progressmax2> = max progress (0.00)\n" +
			         "<researchcount> = research count, <researchcountmax> = max research count (limit)\n" +
			         "<costs> = costs")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		
		[EditorSeparator()]
		public YesNoChoiceButtons choiceSettings = new YesNoChoiceButtons();

		//--------------------------------------------------
		// Control
		//--------------------------------------------------
		protected IUIBox box;

		protected ResearchItem item;

		protected QuestionClosed parent;

		protected Combatant combatant;

		/// <summary>
		/// Stays -1 until an answer is given; BoxClosed reports yes only when it is 0, so cancel or
		/// any other choice index counts as no.
		/// </summary>
		protected int current = -1;

		/// <summary>
		/// Gets the input ID.
		/// </summary>
		/// <value>The input ID.</value>
		public int InputID
		{
			get
			{
				// Input comes from the asking combatant when one is given, otherwise from the
				// global control.
				return this.combatant != null ? this.combatant.InputID : Maki.Control.InputID;
			}
		}
		
		/// <summary>
		/// Ticking the UI box.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool Tick(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Ticking the UI box while not focused.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Ticking the UI box while not controlable.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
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
			// Releases the focus block set in Show, so other boxes can take focus again after the
			// question closes.
			Maki.UI.FocusBlocked = false;
			this.box = null;
			// The callback is cleared before it runs, so a callback that opens a new question is
			// not wiped, and it fires only once per Show.
			var evt = this.parent;
			this.parent = null;
			if (evt != null)
			{
				// Choice index 0 counts as yes; e.g. InputAccepted with index 1 closes the box and
				// reports false.
				evt(this.current == 0);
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
			return true;
		}
		
		/// <summary>
		/// Determines whether the ok button is active of the specified origin.
		/// </summary>
		/// <returns><c>true</c> if the ok button is active of the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// The box was accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// Events from other boxes using this control are ignored, so an old box cannot change
			// the answer of the current one.
			if (this.box == origin)
			{
				// Setting the answer before Close matters, because BoxClosed reads it.
				this.current = 0;
				this.box.Close();
			}
		}
		
		/// <summary>
		/// Determines whether the cancel button is visible of the specified origin.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is visible of the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// Determines whether the cancel button is active of the specified origin.
		/// </summary>
		/// <returns><c>true</c> if the cancel button is active of the specified origin; otherwise, <c>false</c>.</returns>
		/// <param name="origin">Origin.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// The box was canceled.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void Canceled(IUIBox origin)
		{
			if (this.box == origin)
			{
				origin.BoxSettings.Audio.PlayCancel();
				// Cancel always reports false, even when a choice had been picked before.
				this.current = -1;
				this.box.Close();
			}
		}
		
		//--------------------------------------------------
		// IUIBoxInput implementations
		//--------------------------------------------------
		/// <summary>
		/// Inputs the was accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				this.current = index;
				this.box.Close();
			}
		}
		
		/// <summary>
		/// Choice the was selected.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{

		}
		
		//--------------------------------------------------
		// Control
		//--------------------------------------------------
		/// <summary>
		/// Replaces the content keys of the content.
		/// </summary>
		/// <param name="text">Text.</param>
		protected virtual void ReplaceContent(UIContent text)
		{
			// The generic item keys are replaced first, then progress counts and costs; the costs
			// are worked out for the given combatant, which may be null.
			text.ReplaceContent(this.item);

			this.item.ReplaceProgressCounts(text);
			text.Replace("<costs>", this.item.Setting.GetCostString(this.combatant));
		}
		
		/// <summary>
		/// Shows the question for the specified research item using the given combatant with the should close event.
		/// </summary>
		/// <param name="item">Research item.</param>
		/// <param name="parent">Should close event.</param>
		/// <param name="combatant">Combatant.</param>
		public virtual void Show(ResearchItem item, QuestionClosed parent, Combatant combatant)
		{
			this.item = item;
			this.parent = parent;
			this.combatant = combatant;
			this.current = -1;

			// Show does not check for a box that is still open; a second call replaces the box and
			// callback, so the earlier caller is not called back.
			this.box = this.uiBox.Create();
			if (this.box != null)
			{
				this.box.Control = this;

				var message = this.message.GetContent();
				this.ReplaceContent(message);

				UIContent title = null;
				// Title content is only built and filled in when titles are enabled; otherwise a
				// null title goes to the box.
				if (this.useTitle == true)
				{
					title = this.title.GetContent();
					this.ReplaceContent(title);
				}
				
				this.box.SetContent(title, message);
				this.choiceSettings.AddButtons(this.box);
				// The box opens in pause mode, and FocusBlocked stops other boxes from taking
				// focus until BoxClosed releases it.
				this.box.InPause = true;
				this.box.Open();
				Maki.UI.FocusBlocked = true;
			}
			else if (this.parent != null)
			{
				// Without a box the question counts as answered no right away, so callers never
				// wait for a dialog that does not exist.
				this.parent(false);
			}
		}
	}
}

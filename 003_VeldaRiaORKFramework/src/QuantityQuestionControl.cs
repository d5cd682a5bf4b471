using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;


namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Quantity question control.
	/// </summary>
	public class QuantityQuestionControl : BaseData, IUIBoxControl, IUIBoxInput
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
		[EditorLabel("Content:\n" +
			         "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
		             "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			         "Currency:\n" +
				     "<currencyname> = name, <currencyshortname> = short name, <currencydescription> = description, <currencyicon> = icon, <currencycustomcontent=KEY> = custom content 'KEY'\n" +
	                 "<currencytypename> = type name, <currencytypeshortname> = type short name, <currencytypedescription> = type description, <currencytypeicon> = type icon, <currencytypecustomcontent=KEY> = type custom content 'KEY'\n" +
				     "Quantity/Price:\n" +
		             "<currencyinventory> = currency in inventory\n" +
				     "<quantityinventory> = quantity in inventory, <quantityinventorysub> = quantity in inventory - quantity, <quantityinventoryadd> = quantity in inventory + quantity\n" +
		             "<quantity> = quantity, <quantitymax> = maximum quantity\n" +
				     "<price> = price, <pricetotal> = total price (quantity * price)")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition()]
		[EditorAutoInit()] [EditorLanguageExport("Title")]
		public Content title;
		
		[EditorHelp("Message Content", "The content displayed in the question dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the question dialogue.", "")]
		[EditorEndFoldout()]
		[EditorLabel("Content:\n" +
			         "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
		             "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			         "Currency:\n" +
				     "<currencyname> = name, <currencyshortname> = short name, <currencydescription> = description, <currencyicon> = icon, <currencycustomcontent=KEY> = custom content 'KEY'\n" +
	                 "<currencytypename> = type name, <currencytypeshortname> = type short name, <currencytypedescription> = type description, <currencytypeicon> = type icon, <currencytypecustomcontent=KEY> = type custom content 'KEY'\n" +
				     "Quantity/Price:\n" +
		             "<currencyinventory> = currency in inventory\n" +
				     "<quantityinventory> = quantity in inventory, <quantityinventorysub> = quantity in inventory - quantity, <quantityinventoryadd> = quantity in inventory + quantity\n" +
		             "<quantity> = quantity, <quantitymax> = maximum quantity\n" +
				     "<price> = price, <pricetotal> = total price (quantity * price)")]
		[EditorLanguageExport("Message")]
		public ContentWithUIKeyHUD messageHUD = new ContentWithUIKeyHUD();
		
		[EditorSeparator()]
		public YesNoChoiceButtons choiceSettings = new YesNoChoiceButtons();

		//--------------------------------------------------
		// Control
		//--------------------------------------------------
		protected IUIBox box;

		protected QuantityData data;

		protected QuestionClosed parent;

		/// <summary>
		/// Stays -1 until an answer is given; only 0 counts as yes when BoxClosed reports the
		/// result.
		/// </summary>
		protected int current = -1;

		//--------------------------------------------------
		// BaseDate interface implementations
		//--------------------------------------------------
		/// <summary>
		/// Sets the specific data.
		/// </summary>
		/// <param name="data">Specific data name.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// Older saved data keeps its message under "message"; it is carried over into the HUD
			// content so existing setups keep their text.
			if (data.Contains<DataObject>("message") == true)
			{
				this.messageHUD.UpgradeFromContent(data.GetFile("message"));
			}
		}
		
		/// <summary>
		/// Gets the input ID.
		/// </summary>
		/// <value>The input ID.</value>
		public int InputID
		{
			get
			{
				// Falls back to the global input ID before Show is called or when the quantity
				// data has no combatant.
				return (this.data != null && this.data.combatant != null ? this.data.combatant.InputID : Maki.Control.InputID);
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
			// Releases the focus block set in Show; the preview is not cleared here, only when
			// focus is lost.
			Maki.UI.FocusBlocked = false;
			this.box = null;
			// The callback is cleared before it runs, so a question reopened from inside it keeps
			// its own callback; a yes needs current to be 0.
			var evt = this.parent;
			this.parent = null;
			if (evt != null)
			{
				evt(this.current == 0);
			}
		}
		
		/// <summary>
		/// A box received focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusGained(IUIBox origin)
		{
			// Focus returning to the box brings back the preview that FocusLost cleared; this
			// expects Show to have set data first.
			ORK.Game.Previews.Preview = new PreviewSelection(
				this.data.combatant,
				null,
				this.data.shortcut,
				false,
				this.box
			);
		}

		/// <summary>
		/// A box lost focus.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public virtual void FocusLost(IUIBox origin)
		{
			// Clears the preview for every box, not only this one, while the question does not
			// have focus.
			ORK.Game.Previews.Preview = null;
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
			if (this.box == origin)
			{
				// Must be set before Close, since BoxClosed reads the answer when the box closes.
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
				// Cancel always reports no, whatever choice was highlighted before.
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
				// Any index other than 0 closes the question as a no.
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
		/// Shows the question for the specified data using the given should close event.
		/// </summary>
		/// <param name="data">Shortcut data.</param>
		/// <param name="parent">Should close event.</param>
		public virtual void Show(QuantityData data, QuestionClosed parent)
		{
			this.data = data;
			this.parent = parent;
			this.current = -1;

			this.box = this.uiBox.Create();
			if (this.box != null)
			{
				this.box.Control = this;

				// The shortcut is passed as both arguments, so the HUD content uses the same
				// shortcut for both; keys are then filled in from the quantity data.
				var message = this.messageHUD.GetContent(this.data.shortcut, this.data.shortcut);
				this.data.ReplaceContent(message);

				UIContent title = null;
				if (this.useTitle == true)
				{
					title = this.title.GetContent();
					this.data.ReplaceContent(title);
				}

				this.box.SetContent(title, message);
				// Buttons are added after content, and FocusBlocked is set only after the box has
				// opened.
				this.choiceSettings.AddButtons(this.box);
				this.box.InPause = true;
				this.box.Open();
				Maki.UI.FocusBlocked = true;
				// The preview is set here because the box may already have focus when it opens,
				// before any FocusGained call.
				ORK.Game.Previews.Preview = new PreviewSelection(
					this.data.combatant,
					null,
					this.data.shortcut,
					false,
					this.box
				);
			}
			else if (this.parent != null)
			{
				// Without a box the answer is no right away and no preview is set.
				this.parent(false);
			}
		}
		
		/// <summary>
		/// Closes the question.
		/// </summary>
		public virtual void Close()
		{
			// Closing from code counts as no; an inactive box is left as it is and the callback
			// does not fire.
			if (UIBoxSetting.IsActive(this.box) == true)
			{
				this.current = -1;
				this.box.Close();
			}
		}
	}
}

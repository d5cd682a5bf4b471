/*
 * Runs a yes/no question dialogue about one content item. Show stores the content, callback and
 * combatant, creates a UI box with this object as its control, fills title and message by
 * replacing placeholder tags, adds the choice buttons and opens the box paused while blocking UI
 * focus. Accept, cancel and button input record a choice index in current and close the box.
 * BoxClosed then lifts the focus block and reports the answer to the stored callback, true only
 * when index 0 was chosen.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;

	/// <summary>
	/// Content question control class.
	/// </summary>
	public class ContentQuestionControl : BaseData, IUIBoxControl, IUIBoxInput
	{
		/// <summary>
		/// Only read in Show, and only when useTitle is true.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout, EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<levelupcost> = level up costs, <level> = level (ability, equipment), <quantity> = quantity (items, equipment, etc.), <info> = info (e.g. quantity, use costs, etc.)")]
		[EditorCondition("useTitle", true), EditorEndCondition]
		[EditorAutoInit, EditorLanguageExport("Title")]
		public Content title;
		/// <summary>
		/// The UI box used to display the question dialogue.
		/// </summary>
		[EditorHelp("UI Box", "The UI box used to display the question dialogue.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		/// <summary>
		/// States if the title box gets used and displays a title.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		/// <summary>
		/// The message content.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout, EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<levelupcost> = level up costs, <level> = level (ability, equipment), <quantity> = quantity (items, equipment, etc.), <info> = info (e.g. quantity, use costs, etc.)")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		[EditorSeparator]
		public YesNoChoiceButtons choiceSettings
			= new YesNoChoiceButtons();

		/// <summary>
		/// The box opened by Show; the handlers compare it with origin so calls from any other box
		/// are ignored.
		/// </summary>
		protected IUIBox box;
		protected IContent content;
		/// <summary>
		/// Callback for the answer; BoxClosed clears it before calling, so it fires at most once
		/// per Show.
		/// </summary>
		protected QuestionClosed parent;

		protected Combatant combatant;

		/// <summary>
		/// Chosen index: -1 means no answer or canceled, 0 is the accept or first button, which is
		/// the only value reported as yes.
		/// </summary>
		protected int current = -1;
		
		public ContentQuestionControl() : base()
		{
		}
		
		public virtual int InputID
		{
			get { return Maki.Control.InputID; }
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
			Maki.UI.FocusBlocked = false;
			this.box = null;
			// Copy and clear the callback before invoking it, so a callback that calls Show again
			// keeps its new callback instead of having it wiped afterwards.
			QuestionClosed closed = this.parent;
			this.parent = null;
			if (closed != null)
			{
				// Example: Accepted sets 0 and gives true; Canceled sets -1 and gives false;
				// InputAccepted with index 1 also gives false.
				closed(this.current == 0 ? true : false);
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
			return true;
		}
		
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}
		
		public virtual void Accepted(IUIBox origin)
		{
			if (this.box == origin)
			{
				this.current = 0;
				this.box.Close();
			}
		}
		
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}
		
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		
		public virtual void Canceled(IUIBox origin)
		{
			if (this.box == origin)
			{
				// Only the cancel path plays a sound here; accept and button input close silently.
				origin.BoxSettings.Audio.PlayCancel();
				this.current = -1;
				this.box.Close();
			}
		}
		
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				this.current = index;
				this.box.Close();
			}
		}
		
		public virtual void InputSelected(IUIBox origin, int index)
		{
		}
		
		/// <summary>
		/// Fills the shared tags of the content, then the ORK-specific ones; each tag whose type
		/// check fails becomes an empty string, so no raw tag text stays visible.
		/// </summary>
		protected virtual void ReplaceContent(UIContent text)
		{
			text.ReplaceContent(this.content);
			text.Replace("<info>",
			             CombatantContentHelper.Get(this.content, this.combatant));
			string level = "";
			if (this.content is AbilityShortcut)
			{
				level = (this.content as AbilityShortcut).LevelFormatted;
			}
			else if (this.content is EquipShortcut)
			{
				level = (this.content as EquipShortcut).LevelFormatted;
			}
			else if (this.content is CombatantShortcut)
			{
				// For a combatant shortcut the level comes from that combatant's status, not from
				// the combatant passed to Show.
				level = (this.content as CombatantShortcut).Combatant.Status.LevelFormatted;
			}
			text.Replace("<level>", level);
			string levelupcost = "";
			if (this.content is ILevelUpCostText)
			{
				levelupcost = (this.content as ILevelUpCostText)
					.GetLevelUpCostString(this.combatant);
			}
			text.Replace("<levelupcost>", levelupcost);
			text.Replace("<quantity>", this.content is IInventoryShortcut ?
			             (this.content as IInventoryShortcut).QuantityFormatted : "");
		}
		
		public virtual void Show(IContent content, QuestionClosed parent, Combatant combatant)
		{
			this.content = content;
			this.parent = parent;
			this.combatant = combatant;
			// Reset so an answer from an earlier question is not reported if the box closes
			// without input.
			this.current = -1;
			this.box = this.uiBox.Create();
			if (this.box != null)
			{
				// Set before content and opening so the box routes its callbacks to this control.
				this.box.Control = this;
				UIContent messageText = this.message.GetContent();
				this.ReplaceContent(messageText);
				UIContent titleText = null;
				if (this.useTitle == true)
				{
					titleText = this.title.GetContent();
					// The title is replaced with the same content data as the message.
					this.ReplaceContent(titleText);
				}
				this.box.SetContent(titleText, messageText);
				this.choiceSettings.AddButtons(this.box);
				// The box is marked as paused, then opened, and only after that is UI focus
				// blocked; BoxClosed releases the block.
				this.box.InPause = true;
				this.box.Open();
				Maki.UI.FocusBlocked = true;
			}
			else if (this.parent != null)
			{
				// No box could be created, so the callback gets false at once and focus is never
				// blocked.
				this.parent(false);
			}
		}
	}
}

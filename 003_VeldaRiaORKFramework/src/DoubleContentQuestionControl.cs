using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Question box control template (displaying two contents).
	/// </summary>
	public class DoubleContentQuestionControl : BaseData, IUIBoxControl, IUIBoxInput
	{
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[
		EditorFoldout("Title Content", "The title content of the box."),
		EditorLabel(
		"Content 1:" +
		"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
		"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
		"\n<levelupcost> = level up costs, <level> = level (ability, equipment), <quantity> = quantity (items, equipment, etc.), <info> = info (e.g. quantity, use costs, etc.)" +
		"\nContent 2:" +
		"\n<name2> = name, <shortname2> = short name, <description2> = description, <icon2> = icon, <customcontent2=KEY> = custom content 'KEY'" +
		"\n<typename2> = type name, <typeshortname2> = type short name, <typedescription2> = type description, <typeicon2> = type icon, <typecustomcontent2=KEY> = type custom content 'KEY'" +
		"\n<levelupcost2> = level up costs, <level2> = level (ability, equipment), <quantity2> = quantity (items, equipment, etc.), <info2> = info (e.g. quantity, use costs, etc.)"),
		EditorCondition("useTitle", true),
		EditorAutoInit(),
		EditorEndFoldout,
		EditorEndCondition,
		EditorLanguageExport("Title")]
		public Content title = null;
		
		[EditorHelp("UI Box", "The UI box used to display the question dialogue.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", ""),
		EditorSeparator()]
		public bool useTitle = false;
		
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[
		EditorFoldout("Message Content", "The content displayed in the dialogue."),
		EditorLabel(
		"Content 1:" +
		"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
		"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
		"\n<levelupcost> = level up costs, <level> = level (ability, equipment), <quantity> = quantity (items, equipment, etc.), <info> = info (e.g. quantity, use costs, etc.)" +
		"\nContent 2:" +
		"\n<name2> = name, <shortname2> = short name, <description2> = description, <icon2> = icon, <customcontent2=KEY> = custom content 'KEY'" +
		"\n<typename2> = type name, <typeshortname2> = type short name, <typedescription2> = type description, <typeicon2> = type icon, <typecustomcontent2=KEY> = type custom content 'KEY'" +
		"\n<levelupcost2> = level up costs, <level2> = level (ability, equipment), <quantity2> = quantity (items, equipment, etc.), <info2> = info (e.g. quantity, use costs, etc.)"),
		EditorEndFoldout,
		EditorLanguageExport("Message")]
		public Content message = new Content();
		[EditorSeparator()]
		public YesNoChoiceButtons choiceSettings = new YesNoChoiceButtons();
		
		protected IUIBox box = null;

		/// <summary>
		/// The content.
		/// </summary>
		protected IContent content = null;
		/// <summary>
		/// The content2.
		/// </summary>
		protected IContent content2 = null;
		
		/// <summary>
		/// the current index (-1 if no index selected).
		/// </summary>
		protected int current = -1;

		/// <summary>
		/// The event to invoke after close/cancel.
		/// </summary>
		protected QuestionClosed parent = null;
		/// <summary>
		/// The combatant to get infos from (if available).
		/// </summary>
		protected Combatant combatant = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.DoubleContentQuestionControl"/> class.
		/// </summary>
		public DoubleContentQuestionControl()
		{

		}
		/// <summary>
		/// Gets the input index.
		/// </summary>
		/// <value>The input index.</value>
		public virtual int InputID
		{
			get
			{
				return Maki.Control.InputID;
			}
		}

		/// <summary>
		/// Gets called on update, if the box is focused and can be controlled.
		/// </summary>
		/// <returns><c>true</c> if an action was performed, <c>false</c> if not.</returns>
		/// <param name="origin">The representing box of this control.</param>
		public virtual bool Tick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Gets called on update, if the box is focused but can't be controlled.
		/// </summary>
		/// <returns><c>true</c> if an action was performed, <c>false</c> if not.</returns>
		/// <param name="origin">The representing box of this control.</param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Gets called on update, if the box can't be controlled.
		/// </summary>
		/// <returns><c>true</c> if an action was performed, <c>false</c> if not.</returns>
		/// <param name="origin">The representing box of this control.</param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Gets called after the ui box got opened completely.
		/// </summary>
		/// <param name="origin">The representing box of this control.</param>
		public virtual void BoxOpened(IUIBox origin)
		{

		}

		/// <summary>
		/// Gets called after the ui box got closed completely.
		/// </summary>
		/// <param name="origin">The representing box of this control.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Releases the focus block set at the end of Show; this runs on every close, whether
			// it came from accept, cancel or an input index.
			Maki.UI.FocusBlocked = false;

			// Dropping the box first means any late Accepted, Canceled or InputAccepted call from
			// the closed box fails the origin check and is ignored.
			this.box = null;
			// The callback is cleared before it is invoked, so the callback can safely call Show
			// again on this control without its new callback being wiped afterwards.
			var parent = this.parent;
			this.parent = null;

			if(parent != null)
			{
				// Passes true only when the accepted index is 0, so the OK button and input index
				// 0 both mean yes; a cancel (index -1) or any other accepted index means no.
				parent(this.current == 0);
			}
		}

		/// <summary>
		/// Gets called when focus got added.
		/// </summary>
		/// <param name="origin">The representing box of this control.</param>
		public virtual void FocusGained(IUIBox origin)
		{

		}

		/// <summary>
		/// Gets called when focus got removed.
		/// </summary>
		/// <param name="origin">The representing box of this control.</param>
		public virtual void FocusLost(IUIBox origin)
		{

		}

		/// <summary>
		/// Gets called on a click/touch out of the box, if it's focused.
		/// </summary>
		/// <param name="origin">The representing box of this control.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{

		}

		/// <summary>
		/// Gets called to show the ok/accept button.
		/// </summary>
		/// <returns><c>true</c> if the button should be shown, <c>false</c> if not.</returns>
		/// <param name="origin">The representing box of this control.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets called to check if the ok/accept button is active (clickable).
		/// </summary>
		/// <returns><c>true</c> if the button should be active, <c>false</c> if not.</returns>
		/// <param name="origin">The representing box of this control.</param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets called if the ok/accept button got clicked/touched.
		/// </summary>
		/// <param name="origin">The representing box of this control.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// Only the box created by the latest Show may set the result, so events from another
			// box using this control are ignored.
			if(this.box == origin)
			{
				// Index 0 is the value BoxClosed treats as yes.
				this.current = 0;
				this.box.Close();
			}
		}

		/// <summary>
		/// Gets called to show the cancel button.
		/// </summary>
		/// <returns><c>true</c> if the button should be shown, <c>false</c> if not.</returns>
		/// <param name="origin">The representing box of this control.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets called to check if the cancel button is active (clickable).
		/// </summary>
		/// <returns><c>true</c> if the button should be active, <c>false</c> if not.</returns>
		/// <param name="origin">The representing box of this control.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// Gets called if the cancel button got clicked/touched.
		/// </summary>
		/// <param name="origin">The representing box of this control.</param>
		public virtual void Canceled(IUIBox origin)
		{
			if(this.box == origin)
			{
				origin.BoxSettings.Audio.PlayCancel();
				// -1 marks "no selection", which BoxClosed reports as no.
				this.current = -1;
				this.box.Close();
			}
		}
		
		/// <summary>
		/// Gets called if an input index got accepted.
		/// </summary>
		/// <param name="origin">The representing box of this control.</param>
		/// <param name="index">The accepted input index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if(this.box == origin)
			{
				// The index is stored as-is; BoxClosed reports true only if it is 0.
				this.current = index;
				this.box.Close();
			}
		}

		/// <summary>
		/// Gets called if an input index got selected.
		/// </summary>
		/// <param name="origin">The representing box of this control.</param>
		/// <param name="index">The selected input index.</param>
		public virtual void InputSelected(IUIBox origin, int index)
		{

		}
		
		/// <summary>
		/// Replaces the content of the text.
		/// </summary>
		/// <param name="text">The content text.</param>
		protected virtual void ReplaceContent(UIContent text)
		{
			// Fills the content 1 placeholders in the order listed in the editor label; each
			// placeholder gets an empty string when the content has no matching value.
			text.ReplaceContent(this.content);
			text.Replace("<info>", CombatantContentHelper.Get(this.content, this.combatant));
			
			string level = "";
			// Only ability, equipment and combatant shortcuts carry a level; for any other content
			// <level> is replaced with an empty string so the tag never shows up as raw text.
			if(this.content is AbilityShortcut)
			{
				level = ((AbilityShortcut)this.content).LevelFormatted;
			}
			else if(this.content is EquipShortcut)
			{
				level = ((EquipShortcut)this.content).LevelFormatted;
			}
			else if(this.content is CombatantShortcut)
			{
				// For a combatant shortcut the level is read from the combatant's status, not from
				// the shortcut.
				level = ((CombatantShortcut)this.content).Combatant.Status.LevelFormatted;
			}
			text.Replace("<level>", level);
			
			string lc = "";
			if(this.content is ILevelUpCostText)
			{
				// Level up costs are worked out for the combatant passed to Show, which may be
				// null.
				lc = ((ILevelUpCostText)this.content).GetLevelUpCostString(this.combatant);
			}
			text.Replace("<levelupcost>", lc);
			text.Replace("<quantity>", this.content is IInventoryShortcut ? ((IInventoryShortcut)this.content).QuantityFormatted : "");
			
			// Content 2 uses the same steps as content 1, but with the suffixed tags passed in
			// explicitly, so the two sets of placeholders never clash.
			text.ReplaceContent(this.content2, "<name2>", "<shortname2>", "<description2>", "<icon2>", "<customcontent2=", "<typename2>", "<typeshortname2>", "<typedescription2>", "<typeicon2>", "<typecustomcontent2=");
			text.Replace("<info2>", CombatantContentHelper.Get(this.content2, this.combatant));
			
			level = "";
			if(this.content2 is AbilityShortcut)
			{
				level = ((AbilityShortcut)this.content2).LevelFormatted;
			}
			else if(this.content2 is EquipShortcut)
			{
				level = ((EquipShortcut)this.content2).LevelFormatted;
			}
			else if(this.content2 is CombatantShortcut)
			{
				level = ((CombatantShortcut)this.content2).Combatant.Status.LevelFormatted;
			}
			text.Replace("<level2>", level);
			
			lc = "";
			if(this.content2 is ILevelUpCostText)
			{
				lc = ((ILevelUpCostText)this.content2).GetLevelUpCostString(this.combatant);
			}
			text.Replace("<levelupcost2>", lc);
			text.Replace("<quantity2>", this.content2 is IInventoryShortcut ? ((IInventoryShortcut)this.content2).QuantityFormatted : "");
		}

		/// <summary>
		/// Show the specified 'content', 'content2', 'parent'.
		/// </summary>
		/// <param name="content">The major content.</param>
		/// <param name="content2">The secondary content.</param>
		/// <param name="parent">The parent event to invoke after box close/cancel.</param>
		public virtual void Show(IContent content, IContent content2, QuestionClosed parent,
		                         Combatant combatant)
		{
			this.content = content;
			this.content2 = content2;

			this.parent = parent;
			this.combatant = combatant;
			this.current = -1;

			// The UI box is created anew on every Show; the content, callback and combatant are
			// stored before this, so they are already set if the box fails to be created.
			this.box = this.uiBox.Create();

			if(this.box != null)
			{
				// Box events are routed to this control, which the origin checks in the accept and
				// cancel handlers depend on.
				this.box.Control = this;

				var ctext = this.message.GetContent();
				this.ReplaceContent(ctext);

				UIContent ttext = null;
				// The title is only built when it is enabled, because title is null by default;
				// with no title, a null title is passed to the box.
				if(this.useTitle)
				{
					ttext = this.title.GetContent();
					this.ReplaceContent(ttext);
				}

				this.box.SetContent(ttext, ctext);

				this.choiceSettings.AddButtons(this.box);

				// The dialog is marked to run during pause, and FocusBlocked keeps other boxes
				// from taking focus until BoxClosed clears it.
				this.box.InPause = true;
				this.box.Open();

				Maki.UI.FocusBlocked = true;
			}
			else if(this.parent != null)
			{
				/* no box available */
				this.parent(false);
			}
		}

	}
}

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Target confirmation control.
	/// </summary>
	public class TargetConfirmationControl : BaseData, IUIBoxControl, IUIBoxInput
	{
		[EditorTitleLabel("Display In")]
		public BattleSystemCheck battleSystemCheck = new BattleSystemCheck();
		[EditorHelp("UI Box", "The UI box used to display the target confirmation.", "")]
		[EditorSeparator]
		public Makinom.UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.")]
		[EditorEndFoldout]
		[EditorLabel("Action:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser/Target:\n<user> = user information text, <target> = target information text")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;
		[EditorHelp("Message Content", "The content displayed in the question dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the question dialogue.")]
		[EditorEndFoldout]
		[EditorLabel("Action:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\nUser/Target:\n<user> = user information text, <target> = target information text")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();
		[EditorSeparator]
		public Makinom.UI.YesNoChoiceButtons choiceSettings = new YesNoChoiceButtons();
		[EditorHelp("Own User Layout", "Override the default target information layout and use a custom layout for the user of the ability/item.", "")]
		[EditorFoldout("User Information Layout", "Optionally override the default target information layout for the user of the ability/item.")]
		public bool ownUserLayout = false;
		[EditorEndFoldout]
		[EditorCondition("ownUserLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TargetInformationLayout userLayout;
		[EditorHelp("Use Bestiary Information", "Display the target's status information based on the bestiary.\nIf disabled, the full status information of the combatant will be displayed, regardless of what the player learned in the bestiary.", "")]
		[EditorFoldout("Target Information Layout", "Optionally override the default target information layout for the targets of the ability/item.")]
		public bool targetBestiaryInformation = false;
		[EditorHelp("Separation Text", "The text displayed between 2 targets.", "")]
		[EditorFoldout("Separation Text", "The text displayed between 2 targets.")]
		[EditorEndFoldout]
		public LanguageData<TextContent> targetSeparation = new LanguageData<TextContent>();
		[EditorHelp("Own Target Layout", "Override the default target information layout and use a custom layout for the targets of the ability/item.", "")]
		public bool ownTargetLayout = false;
		[EditorEndFoldout]
		[EditorCondition("ownTargetLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TargetInformationLayout targetLayout;

		/// <summary>
		/// The UI box.
		/// </summary>
		protected IUIBox box;
		/// <summary>
		/// The action, that the confirmation is for.
		/// </summary>
		protected BaseAction action;
		/// <summary>
		/// The callback, when the confirmation is accepted or canceled.
		/// </summary>
		protected QuestionClosed callback;

		/// <summary>
		/// The index of the selected choice.
		/// </summary>
		protected int current = -1;
		
		/// <summary>
		/// Gets the input id.
		/// </summary>
		public int InputID { get { return Maki.Control.InputID; } }

		/// <summary>
		/// Performs UI box tick actions (focused).
		/// </summary>
		/// <param name="origin">The UI box, that started the tick.</param>
		public virtual bool Tick(IUIBox origin) { return false; }

		/// <summary>
		/// Performs UI box tick actions (unfocused).
		/// </summary>
		/// <param name="origin">The UI box, that started the tick.</param>
		public virtual bool UnfocusedTick(IUIBox origin) { return false; }
		
		/// <summary>
		/// Performs UI box tick action (not controllable).
		/// </summary>
		/// <param name="origin">The UI box, that started the tick.</param>
		public virtual bool NotControlableTick(IUIBox origin) { return false; }

		/// <summary>
		/// Called when the box is opened.
		/// </summary>
		/// <param name="origin">The UI box, that called this method.</param>
		public virtual void BoxOpened(IUIBox origin) { }
		/// <summary>
		/// Called when the box is closed.
		/// </summary>
		/// <param name="origin">The UI box, that called this method.</param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Clears the focus block set at the end of Show, so other UI boxes can take focus
			// again once this dialogue is gone.
			Maki.UI.FocusBlocked = false;

			this.box = null;

			Maki.UI.FocusBlocked = false;

			this.box = null;

			// The callback fires once per Show and is then cleared, so a second close event for
			// the same box cannot report the result twice.
			if (this.callback != null)
			{
				// Only choice index 0 counts as confirmed; cancel stores -1, and any other input
				// index also reports false.
				this.callback(this.current == 0);
				this.callback = null;
			}
		}
		/// <summary>
		/// Called when the focus is gained.
		/// </summary>
		/// <param name="origin">The UI box, that called this method.</param>
		public virtual void FocusGained(IUIBox origin) { }
		/// <summary>
		/// Called when the focus is lost.
		/// </summary>
		/// <param name="origin">The UI box, that called this method.</param>
		public virtual void FocusLost(IUIBox origin) { }
		
		/// <summary>
		/// Called when clicked outside the box.
		/// </summary>
		/// <param name="origin">The UI box, that called this method.</param>
		public virtual void OutOfBoxClicked(IUIBox origin) { }
		/// <summary>
		/// Determines whether the ok button should be visible.
		/// </summary>
		/// <returns><c>true</c> if the ok button should be visible; otherwise, <c>false</c>.</returns>
		/// <param name="origin">The UI box, that called this method.</param>
		public virtual bool IsOkButtonVisible(IUIBox origin) { return true; }
		/// <summary>
		/// Determines whether the ok button should be active.
		/// </summary>
		/// <returns><c>true</c> if the ok button should be active; otherwise, <c>false</c>.</returns>
		/// <param name="origin">The UI box, that called this method.</param>
		public virtual bool IsOkButtonActive(IUIBox origin) { return true; }
		/// <summary>
		/// Called when the ok button was selected.
		/// </summary>
		/// <param name="origin">The UI box, that called this method.</param>
		public virtual void Accepted(IUIBox origin)
		{
			// Events from a box other than the one this control opened are ignored, so a stale box
			// cannot close or answer the current confirmation.
			if (this.box == origin)
			{
				// Index 0 is the value BoxClosed reads as confirmation, so accepting must set it
				// before Close triggers BoxClosed.
				this.current = 0;
				this.box.Close();
			}
		}
		/// <summary>
		/// Determines whether the cancel button should be visible.
		/// </summary>
		/// <returns><c>true</c> if the cancel button should be visible; otherwise, <c>false</c>.</returns>
		///<param name="origin">The UI box, that called this method.</param>
		public virtual bool IsCancelButtonVisible(IUIBox origin) { return true; }
		/// <summary>
		/// Determines whether the cancel button should be active.
		/// </summary>
		/// <returns><c>true</c> if the cancel button should be active; otherwise, <c>false</c>.</returns>
		///<param name="origin">The UI box, that called this method.</param>
		public virtual bool IsCancelButtonActive(IUIBox origin) { return true; }
		/// <summary>
		/// Called when the cancel button was selected.
		/// </summary>
		/// <param name="origin">The UI box, that called this method.</param>
		public virtual void Canceled(IUIBox origin)
		{
			// Same guard as Accepted: only the box opened by Show can cancel the confirmation.
			if (this.box == origin)
			{
				origin.BoxSettings.Audio.PlayCancel();
				// -1 makes BoxClosed report false to the callback.
				this.current = -1;
				this.box.Close();
			}
		}
		/// <summary>
		/// Called when an input was selected.
		/// </summary>
		/// <param name="origin">The UI box, that called this method.</param>
		/// <param name="index">Index.</param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				// The raw choice index is stored; BoxClosed treats only 0 as yes, so the yes
				// button is expected at index 0 of the choice buttons.
				this.current = index;
				this.box.Close();
			}
		}
		/// <summary>
		/// Called when an input was selected.
		/// </summary>
		/// <param name="origin">The UI box, that called this method.</param>
		/// <param name="index">Index.</param>
		public virtual void InputSelected(IUIBox origin, int index) { }
		
		/// <summary>
		/// Replaces the shortcuts and information texts of the user and target.
		/// </summary>
		/// <param name="text">The content of the text.</param>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="userContent">The content of the user's information text.</param>
		/// <param name="targetContent">The content of the target's information text.</param>
		protected virtual void ReplaceContent(UIContent text, IShortcut shortcut, UIContent userContent, 
			UIContent targetContent)
		{
			// Action placeholders are replaced first, then <user> and <target> are swapped for the
			// built information texts.
			text.ReplaceContent(shortcut);
			text.Replace("<user>", userContent);
			text.Replace("<target>", targetContent);
		}

		/// <summary>
		/// Shows the target confirmation.
		/// </summary>
		/// <param name="action">The action, the confirmation is for.</param>
		/// <param name="callback">The callback, when the message box is closed.</param>
		public virtual void Show(BaseAction action, QuestionClosed callback)
		{
			// Stores the action and callback before the box exists, so BoxClosed can answer even
			// if the box closes during setup.
			this.action = action;
			this.callback = callback;
			this.current = -1;

			// If no box can be created, the callback is answered with false at the end of this
			// method, so the action is treated as not confirmed.
			this.box = this.uiBox.Create();
			if (this.box != null)
			{
				// Routes the box's button and input events back to this control, which drives
				// Accepted, Canceled and BoxClosed.
				this.box.Control = this;

				// Without an own user layout, the shared target information layout from the target
				// settings is used.
				TargetInformationLayout layout = this.ownUserLayout ? this.userLayout :
					ORK.TargetSettings.targetInformationLayout;

				// The user text takes no bestiary flag, unlike the target texts built below.
				UIContent user = layout.GetText(this.action.User, new StatusChangeInformation(this.action.Shortcut, 
					this.action.User), this.action.Shortcut);

				layout = this.ownTargetLayout ? this.targetLayout :
					ORK.TargetSettings.targetInformationLayout;

                // Stays null if the action has no target list or every entry is null, so <target>
                // is replaced with null content.
                UIContent targets = null;
                if (this.action.target != null)
				{
					for (int index = 0; index < this.action.target.Count; index++)
					{
						if (this.action.target[index] != null)
						{
                            UIContent target = layout.GetText(this.action.target[index], new StatusChangeInformation(
								this.action.Shortcut, this.action.User, this.action.target[index]), 
								this.action.Shortcut, this.targetBestiaryInformation);
							// The first non-null target becomes the base text; each later one is
							// appended after the separation text, e.g. three targets give "A, B,
							// C" with ", " as separator.
							if (targets == null)
								targets = target;
							else
							{
								// The separation text is read for every appended target, so it
								// follows the current language.
								UIText separatorText = this.targetSeparation.Current;
								targets.Add(target, separatorText.Text);
							}
						}
					}
				}

				UIContent content = this.message.GetContent();
                this.ReplaceContent(content, this.action.Shortcut, user, targets);

				// Stays null when no title is used, so SetContent gets no title.
				UIContent title = null;
				if (this.useTitle)
				{
					title = this.title.GetContent();
                    this.ReplaceContent(title, this.action.Shortcut, user, targets);
                }

                this.box.SetContent(title, content);

				this.choiceSettings.AddButtons(this.box);

				// The box is opened as a pause box, and focus is blocked so only this dialogue
				// reacts until BoxClosed clears the block.
				this.box.InPause = true;
                this.box.Open();

				Maki.UI.FocusBlocked = true;
			}
			else if (this.callback != null)
				this.callback(false);
		}
	}
}

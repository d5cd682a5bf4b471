/*
 * Builds a list of manager buttons from the configured items, shows it in a UI box and can show a
 * second, non-focusable info box for the selected shortcut slot. Show(MenuScreen) stores the
 * screen, subscribes to the combatant's shortcut change event and calls Show(), which rebuilds the
 * parallel lists choice and choiceAction plus lastCheck from item. Because choiceAction maps each
 * displayed button back to its item index, every index coming from the box is translated through
 * it before an item is used. Tick rechecks item requirements every checkTimeout seconds, while
 * Close and BoxClosed unsubscribe and release both boxes.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{
	/// <summary>
	/// The part sets itself as Control of both the main box and the slot info box, so every
	/// IUIBoxControl callback can receive either box as origin and compares it against box or
	/// slotInfoBox before acting.
	/// </summary>
	[EditorSettingInfo("Manager",
		"Allows changing the default actions or displayed types of other menu parts, shortcut slot assignments " +
		"and other things.")]
	public class ManagerMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput, IUIBoxDrop
	{
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorLabel("User (Combatant):" +
		             "\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'" +
		             "\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorEndFoldout]
		[EditorLanguageExport("Title")]
		public Content title;
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorLabel("Content:" +
		             "\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
		             "\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
		             "\nUser (Combatant):" +
		             "\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'" +
		             "\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useSlotTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorEndFoldout]
		[EditorLanguageExport("Title")]
		public Content slotTitle;

		/// <summary>
		/// The UI box used to display the manager.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box used to display the manager button list.\n\n" +
		                      "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.",
			"")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// The time in seconds between 2 requirement checks for the menu items.
		/// </summary>
		[EditorHelp("Check Timeout (s)", "The time in seconds between 2 requirement checks for the menu items.", "")]
		[EditorLimit(0, false)]
		public float checkTimeout = 1f;

		/// <summary>
		/// Displays the title on top of the message.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;

		/// <summary>
		/// The content of the box.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):" +
		             "\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'" +
		             "\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();

		/// <summary>
		/// Defines the layout of the assigned slot buttons.
		/// </summary>
		[EditorFoldout("Assigned Slot Content Layout",
			"Define the layout of the assigned shortcut slot buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout assignedSlotLayout = new ORKButtonContentLayout();

		/// <summary>
		/// The header texts.
		/// </summary>
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		public Headers headers = new Headers();
		
		/// <summary>
		/// The items of the manager.
		/// </summary>
		[EditorArray("Add Manager Item", "Adds a manager item.", "",
			"Remove", "Removes this manager item.", "",
			isMove = true, isCopy = true,
			foldout = true, foldoutText = new string[]
			{
				"Manager Item", "Define the content and action of this manager item.", ""
			})]
		public ManagerMenuItem[] item = new ManagerMenuItem[0];
		
		/// <summary>
		/// Show shortcut slot assignments.
		/// </summary>
		[EditorHelp("Show Slot Info Box", "Show an information box while having a shortcut slot selected.", "")]
		[EditorFoldout("Shortcut Slot Info Box",
			"Optionally show an information box while having a shortcut slot selected.", "")]
		public bool showSlotInfo = false;
		
		/// <summary>
		/// The UI box for the slot information.
		/// </summary>
		[EditorHelp("UI Box", "Select the UI box used to display each individual loot item.\n\n" +
		                      "UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.",
			"")]
		[EditorCondition("showSlotInfo", true)]
		public UIBoxLayoutSelection slotInfoUIBox = new UIBoxLayoutSelection();
		
		/// <summary>
		/// Displays the title on top of the slot's message.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		public bool useSlotTitle = false;
		
		/// <summary>
		/// The message/content of the slot's info box.
		/// </summary>
		[EditorFoldout("Content Message", "The content and HUD used to display the slot's information.")]
		[EditorEndFoldout]
		[EditorLabel("Content:" +
		             "\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
		             "\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
		             "\nUser (Combatant):" +
		             "\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'" +
		             "\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		public ContentWithHUD slotContent = new ContentWithHUD();

		/// <summary>
		/// Enable tooltips on the info box.
		/// </summary>
		[EditorHelp("Show Tooltip", "Show a tooltip when the cursor is over a info box.", "")]
		public bool slotInfoShowTooltip = false;

		/// <summary>
		/// Show the info box for empty slots.
		/// </summary>
		[EditorHelp("Show Empty Slot", "Show the info box for empty/unassigned slots.", "")]
		[EditorFoldout("Empty Slot", "Optionally show the info box for unassigned/empty shortcut slots.", "")]
		public bool slotInfoShowEmptySlot = false;

		/// <summary>
		/// The empty shortcut slot content.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("slotInfoShowEmptySlot", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public LanguageContentInformation slotInfoEmptySlotContent;
		
		/// <summary>
		/// Show the info box for other buttons.
		/// </summary>
		[EditorHelp("Show Other Buttons", "Show the info box for other buttons.", "")]
		[EditorFoldout("Other Buttons", "Optionally show the info box for other buttons.", "")]
		public bool slotInfoShowOtherButtons = false;

		/// <summary>
		/// The other buttons content.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout(2)]
		[EditorCondition("slotInfoShowOtherButtons", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public LanguageContentInformation slotInfoOtherButtonContent;
		
		/// <summary>
		/// The UI box of the menu.
		/// </summary>
		protected IUIBox box;

		/// <summary>
		/// The slot info box of the menu.
		/// </summary>
		protected IUIBox slotInfoBox;
		
		/// <summary>
		/// The UI button inputs.
		/// </summary>
		protected List<UIButtonInputContent> choice;
		
		/// <summary>
		/// The action ids.
		/// </summary>
		protected List<int> choiceAction;
		
		/// <summary>
		/// The last requirement check.
		/// </summary>
		protected bool[] lastCheck;

		/// <summary>
		/// The actual selected index.
		/// </summary>
		protected int current = 0;
		
		/// <summary>
		/// The next requirement check timestamp.
		/// </summary>
		protected float checkTimestamp = -1;

		/// <inheritdoc />
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// A timestamp of -1 is never later than Time.realtimeSinceStartup, which is not
			// negative, so the next Tick of the main box runs the requirement check at once for
			// the new data.
			this.checkTimestamp = -1;
		}

		/// <inheritdoc />
		public override bool Controlable
		{
			// Controllability is not stored; reading it reports whether the main box is open, and
			// setting it is only forwarded to whichever boxes currently exist.
			get { return this.IsOpened; }
			set
			{
				if (this.box != null)
				{
					this.box.IsControlable = value;
				}

				if (this.slotInfoBox != null)
				{
					this.slotInfoBox.IsControlable = value;
				}
			}
		}

		/// <inheritdoc />
		public override bool IsOpened => this.box != null && this.box.IsOpen;

		/// <inheritdoc />
		public override bool IsClosed => this.box == null;

		/// <inheritdoc cref="IUIBoxControl.Tick" />
		public virtual bool Tick(IUIBox origin)
		{
			// Only the main box drives the requirement check; ticks from the slot info box do
			// nothing and return false.
			if (this.box == origin)
			{
				if (this.checkTimestamp <= Time.realtimeSinceStartup)
				{
					for (var i = 0; i < this.item.Length; i++)
					{
						// Since && binds tighter than ||, this reads as "no requirement, or an
						// assigned requirement asset whose check passes"; an item that uses a
						// requirement but has no asset counts as failed.
						var check = !this.item[i].useRequirement ||
						            this.item[i].requirement.StoredAsset != null &&
						            this.item[i].requirement.StoredAsset.Settings.Check();
						// Only a change since the last check matters, so a requirement that stays
						// failed does not touch the buttons again.
						if (this.lastCheck[i] != check)
						{
							if (this.item[i].requirementHide)
							{
								// For items hidden by their requirement, a change means a button
								// must be added or removed, so the whole list is rebuilt; Show
								// replaces lastCheck and choiceAction, which is why the loop stops
								// here instead of continuing with stale arrays.
								this.Show();
								break;
							}
							else
							{
								// Items that are not hidden always have a button, so their button
								// is found through choiceAction and only switched between active
								// and inactive, keeping the list layout and selection intact.
								var index = this.choiceAction.IndexOf(i);
								if (index >= 0)
								{
									this.choice[index].IsActive = check;
								}
							}

							// Storing the new result makes the next check react only to a further
							// change.
							this.lastCheck[i] = check;
						}
					}

					// Uses unscaled real time, so checks keep running while the game is paused;
					// with checkTimeout 1, a check at 10.0 schedules the next one for 11.0.
					this.checkTimestamp = Time.realtimeSinceStartup + this.checkTimeout;
				}
			}

			return false;
		}

		/// <inheritdoc cref="IUIBoxControl.UnfocusedTick" />
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			// Requirement checks keep running while the box is unfocused.
			return this.Tick(origin);
		}

		/// <inheritdoc cref="IUIBoxControl.NotControlableTick" />
		public virtual bool NotControlableTick(IUIBox origin)
		{
			// Requirement checks also keep running while the box is not controllable.
			return this.Tick(origin);
		}

		/// <inheritdoc cref="IUIBoxControl.BoxOpened" />
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <inheritdoc />
		public override void Close(bool closeImmediately)
		{
			// Removes the subscription made in Show(MenuScreen) or ChangeCombatant, so a closed
			// part no longer reacts to shortcut changes.
			if (this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Events.ShortcutsChangedSimple -= this.MarkRefresh;
			}

			if (UIBoxSetting.IsActive(this.box))
			{
				// An immediate close detaches the control and drops the reference right away; a
				// normal close leaves the box to finish and its reference is cleared later in
				// BoxClosed.
				if (closeImmediately)
				{
					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					this.box.Close();
				}
			}

			if (UIBoxSetting.IsActive(this.slotInfoBox))
			{
				if (closeImmediately)
				{
					this.slotInfoBox.Control = null;
					this.slotInfoBox.CloseImmediately();
					this.slotInfoBox = null;
				}
				else
				{
					this.slotInfoBox.Close();
				}
			}
		}

		/// <inheritdoc cref="IUIBoxControl.BoxClosed" />
		public virtual void BoxClosed(IUIBox origin)
		{
			// One callback serves both boxes, so the origin decides which reference is released;
			// IsClosed then reports true once the main box is gone.
			if (this.box == origin)
			{
				this.box = null;
			}

			if (this.slotInfoBox == origin)
			{
				this.slotInfoBox = null;
			}
		}

		/// <inheritdoc cref="IUIBoxControl.FocusGained" />
		public virtual void FocusGained(IUIBox origin)
		{
			if (this.box == origin && UIBoxSetting.IsActive(this.box))
			{
				// The bounds check matters because current can point past the list after a rebuild
				// that produced fewer buttons.
				if (this.choice != null && this.current >= 0 && this.current < this.choice.Count)
				{
					this.screen.ShowDescription(this.choice[this.current], null, this.box);
				}
			}
		}

		/// <inheritdoc cref="IUIBoxControl.FocusLost" />
		public virtual void FocusLost(IUIBox origin)
		{
		}

		/// <inheritdoc />
		public override bool FocusFirst()
		{
			if (this.box != null)
			{
				this.box.RequestFocus();
				return true;
			}

			return false;
		}

		/// <inheritdoc />
		public override bool IsFocused()
		{
			return this.box != null && this.box.IsFocused;
		}

		/// <inheritdoc cref="IUIBoxControl.OutOfBoxClicked"/>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <inheritdoc cref="IUIBoxControl.IsOkButtonVisible" />
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <inheritdoc cref="IUIBoxControl.IsOkButtonActive" />
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <inheritdoc cref="IUIBoxControl.Accepted" />
		public virtual void Accepted(IUIBox origin)
		{
			// The OK button reuses the input path with the box's selected index, so both ways of
			// accepting run the same item action.
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		/// <inheritdoc cref="IUIBoxControl.IsCancelButtonVisible" />
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <inheritdoc cref="IUIBoxControl.IsCancelButtonActive" />
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <inheritdoc cref="IUIBoxControl.Canceled" />
		public virtual void Canceled(IUIBox origin)
		{
			// Only canceling the main list plays the cancel sound and closes the whole menu
			// screen.
			if (this.box == origin)
			{
				origin.BoxSettings.Audio.PlayCancel();
				this.screen.Close();
			}
		}

		/// <inheritdoc cref="IUIBoxInput.InputAccepted" />
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			// index is a button index; choiceAction turns it into an item index, e.g. with item 1
			// hidden choiceAction is [0, 2], so button 1 runs item 2.
			if (this.box == origin && index >= 0 && index < this.choice.Count)
			{
				this.current = index;
				this.item[this.choiceAction[this.current]].Selected(this, true);
			}
		}

		/// <inheritdoc cref="IUIBoxInput.InputSelected"/>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (this.box == origin)
			{
				if (index >= 0 && index < this.choice.Count)
				{
					this.current = index;
					this.screen.ShowDescription(this.choice[this.current], null, this.box);

					var item = this.item[this.choiceAction[this.current]];
					// Items set to act on selection run at once with false as the second argument,
					// but only while their button is active; every other selection calls Clear
					// instead.
					if (item.settings.UseOnSelection && this.choice[this.current].IsActive)
					{
						item.Selected(this, false);
					}
					else
					{
						ManagerMenuItem.Clear(this, true);
					}

					// The slot info box follows the selection, so it is refreshed after every
					// valid selection change.
					this.ShowSlotInfo();
				}
			}
		}

		/// <inheritdoc />
		public virtual bool DropReceived(IUIBox origin, int index, DragInfo drag)
		{
			// Only shortcut drags onto an existing button are handled; the item's settings decide
			// whether the drop is taken and that result is returned.
			if (drag != null && this.box == origin && index >= 0 && index < this.choice.Count &&
			    drag.Content is DragShortcutWrapper)
			{
				return this.item[this.choiceAction[index]].settings.DropReceived(this,
					(DragShortcutWrapper) drag.Content);
			}

			return false;
		}

		/// <inheritdoc />
		public override bool ShowFirstDescription()
		{
			// A description is shown only while the main box has focus and current points to an
			// existing button.
			if (this.box != null && this.box.IsFocused &&
			    this.choice != null && this.current >= 0 && this.current < this.choice.Count)
			{
				this.screen.ShowDescription(this.choice[this.current], null, this.box);
				return true;
			}

			return false;
		}

		/// <inheritdoc />
		public override void ResetSelection()
		{
			this.current = 0;
		}

		/// <inheritdoc />
		public override void Refresh()
		{
			// Clears the pending refresh flag before rebuilding, then rebuilds the list.
			this.markRefresh = false;
			this.Show();
		}

		/// <inheritdoc />
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			// Without remembered selection the list starts at the first button each time the part
			// is shown; otherwise Show selects the previous index again.
			if (!this.screen.RememberSelection)
			{
				this.current = 0;
			}

			// Shortcut changes of the current combatant mark the part for refresh; Close and
			// ChangeCombatant remove this handler again.
			this.screen.Combatant.Events.ShortcutsChangedSimple += this.MarkRefresh;

			this.Show();
		}

		/// <summary>
		/// Shows the box.
		/// </summary>
		public void Show()
		{
			this.choice = new List<UIButtonInputContent>();
			this.choiceAction = new List<int>();
			// lastCheck starts from each new button's active state, so Tick compares requirements
			// against what is actually displayed.
			this.lastCheck = new bool[this.item.Length];
			for (var i = 0; i < this.item.Length; i++)
			{
				var uibtn = this.item[i].CreateButton(this, this.assignedSlotLayout);
				this.lastCheck[i] = uibtn.IsActive;
				// A button whose item fails its requirement is left out only when that item hides
				// on failure; otherwise it is added and shown inactive.
				if (uibtn.IsActive || !this.item[i].requirementHide)
				{
					this.choice.Add(uibtn);
					this.choiceAction.Add(i);
				}
			}

			// Rebuilding restarts the check interval, so the next requirement check comes
			// checkTimeout seconds after this rebuild.
			this.checkTimestamp = Time.realtimeSinceStartup + this.checkTimeout;

			// An existing box that is still open is reused and only refilled; a new box is created
			// when there is none or the old one is closing.
			if (this.box == null || this.box.IsClosingOrClosed)
			{
				this.box = this.uiBox.Create();
				if (this.box != null)
				{
					// Setting Control routes this box's callbacks back to the part, and the box
					// follows the screen's pause setting.
					this.box.Control = this;
					this.box.InPause = this.screen.pauseGame;
				}
			}

			if (this.box != null)
			{
				this.box.SchematicContext = this.screen.Combatant;
				// Title and message are resolved through the screen's user content, so user
				// (combatant) placeholders are filled in; without useTitle no title is passed.
				this.box.SetContent(this.useTitle ? this.screen.GetUserContent(this.title.GetContent()) : null, 
					this.screen.GetUserContent(this.message.GetContent()));
				this.box.SetHeaderContent(this.headers.GetContent());
				this.box.SetInputs(this.choice);
				this.box.SelectInput(this.current, false);
				this.box.Open();

				// The description and slot info are refreshed after the box opens so they match
				// the selected button.
				this.ShowFirstDescription();
				this.ShowSlotInfo();
			}
		}

		/// <inheritdoc />
		public override void ChangeCombatant(Combatant old)
		{
			// Moves the handler from the previous combatant to the screen's new combatant and
			// marks the part for refresh to show the new combatant's shortcuts.
			old.Events.ShortcutsChangedSimple -= this.MarkRefresh;
			this.screen.Combatant.Events.ShortcutsChangedSimple += this.MarkRefresh;

			this.MarkRefresh();
		}

		/// <summary>
		/// Shows the selected shortcut slot's info box.
		/// </summary>
		public void ShowSlotInfo()
		{
			// The info box is only handled when enabled and the current button exists.
			if (this.showSlotInfo && this.choiceAction != null &&
			    this.current >= 0 && this.current < this.choiceAction.Count)
			{
				// Looks up the slot through the selected button's item index; nothing is looked up
				// while current has no entry in choiceAction.
				IContent current = this.item[this.choiceAction[this.current]].settings.GetSlotShortcut(this);
				// Chooses the content: an empty shortcut slot uses the empty slot content if
				// enabled, any other button without a shortcut uses the other buttons content if
				// enabled, otherwise it stays null and the info box is closed below.
				if (current == null && this.item[this.choiceAction[this.current]].settings is
						ShortcutSlotManagerMenuItem)
				{
					if (this.slotInfoShowEmptySlot)
					{
						current = this.slotInfoEmptySlotContent;
					}
				}
				else if (current == null && this.slotInfoShowOtherButtons)
				{
					current = this.slotInfoOtherButtonContent;
				}
				if (current != null)
				{
					// The info box is created non-controllable and non-focusable, so it never
					// takes input focus from the manager list.
					if (this.slotInfoBox == null || this.slotInfoBox.IsClosingOrClosed)
					{
						this.slotInfoBox = this.slotInfoUIBox.Create();
						if (this.slotInfoBox != null)
						{
							this.slotInfoBox.Control = this;
							this.slotInfoBox.InPause = this.screen.pauseGame;
							this.slotInfoBox.IsControlable = false;
							this.slotInfoBox.IsFocusable = false;
						}
					}

					if (this.slotInfoBox != null)
					{
						UIContent title = null;
						// The slot title is only built when enabled; ReplaceContent then fills its
						// placeholders from the chosen content.
						if (this.useSlotTitle)
						{
							title = this.screen.GetUserContent(this.slotTitle.GetContent());
							title.ReplaceContent(current);
						}
						// The message is built from the chosen content, run through the screen's
						// user content, and gets its placeholders replaced the same way as the
						// title.
						var message = this.screen.GetUserContent(this.slotContent.GetContent(current));
						message.ReplaceContent(current);
						this.slotInfoBox.SchematicContext = this.screen.Combatant;
						this.slotInfoBox.SetContent(title, message);
						if (this.slotInfoShowTooltip)
						{
							// The chosen content becomes the box tooltip only when slot tooltips
							// are enabled.
							this.slotInfoBox.Tooltip = current;
						}
						this.slotInfoBox.Open();
					}
				}
				else if (UIBoxSetting.IsActive(this.slotInfoBox))
				{
					this.slotInfoBox.Close();
				}
			}
		}
	}
}

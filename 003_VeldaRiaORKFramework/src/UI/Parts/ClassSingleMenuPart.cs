/*
 * Menu part that lists a combatant's classes in a UI box, highlights the current single-class and
 * changes it when another class is accepted. Show(MenuScreen) subscribes MarkRefresh to the
 * combatant's class-change event; Close, BoxClosed and ChangeCombatant remove or move that
 * subscription. CreateClassChoices builds two index-aligned lists, buttons in choices and classes
 * in classes, with a null class for the back button. InputAccepted, InputSelected and
 * ShowDescription all read both lists at the same position. The part sets itself as the box's
 * Control, and the box calls back into it for focus, selection, accept and cancel.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{
    [EditorSettingInfo("Class (Single)",
		"Displays the classes available to a combatant and highlights the current single-class.\n" +
		"The single-class of the combatant can be changed by selecting a different class.")]
	public class ClassSingleMenuPart : BaseMenuPart, IUIBoxControl, IUIBoxInput
	{
        /// <summary>
        /// Null means no box; set in Show and cleared by BoxClosed or an immediate Close.
        /// </summary>
        protected IUIBox box;

        [EditorHelp("Title Content",
			"The title content of the box.",
			"")]
		[EditorFoldout("Title Content",
			"The title content of the box.",
			"")]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;
		
		[EditorHelp("Close After Use",
			"Close this menu screen after changing the single-class.",
			"")]
		public bool closeAfter = false;

        [EditorHelp("Don't Return",
			"Don't return to previously opened menu screens when closing the screen after changing the single-class.",
			"")]
		[EditorCondition("closeAfter", true)]
		public bool closeAfterNoReturn = false;

        [EditorHelp("Close All",
			"Close all currently opened menu screens.",
			"")]
		[EditorCondition("closeAfterNoReturn", true)]
		[EditorEndCondition(2)]
		public bool closeAfterAll = false;

        [EditorHelp("UI Box",
			"Select the UI box used to display the classes.\n\n" +
			"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.\n" +
			"The item of an input button will be available as selected data via the selected key 'action'.",
			"")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

        [EditorHelp("Current Highlight Color",
			"Select the color used to highlight the current single-class of the combatant.")]
		[EditorSeparator]
		public Color currentHighlightColor = Color.white;

        [EditorHelp("Enable Tooltip",
			"A tooltip HUD can be displayed when the mouse position is over a button.",
			"")]
		public bool enableTooltip = false;

        [EditorSeparator]
		public MenuPortraitTypeSelection classPortrait = new MenuPortraitTypeSelection();
		
		[EditorSeparator]
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();

		[EditorSeparator]
		public AddBackButton backButton = new AddBackButton();
		
		[EditorHelp("Show Title",
			"Display a title in the name box of the used UI box.",
			"")]
		[EditorSeparator]
		public bool useTitle = false;
		
		[EditorHelp("Message Content",
			"The content displayed in the box.")]
		[EditorFoldout("Message Content",
			"The content displayed in the box.", 
			initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n" +
			"<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Message")]
		public Content message = new Content();

        [EditorHelp("Mark New Classes",
			"Use a different content layout for new classes.",
			"")]
		[EditorSeparator]
		public bool useNewContentLayout = false;

        [EditorFoldout("Class Content Layout",
            "Define the layout of the class buttons.",
            "")]
        [EditorEndFoldout]
        public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
        
        [EditorFoldout("New Class Content Layout",
			"Define the layout of the new class buttons.",
			"")]
		[EditorEndFoldout]
		[EditorCondition("useNewContentLayout", true)]
		[EditorEndCondition]
		public ORKButtonContentLayout newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);

        [EditorFoldout("Type Header Texts",
			"The header texts displayed above the choices.",
			"",
			 initialState = false)]
		[EditorEndFoldout]
		public Headers headers = new Headers();

        [EditorHelp("Can Remove Class",
			"The current class can be removed (i.e. no class is used).\n" +
			"The class can be removed by selecting the current single-class (highlighted input).")]
		[EditorFoldout("Class Change",
			"Define what happens when changing classes.")]
		public bool canRemoveClass = false;

        [EditorSeparator]
		[EditorEndFoldout]
		public ClassChangeOptions classChange = new ClassChangeOptions();

        /// <summary>
        /// Parallel to classes: the button at index i belongs to the class at index i.
        /// </summary>
        protected List<UIButtonInputContent> choices;
		/// <summary>
		/// Holds null at the back button's position, which InputAccepted treats as a request to
		/// close.
		/// </summary>
		protected List<ClassShortcut> classes;

        /// <summary>
        /// Selected index into both lists; Show(MenuScreen) resets it to 0, but Refresh keeps it so
        /// the same position is selected again.
        /// </summary>
        protected int current = 0;

        /// <summary>
        /// Position of the current single-class in the lists, or -1 when it isn't listed; shifted
        /// by one when the back button goes first.
        /// </summary>
        protected int equippedIndex = -1;

        /// <summary>
        /// Sorter from SortContent that takes precedence over contentSorter until SortingChanged
        /// clears it.
        /// </summary>
        protected AdvancedContentSorter overrideSort;
		
		public override bool IsOpened
		{
			get
			{
				return this.box != null && this.box.IsOpen;
			}
		}
		
		public override bool IsClosed
		{
			get
			{
				// After a non-immediate Close the box reference stays set until BoxClosed clears
				// it, so this stays false meanwhile.
				return this.box == null;
			}
		}
		
		public override bool Controlable
		{
			get
			{
				return this.IsOpened;
			}
			set
			{
				if (this.box != null)
				{
					this.box.IsControlable = value;
				}
			}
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

        public override void Close(bool closeImmediately)
		{
			// Unsubscribes first so class changes no longer mark a refresh once closing starts.
			if (this.screen != null && this.screen.Combatant != null)
			{
				this.screen.Combatant.Events.ClassChangedSimple -= this.MarkRefresh;
			}
			if (UIBoxSetting.IsActive(this.box) == true)
			{
				if (closeImmediately == true)
				{
                    // The part stops being the box's control and drops the reference right away; a
                    // normal Close keeps the reference until BoxClosed.
                    this.box.Control = null;
                    this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					this.box.Close();
				}
			}
		}
				
		/// <summary>
		/// Nothing happens unless closeAfter is set. closeAfter alone closes the screen;
		/// closeAfterNoReturn clears the screen before closing it; closeAfterAll closes every open
		/// menu instead.
		/// </summary>
		public void CloseAfterUse()
		{
			if (this.closeAfter == true)
			{
				if (this.closeAfterNoReturn == true)
				{
					if (this.closeAfterAll == true)
					{
						ORK.Menu.CloseAllMenus(true);
					}
					else
					{
						this.screen.Clear();
						this.screen.Close();
					}
				}
				else
				{
					this.screen.Close();
				}
			}
		}
        
		public virtual void BoxClosed(IUIBox origin)
		{
			// Callbacks from any other box are ignored.
			if (this.box == origin)
			{
				if (this.screen != null && this.screen.Combatant != null)
				{
					this.screen.Combatant.Events.ClassChangedSimple -= this.MarkRefresh;
				}
				this.box = null;
			}
		}
		
		public virtual void FocusGained(IUIBox origin)
		{
			if (this.box == origin)
			{
                this.ShowDescription(origin);
			}
		}
		
		public virtual void FocusLost(IUIBox origin)
		{
			if (this.box == origin)
			{
				ORK.Game.Previews.Preview = null;
			}
		}
		
		public override bool FocusFirst()
		{
			if (this.box != null)
			{
				this.box.RequestFocus();
				return true;
			}
			return false;
		}
		
		public override bool IsFocused()
		{
			return this.box != null && this.box.IsFocused;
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
			// Range checks are left to InputAccepted.
			this.InputAccepted(origin, origin.SelectedIndex);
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
                // Cancel closes the whole menu screen, not only this box.
                origin.BoxSettings.Audio.PlayCancel();
                this.screen.Close();
			}
		}
		
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if (this.box == origin && this.choices != null && index >= 0 && index < this.choices.Count)
			{
				this.current = index;
				// A null class is the back button.
				if (this.classes[this.current] == null)
				{
					this.screen.Close();
				}
				else if (this.equippedIndex == this.current)
				{
					if (this.canRemoveClass == true)
					{
						this.classChange.Change(this.screen.Combatant, null);
                        this.CloseAfterUse();
                    }
				}
				else
				{
					// Any other class becomes the new single-class through classChange.
					this.classChange.Change(this.screen.Combatant, this.classes[this.current].Settings);
                    this.CloseAfterUse();
                }
			}
		}
		
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if (this.box == origin && this.choices != null && index >= 0 && index < this.choices.Count)
			{
				this.current = index;
				// A selection in an unfocused box only records the index.
				if (origin.IsFocused == true)
				{
                    this.ShowDescription(origin);
				}
			}
		}

        public override void SortingChanged()
        {
            this.overrideSort = null;
        }

        public virtual void SortContent(AdvancedContentSorter sorter)
        {
            // CreateClassChoices uses this sorter in place of contentSorter until SortingChanged
            // clears it.
            this.overrideSort = sorter;
            this.RefreshMode();
        }

        protected virtual void ShowDescription(IUIBox origin)
		{
			if (this.box == origin)
			{
				if (this.choices != null && this.current >= 0 && this.current < this.choices.Count)
				{
                    // Both lists are read at the same index; for the back button the class passed
                    // is null.
                    this.screen.ShowDescription(this.choices[this.current], this.classes[this.current], this.box);
				}
				else
				{
                    this.screen.ShowDescription(null, null, null);
                }
			}
		}
		
		public override bool ShowFirstDescription()
		{
			// Shows a description only while the box has focus and the selection is valid.
			if (this.box != null && this.box.IsFocused == true
				&& this.classes != null 
				&& this.current >= 0 && this.current < this.choices.Count)
			{
                this.ShowDescription(this.box);
				return true;
			}
			return false;
		}
		
		public override void Refresh()
		{
			// Rebuilds the existing box in place through Show(), keeping current.
			this.markRefresh = false;
			this.Show();
		}
		
		public override void Show(MenuScreen s)
		{
			this.screen = s;
			// Combatant must be non-null here, unlike the other methods, which check it.
			this.screen.Combatant.Events.ClassChangedSimple += this.MarkRefresh;
			this.current = 0;
			this.classes = null;
			this.Show();
		}
		
		public void Show()
		{
			this.blockMarkRefresh = true;
			// A new box is created only when none exists or the old one is closing; an open box is
			// refilled and reused.
			if (this.box == null || this.box.IsClosingOrClosed == true)
			{
				this.box = this.uiBox.Create();
				if (this.box != null)
				{
					this.box.Control = this;
					this.box.InPause = this.screen.pauseGame;
				}
			}
			if (this.box != null)
			{
				// Choices are rebuilt before SetInputs, and SelectedIndex is set after the inputs
				// are in place.
				this.CreateClassChoices();
				this.box.SchematicContext = this.screen.Combatant;
				this.box.SetContent(
					this.useTitle==true?this.screen.GetUserContent(this.title.GetContent()):null,
					this.screen.GetUserContent(this.message.GetContent()));
				this.box.SetHeaderContent(this.headers.GetContent());
				this.box.SetInputs<UIButtonInputContent>(this.choices);
				this.box.SelectedIndex = this.current;
				this.box.Open();
			}
			this.blockMarkRefresh = false;
		}
		
		/// <summary>
		/// Moves the event subscription from the old combatant to the new one.
		/// </summary>
		public override void ChangeCombatant(Combatant old)
		{
			if (old != null)
			{
				old.Events.ClassChangedSimple -= this.MarkRefresh;
			}
			if (this.screen.Combatant != null)
			{
				this.screen.Combatant.Events.ClassChangedSimple += this.MarkRefresh;
			}
		}
		
		protected virtual void CreateClassChoices()
		{
			// With no combatant, classes stays null and choices stays empty, so the box opens with
			// no buttons.
			this.classes = null;
			this.choices = new List<UIButtonInputContent>();
			this.equippedIndex = -1;
			if (this.screen.Combatant != null)
			{
				this.classes = this.screen.Combatant.Class.GetClasses();
				if (this.classes != null)
				{
                    // The override sorter receives the combatant directly; otherwise the screen
                    // sorts with the configured contentSorter.
                    if(this.overrideSort != null)
                    {
                        this.overrideSort.Sort<ClassShortcut>(this.screen.Combatant, ref this.classes);
                    }
                    else
                    {
                        this.screen.Sort<ClassShortcut>(this.contentSorter, ref this.classes);
                    }
					for (int i = 0; i < this.classes.Count; ++i)
					{
                        // Keeps the current single-class and unused classes; every other entry is
                        // removed from classes so it stays aligned with choices.
                        if (this.classes[i] != null
                            && (this.classes[i].IsCurrentSingleClass == true || this.classes[i].IsUsed == false))
                        { 
							DragShortcutWrapper drag = this.classes[i].GetDrag(this.screen.Combatant);

                            UIButtonInputContent layout = null;
                            // New classes get the alternate layout only when useNewContentLayout
                            // is on.
                            if (this.useNewContentLayout == true && this.classes[i].IsNewContent == true)
                            {
                                layout = this.newContentLayout.GetContent(this.classes[i], this.screen.Combatant, drag);
                            }
                            else
                            {
                                layout = this.contentLayout.GetContent(this.classes[i], this.screen.Combatant, drag);
                            }

                            // The class becomes the button's schematic context.
                            layout.SchematicContext = this.classes[i];
							if (this.classes[i].IsCurrentSingleClass == true)
							{
                                // Without canRemoveClass the current class's button is inactive,
                                // since accepting it would do nothing.
                                if (this.canRemoveClass == false)
								{
									layout.IsActive = false;
								}
                                layout.HighlightColor = this.currentHighlightColor;
								this.equippedIndex = i;
							}

                            this.classPortrait.SetButtonPortrait(layout, this.classes[i], this.screen.Combatant);
                            
							choices.Add(layout);
						}
						else
						{
							// Decrementing i makes the loop check the same index again, e.g.
							// classes [A, B, C] with B removed: i goes 1 → 0 → 1, which is now C.
							this.classes.RemoveAt(i--);
						}
					}
					if (this.backButton.First == true)
					{
						// A null class is inserted at 0 to keep the lists aligned, so an
						// equippedIndex of 2 becomes 3.
						this.choices.Insert(0, this.backButton.GetButton());
						this.classes.Insert(0, null);
						if (this.equippedIndex >= 0)
						{
							this.equippedIndex++;
						}
					}
					else if (this.backButton.Last == true)
					{
						// Appending leaves every earlier index, including equippedIndex,
						// unchanged.
						this.choices.Add(this.backButton.GetButton());
						this.classes.Add(null);
					}
				}
			}
		}
	}
}

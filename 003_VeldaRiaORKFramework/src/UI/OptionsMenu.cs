using System;
using System.Collections.Generic;
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Options menu box used to display a options dialog.
	/// </summary>
	[EditorLanguageExportAttribute("OptionsMenu")]
	public class OptionsMenu
		: BaseData
		, IUIBoxControl
		, IUIBoxInput
		, IUIBoxInputChanged
		, IUIBoxTab
	{
		/// <summary>
		/// Counts the options menus that are open and not yet closed, shared by every instance.
		/// Initial values are only captured when it is zero, so nested or chained menus keep the
		/// values from when the first one opened.
		/// </summary>
		protected static int OpenOptionsMenus = 0;

		
		/// <summary>
		/// All option categories will be available.
		/// If disabled, you have to select the option categories that will be available.
		/// </summary>
		[EditorHelp("All Options", "All option categories will be available.\nIf disabled, you have to select the option categories that will be available.", "")]
		[EditorFoldout("Available Option Categories", "Define the option categories that will be available in this options menu.")]
		public bool allCategories = true;

		/// <summary>
		/// Select the categories that will be available.
		/// </summary>
		[EditorCondition("allCategories", false)]
		[EditorEndCondition]
		[EditorArray("Add Category", "Adds a category that will be available.", "", "Remove", "Removes this category.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new string[]{"Available Category",	"Select the category that will be available.", ""})]
		[EditorHelp("Available Categories", "Select the categories that will be available.", "")]
		[EditorAutoInit(1)]
		public AssetSelection<OptionCategoryAsset>[] availableCategory;
		

		/// <summary>
		/// A tooltip HUD can be displayed when the mouse position is over a category button.
		/// </summary>
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a category button.", "")]
		public bool enableCategoryTooltip = false;
		
		/// <summary>
		/// The category can be changed by input keys.
		/// </summary>
		[EditorFoldout("Category Change Keys", "The category can be changed by input keys.", "")]
		[EditorHelp("Use Change Keys", "The category can be changed by input keys.", "")]
		public bool useCategoryKeys = false;
		
		/// <summary>
		/// Select the key used to select the next category.
		/// </summary>
		[EditorFoldout("Next Category", "Select the key used to select the next category.", "")]
		[EditorEndFoldout]
		[EditorCondition("useCategoryKeys", true)]
		public AudioInputSelection nextCategoryKey = new AudioInputSelection(UIBoxAudioType.Select);

		/// <summary>
		/// Select the key used to select the previous category.
		/// </summary>
		[EditorFoldout("Previous Category", "Select the key used to select the previous category.", "")]
		[EditorEndFoldout(3)]
		[EditorEndCondition]
		public AudioInputSelection prevCategoryKey = new AudioInputSelection(UIBoxAudioType.Select);
		
		/// <summary>
		/// Select how the option categories will be displayed:
		/// - None: The categories won't be displayed, they can be changed using the category change keys.
		/// - UI Box: The categories are displayed in their own UI box.
		/// - Tabs: The categories are displayed as tabs in the list box.
		/// </summary>
		[EditorFoldout("Category Box Settings", "Define the content and layout of the category box.", "")]
		[EditorHelp("Category Display", "Select how the option categories will be displayed:\n- None: The categories won't be displayed, they can be changed using the category change keys.\n- UI Box: The categories are displayed in their own UI box.\n- Tabs: The categories are displayed as tabs in the list box.", "")]
		public MenuTypeDisplayNoMerge categoryDisplay = MenuTypeDisplayNoMerge.UIBox;
		
		/// <summary>
		/// Select the box display mode:
		/// - Same: Categories and option list use the same UI box.
		/// - One: Only one box will be displayed at a time. Categories and option list use different UI boxes.
		/// - Multi: Multiple boxes are displayed at the same time. Categories and option list use different UI boxes.
		/// - Sequence: Same as 'Multi', but the option list will only be displayed when an category was selected.
		/// </summary>
		[EditorCondition("categoryDisplay", MenuTypeDisplayNoMerge.UIBox)]
		[EditorHelp("Display Category>List", "Select the box display mode:\n- Same: Categories and option list use the same UI box.\n- One: Only one box will be displayed at a time. Categories and option list use different UI boxes.\n- Multi: Multiple boxes are displayed at the same time. Categories and option list use different UI boxes.\n- Sequence: Same as 'Multi', but the option list will only be displayed when an category was selected.", "")]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay display = MenuBoxDisplay.Multi;
		
		/// <summary>
		/// Select the UI box used to display the categories.
		/// </summary>
		[EditorCondition("display", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorHelp("Category Box", "Select the UI box used to display the categories.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		
		[EditorSeparator]
		public AddBackButton categoryBackButton = new AddBackButton();
		
		/// <summary>
		/// Display a title in the name box of the used UI box.
		/// </summary>
		[EditorSeparator]
		[EditorDefaultValue(false)]
		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		public bool useCategoryTitle = false;
		
		/// <summary>
		/// The title content of the box.
		/// </summary>
		[EditorCondition("useCategoryTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorLanguageExport("CategoryTitle")]
		public Content categoryTitle;

		/// <summary>
		/// The content displayed in the box.
		/// </summary>
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorLanguageExport("Message")]
		public Content categoryMessage = new Content();
		
		/// <summary>
		/// Define the layout for category buttons.
		/// </summary>
		[EditorEndFoldout]
		[EditorFoldout("Content Layout", "Define the layout for category buttons.", "")]
		public ORKButtonContentLayout categoryContentLayout = new ORKButtonContentLayout();
		
		/// <summary>
		/// The header texts displayed above the choices.
		/// </summary>
		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		public Headers categoryHeaders = new Headers();

		
		/// <summary>
		/// Select the UI box used to display the option inputs.
		/// If 'Same' box display is selected, this box will also display the options.
		/// </summary>
		[EditorFoldout("Option List Box Settings", "Define the content and layout of the option list box.", "")]
		[EditorHelp("Option List Box", "Select the UI box used to display the option inputs.\nIf 'Same' box display is selected, this box will also display the options.", "")]
		public UIBoxLayoutSelection uiBox2 = new UIBoxLayoutSelection();
		
		/// <summary>
		/// A tooltip HUD can be displayed when the mouse position is over an option input.
		/// </summary>
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over an option input.", "")]
		public bool enableTooltip = false;

		/// <summary>
		/// The input key used to reset the currently selected option to it's original value.
		/// Depending on the option this can be either the last value it had when opening the dialogue or a default value.
		/// </summary>
		[EditorFoldout("Reset Key", "The input key used to reset the currently selected option to it's original value.\nDepending on the option this can be either the last value it had when opening the dialogue or a default value.", "")]
		[EditorEndFoldout(2)]
		public AudioInputSelection resetInput = new AudioInputSelection();
		
		/// <summary>
		/// Show a description box displaying the selected option's description.
		/// </summary>
		[EditorFoldout("Description Box", "Optionally display the description of the selected option.", "")]
		[EditorHelp("Show Description", "Show a description box displaying the selected option's description.", "")]
		public bool showDescription = false;

		/// <summary>
		/// The description box settings.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("showDescription", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public DescriptionMenuPart description;
		
		public OptionsMenu()
		{
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Loading new data drops any open-menu count and any box references, so the next Show
			// takes the initial values again and creates fresh boxes.
			OpenOptionsMenus = 0;
			this.box = null;
			this.box2 = null;
		}

		/// <summary>
		/// Gets the target input ID.
		/// </summary>
		public virtual int InputID
		{
			get
			{
				return this.inputID;
			}
		}
		
		/// <summary>
		/// Sets a value indicating whether this instance is controlable.
		/// </summary>
		public virtual bool Controlable
		{
			set
			{
				if(this.box != null)
				{
					this.box.IsControlable = value;
				}
				if(this.box2 != null)
				{
					this.box2.IsControlable = value;
				}
			}
			get
			{
				return this.IsOpened;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="VeldaRia.Makinom.UI.UIBox"/> is opened.
		/// </summary>
		public virtual bool IsOpened
		{
			get
			{
				return (this.box != null && this.box.IsOpen) || (this.box2 != null && this.box2.IsOpen);
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is closed.
		/// </summary>
		public virtual bool IsClosed
		{
			get
			{
				return this.box == null && this.box2 == null;
			}
		}
		
		protected IUIBox box;
		protected IUIBox box2;
		protected MenuScreen fromScreen;
		protected Notify closeCallback;
		protected OptionsMenu fromOptions;
		protected OptionsMenu openOnClose;
		protected int inputID = 0;
		
		protected List<UIButtonInputContent> optionsChoice;
		protected List<OptionCategorySetting> options;
		protected List<UIInputContent> input;
		protected Option[] inputOption;
		protected int current = 0;
		protected int current2 = 0;

		/// <summary>
		/// Resets the selection.
		/// </summary>
		public virtual void ResetSelection()
		{
			this.current = 0;
			this.current2 = 0;
		}

		/// <summary>
		/// Gets the current option category.
		/// </summary>
		public virtual OptionCategorySetting CurrentCategory
		{
			get
			{
				if(this.options != null && this.current >= 0 && this.current < this.options.Count)
				{
					return this.options[this.current];
				}
				return null;
			}
		}
		
		/// <summary>
		/// Control the option dialog.
		/// </summary>
		/// <param name='origin'>
		/// The dialog calling this method.
		/// </param>
		public virtual bool Tick(IUIBox origin)
		{
			if(this.CheckChangeOptionsKeys(origin))
			{
				return true;
			}
			if(this.box2 == origin)
			{
				if(this.input != null && this.inputOption != null && this.current2 >= 0 && this.current2 < this.inputOption.Length)
				{
					// Reset happens in this order: restore the stored value, reset the input, copy
					// the setting's value back into the input, then fire changed so the view
					// refreshes.
					if(this.inputOption[this.current2].settings.CanReset && this.resetInput.GetButton())
					{
						this.inputOption[this.current2].settings.ResetValue(this);
						this.input[this.current2].ResetValue();
						this.inputOption[this.current2].settings.UpdateContent(this, this.input[this.current2]);
						this.input[this.current2].FireChanged();
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Control the option dialog.
		/// </summary>
		/// <param name='origin'>
		/// The dialog calling this method.
		/// </param>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}
		
		/// <summary>
		/// Control the option dialog.
		/// </summary>
		/// <param name='origin'>
		/// The dialog calling this method.
		/// </param>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Checks the change options keys.
		/// </summary>
		/// <returns><c>true</c>, if change options keys was checked, <c>false</c> otherwise.</returns>
		/// <param name="origin">Origin.</param>
		protected virtual bool CheckChangeOptionsKeys(IUIBox origin)
		{
			int change = 0;
			if(this.useCategoryKeys)
			{
				if(this.nextCategoryKey.GetButton(origin, this.inputID))
				{
					this.nextCategoryKey.ResetInput();
					change = 1;
				}
				else if(this.prevCategoryKey.GetButton(origin, this.inputID))
				{
					this.prevCategoryKey.ResetInput();
					change = -1;
				}
			}
			
			if(change != 0)
			{
				if(MenuTypeDisplayNoMerge.UIBox == this.categoryDisplay)
				{
					// Wraps around, for example, from the first of 4 entries going back selects
					// index 3. The count includes the back button entry, and setting SelectedIndex
					// is relied on to trigger the selection callback.
					int next = this.current+change;
					if(next < 0)
					{
						next = this.optionsChoice.Count-1;
					}
					else if(next >= this.optionsChoice.Count)
					{
						next = 0;
					}
					if(this.box != null)
					{
						this.box.SelectedIndex = next;
					}
					else
					{
						this.current = next;
					}
					// The option list is only rebuilt here when the keys were pressed in it; in
					// the category box, the selection change handles the update.
					if(this.box2 == origin)
					{
						this.ShowOptionList(false);
					}
				}
				else if(this.box2 == origin)
				{
					this.current += change;
					if(this.current < 0)
					{
						this.current = this.options.Count-1;
					}
					else if(this.current >= this.options.Count)
					{
						this.current = 0;
					}
					
					this.ShowOptionList(false);
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// This callback is fired when the ui box is opened.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual void BoxOpened(IUIBox origin)
		{
		}
		
		/// <summary>
		/// Close this instance.
		/// </summary>
		public virtual void Close()
		{
			if(this.fromScreen != null)
			{
				this.fromScreen.Close();
			}
			else
			{
				this.Close(false);
			}
		}

		public virtual void Close(OptionsMenu openOnClose)
		{
			this.openOnClose = openOnClose;
			this.Close(false);
		}

		/// <summary>
		/// Closes the dialog.
		/// </summary>
		/// <param name="closeImmediately">Close immediately.</param>
		public virtual void Close(bool closeImmediately)
		{
			// Pending changes are reverted only on a real close. When closing to open another
			// menu, they are kept so that menu can still accept or reset them.
			if(this.openOnClose == null)
			{
				this.ResetChanges(false);
			}
			if(UIBoxSetting.IsActive(this.box))
			{
				if(closeImmediately)
				{
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					this.box.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			if(UIBoxSetting.IsActive(this.box2))
			{
				if(closeImmediately)
				{
					this.box2.CloseImmediately();
					this.box2 = null;
				}
				else
				{
					this.box2.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			
			if(this.showDescription)
			{
				this.description.Close(closeImmediately);
			}
		}
		
		/// <summary>
		/// This callback is fired when the ui box is closed.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual void BoxClosed(IUIBox origin)
		{
			// Exit closes come from closing the menu. Once both boxes are gone, the close chain
			// runs. Other closes are navigation between boxes in 'One' display, where closing one
			// box opens the other.
			if(MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
			{
				if(this.box == origin)
				{
					this.box = null;
				}
				else if(this.box2 == origin)
				{
					this.box2 = null;
				}
				if(this.box == null && this.box2 == null)
				{
					this.CloseOptions();
				}
			}
			else
			{
				if(this.box == origin)
				{
					this.box = null;
					// In 'One' display, accepting a category closes the category box, and this
					// opens the option list in its place.
					if(MenuBoxDisplay.One == this.display)
					{
						this.ShowOptionList(true);
					}
				}
				else if(this.box2 == origin)
				{
					this.box2 = null;
					if(MenuTypeDisplayNoMerge.UIBox == this.categoryDisplay && MenuBoxDisplay.One == this.display)
					{
						this.ShowOptions();
					}
				}
			}
		}
		
		/// <summary>
		/// This callback is fired when the ui box gains the focus.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual void FocusGained(IUIBox origin)
		{
			if(this.box == origin && UIBoxSetting.IsActive(this.box))
			{
				if(this.optionsChoice != null && this.current >= 0 && this.current < this.optionsChoice.Count)
				{
					this.ShowDescription(origin);
				}
				// In Sequence display, going back to the category box hides the option list again.
				if(UIBoxSetting.IsActive(this.box2) && MenuBoxDisplay.Sequence == this.display)
				{
					this.box2.Close();
				}
			}
			else if(this.box2 == origin && UIBoxSetting.IsActive(this.box2))
			{
				if(this.input != null && this.current2 >= 0 && this.current2 < this.input.Count)
				{
					this.ShowDescription(origin);
				}
			}
		}
		
		/// <summary>
		/// This callback is fired when the ui box lost the focus.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual void FocusLost(IUIBox origin)
		{
			if(this.box2 == origin)
			{
				// Clears any preview shown for the option list when it loses focus.
				ORK.Game.Previews.Preview = null;
			}
		}
	
		/// <summary>
		/// Focuses the first part.
		/// </summary>
		/// <returns><c>true</c>, if the first part was focused, <c>false</c> otherwise.</returns>
		public virtual bool FocusFirst()
		{
			if(this.box != null)
			{
				this.box.RequestFocus();
				return true;
			}
			else if(this.box2 != null)
			{
				this.box2.RequestFocus();
				return true;
			}
			return false;
		}

		public virtual bool IsFocused()
		{
			return (this.box != null && this.box.IsFocused) || (this.box2 != null && this.box2.IsFocused);
		}

		/// <summary>
		/// This callback is fired when the mouse clicked outside the box.
		/// </summary>
		/// <param name="origin">The UIBox the clicked happened outside of.</param>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}
		
		/// <summary>
		/// Return if the OK button will be visible on the given box.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// Return if the OK button will be interactable on the given box.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// This callback is fired when the options have been accepted and changes should be applied.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual void Accepted(IUIBox origin)
		{
			if(this.box2 == origin)
			{
				this.AcceptChanges();
				if(MenuTypeDisplayNoMerge.UIBox != this.categoryDisplay || MenuBoxDisplay.Same == this.display)
				{
					this.box2.Close(MenuScreen.ClosingInfo.Exit);
				}
				else
				{
					this.box2.Close();
				}
			}
		}
		
		/// <summary>
		/// Return if the Cancel button will be visible on the given box.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// Return if the Cancel button will be interactable on the given box.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}
		
		/// <summary>
		/// This callback is fired when cancel was pressed, and a close or back should be executed.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		public virtual void Canceled(IUIBox origin)
		{
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}

		/// <summary>
		/// Canceled the selection.
		/// </summary>
		/// <param name="origin">Origin.</param>
		protected virtual void Cancel(IUIBox origin)
		{
			if(this.box == origin)
			{
				this.Close();
			}
			else if(this.box2 == origin)
			{
				// With tabs or no category box there is no category level to go back to, so
				// cancelling the list closes the whole menu.
				if(MenuTypeDisplayNoMerge.UIBox != this.categoryDisplay)
				{
					this.Close();
				}
				else
				{
					if(this.display == MenuBoxDisplay.Same)
					{
						// In 'Same' display one box is reused: it moves back from box2 to box and
						// shows the categories again. InputAccepted moves it the other way.
						this.box = this.box2;
						this.box2 = null;
						this.ShowOptions();
					}
					else if(MenuBoxDisplay.One == this.display)
					{
						this.box2.Close();
					}
					else if(MenuBoxDisplay.Multi == this.display)
					{
						this.box.RequestFocus();
					}
					else if(MenuBoxDisplay.Sequence == this.display)
					{
						this.box2.Close();
						this.box.RequestFocus();
					}
				}
			}
		}
		
		/// <summary>
		/// This callback is fired when a input was accepted.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		/// <param name='index'>
		/// Index of the input that was accepted.
		/// </param>
		public virtual void InputAccepted(IUIBox origin, int index)
		{
			if(this.box == origin && this.optionsChoice != null && index >= 0 && index < this.optionsChoice.Count)
			{
				if(this.current != index)
				{
					this.InputSelected(origin, index);
				}
				
				this.current = index;
				// Selecting the back button entry behaves like cancelling the category box.
				if(this.options[this.current] == null)
				{
					this.Cancel(this.box);
				}
				else if(this.display == MenuBoxDisplay.Same)
				{
					this.box2 = this.box;
					this.box = null;
					this.ShowOptionList(true);
				}
				else if(MenuBoxDisplay.One == this.display)
				{
					this.box.Close();
				}
				else if(MenuBoxDisplay.Multi == this.display)
				{
					this.box2.RequestFocus();
				}
				else if(MenuBoxDisplay.Sequence == this.display)
				{
					this.ShowOptionList(true);
				}
			}
			else if(this.box2 == origin && this.input != null && index >= 0 && index < this.input.Count)
			{
				this.current2 = index;
				if(this.inputOption[this.current2].settings.IsButton)
				{
					this.inputOption[this.current2].settings.UseButton(this, this.input[index]);
				}
			}
		}
		
		/// <summary>
		/// This callback is fired when a input was selected.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		/// <param name='index'>
		/// Index of the input that was selected.
		/// </param>
		public virtual void InputSelected(IUIBox origin, int index)
		{
			if(this.box == origin)
			{
				this.current = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
				
				if(MenuBoxDisplay.Multi == this.display)
				{
					this.ShowOptionList(false);
				}
				else if(MenuBoxDisplay.Sequence == this.display && UIBoxSetting.IsActive(this.box2))
				{
					this.ShowOptionList(false);
				}
			}
			else if(this.box2 == origin)
			{
				this.current2 = index;
				if(origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
			}
		}

		/// <summary>
		/// Tab was accepted.
		/// </summary>
		/// <param name="origin">Origin.</param>
		/// <param name="index">Index.</param>
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			if(this.box2 == origin)
			{
				this.current = index;
				this.ShowOptionList(false);
			}
		}
		
		/// <summary>
		/// This callback is fired when a input value was changed.
		/// </summary>
		/// <param name='origin'>
		/// Origin UI box.
		/// </param>
		/// <param name='index'>
		/// Index of the input whose value was changed.
		/// </param>
		public virtual void InputChanged(IUIBox origin, int index)
		{
			if(this.box2 == origin)
			{
				this.current2 = index;
				if(this.input != null && index >= 0 && index < this.inputOption.Length)
				{
					// isLiveUpdate is passed so the setting can decide whether to apply the value
					// now or wait for accept.
					this.inputOption[index].settings.UpdateCurrentValue(this, this.input[index], this.options[this.current].isLiveUpdate);
				}
			}
		}

		/// <summary>
		/// Creates the options choices.
		/// </summary>
		protected void CreateOptionsChoices()
		{
			this.optionsChoice = new List<UIButtonInputContent>();
			this.options = new List<OptionCategorySetting>();
			
			if(this.allCategories)
			{
				for(int i = 0; i < ORK.Options.Count; i++)
				{
					this.options.Add(ORK.Options.Get(i));
				}
			}
			else
			{
				for(int i = 0; i < this.availableCategory.Length; i++)
				{
					if(this.availableCategory[i].StoredAsset != null)
					{
						this.options.Add(this.availableCategory[i].StoredAsset.Settings);
					}
				}
			}

			if(MenuTypeDisplayNoMerge.None != this.categoryDisplay)
			{
				for(int i = 0; i < this.options.Count; i++)
				{
					UIButtonInputContent input = this.categoryContentLayout.GetContent(this.options[i]);
					if(this.enableCategoryTooltip)
					{
						input.Tooltip = this.options[i];
					}
					this.optionsChoice.Add(input);
				}

				if(MenuTypeDisplayNoMerge.UIBox == this.categoryDisplay)
				{
					this.categoryBackButton.AddButton<OptionCategorySetting>(this.optionsChoice, this.options);
				}
			}
		}
		
		/// <summary>
		/// Creates the inputs.
		/// </summary>
		protected void CreateInputs()
		{
			this.input = new List<UIInputContent>();
			this.inputOption = null;
			
			if(this.current >= 0 && this.current < this.options.Count && this.options[this.current] != null)
			{
				this.inputOption = this.options[this.current].inputOption;
				for(int i = 0; i < this.inputOption.Length; i++)
				{
					UIInputContent input = this.inputOption[i].settings.GetContent(this);
					this.input.Add(input);
				}
			}
		}

		/// <summary>
		/// Shows the description.
		/// </summary>
		protected void ShowDescription(IUIBox origin)
		{
			if(this.box == origin)
			{
				if(this.optionsChoice != null && this.current >= 0 && this.current < this.optionsChoice.Count)
				{
					if(this.showDescription)
					{
						this.description.Show(this.optionsChoice[this.current], this.options[this.current], this.box);
					}
					if(this.fromScreen != null)
					{
						this.fromScreen.ShowDescription(this.optionsChoice[this.current], this.options[this.current], this.box);
					}
				}
				else
				{
					if(this.showDescription)
					{
						this.description.Show(null, null, null);
					}
					if(this.fromScreen != null)
					{
						this.fromScreen.ShowDescription(null, null, null);
					}
				}
			}
			else if(this.box2 == origin)
			{
				if(this.input != null && this.current2 >= 0 && this.current2 < this.input.Count)
				{
					if(this.showDescription)
					{
						this.description.Show(this.input[this.current2], null, this.box2);
					}
					if(this.fromScreen != null)
					{
						this.fromScreen.ShowDescription(this.input[this.current2], null, this.box2);
					}
				}
				else
				{
					if(this.showDescription)
					{
						this.description.Show(null, null, null);
					}
					if(this.fromScreen != null)
					{
						this.fromScreen.ShowDescription(null, null, null);
					}
				}
			}
		}
		
		/// <summary>
		/// Shows the description, if the first part is focused, else do not show the description.
		/// </summary>
		public virtual bool ShowFirstDescription()
		{
			if(this.box != null && this.box.IsFocused && this.optionsChoice != null && this.current >= 0 && this.current < this.optionsChoice.Count)
			{
				this.ShowDescription(this.box);
				return true;
			}
			else if(this.box2 != null && this.box2.IsFocused && this.input != null && this.current2 >= 0 && this.current2 < this.input.Count)
			{
				this.ShowDescription(this.box2);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Inits the options.
		/// </summary>
		protected virtual void InitOptions()
		{
			if(OpenOptionsMenus == 0)
			{
				ORK.Options.SetInitialValues(this);
			}
			OptionsMenu.OpenOptionsMenus++;
		}

		/// <summary>
		/// Closes the options.
		/// </summary>
		protected virtual void CloseOptions()
		{
			// A menu opened from another options menu hands control back to it instead of firing
			// the callback or lowering the open count. Its Show never raised the count, so the two
			// stay balanced.
			if(this.fromOptions != null)
			{
				this.fromOptions.Show();
				this.fromOptions = null;
			}
			else if(this.openOnClose != null)
			{
				this.openOnClose.Show(this);
				this.openOnClose = null;
			}
			else
			{
				if(this.closeCallback != null)
				{
					// The callback is cleared before it is called, so a callback that shows the
					// menu again with a new callback doesn't have that new callback wiped
					// afterwards.
					Notify cb = this.closeCallback;
					this.closeCallback = null;
					cb();
				}
				// Only the last menu in a chain gets here, because chaining to another menu
				// returns earlier. The clamp keeps the count at zero when this runs more often
				// than InitOptions did.
				OptionsMenu.OpenOptionsMenus--;
				if(OptionsMenu.OpenOptionsMenus < 0)
				{
					OptionsMenu.OpenOptionsMenus = 0;
				}
			}
		}

		/// <summary>
		/// Displays the dialog.
		/// </summary>
		/// <param name='screen'>
		/// The Menu from which the dialog is called.
		/// </param>
		public virtual void Show(MenuScreen screen)
		{
			this.fromScreen = screen;
			// fromScreen is dereferenced here, so this overload needs a non-null screen, even
			// though later checks allow null.
			this.inputID = this.fromScreen.InputID;
			this.InitOptions();
			
			// RememberSelection keeps the last category and option position across openings from a
			// menu screen.
			if(this.fromScreen != null && !this.fromScreen.RememberSelection)
			{
				this.ResetSelection();
			}
			
			this.Show();
		}
		
		/// <summary>
		/// Show the dialog using the specified closeCallback.
		/// </summary>
		/// <param name="closeCallback">Close callback.</param>
		public virtual void Show(Notify closeCallback, int inputID)
		{
			this.closeCallback = closeCallback;
			this.inputID = inputID;
			this.InitOptions();
			this.ResetSelection();
			this.Show();
		}

		/// <summary>
		/// Show the dialog from another options menu.
		/// </summary>
		/// <param name="fromOptions">Origin from which the dialog is called.</param>
		public virtual void Show(OptionsMenu fromOptions)
		{
			// This overload skips InitOptions, so the shared initial values and the open count
			// stay as the calling menu set them.
			this.fromOptions = fromOptions;
			this.inputID = this.fromOptions.InputID;
			this.ResetSelection();
			this.Show();
		}

		/// <summary>
		/// Show the dialog.
		/// </summary>
		protected virtual void Show()
		{
			this.CreateOptionsChoices();
			// With 'Same' display, categories and options share one box layout, so the category
			// layout is replaced by the option list layout. The field stays replaced for later
			// calls.
			if(MenuTypeDisplayNoMerge.UIBox == this.categoryDisplay && this.display == MenuBoxDisplay.Same)
			{
				this.uiBox = this.uiBox2;
			}

			if(MenuTypeDisplayNoMerge.UIBox == this.categoryDisplay)
			{
				this.ShowOptions();
			}
			else
			{
				this.ShowOptionList(true);
			}
		}
		
		/// <summary>
		/// Show the options.
		/// </summary>
		protected void ShowOptions()
		{
			if(this.box == null || this.box.IsClosingOrClosed)
			{
				this.box = this.uiBox.Create();
				if(this.box != null)
				{
					this.box.Control = this;
					this.box.InPause = this.fromScreen != null ? this.fromScreen.pauseGame : Maki.Game.Paused;
				}
			}
			if(this.box != null)
			{
				// Clamps the remembered category into range in case the available categories
				// changed since the last show. With an empty list the upper bound is -1.
				ValueHelper.Limit(ref this.current, 0, this.optionsChoice.Count-1);
				this.box.SetContent(this.useCategoryTitle ? this.categoryTitle.GetContent() : null, this.categoryMessage.GetContent());
				this.box.SetHeaderContent(this.categoryHeaders.GetContent());
				this.box.SetInputs(this.optionsChoice);
				this.box.SelectInput(this.current, false);
				this.box.Open();
				
				// Fires the selection callback by hand so the description and the option list, in
				// Multi display, update for the first selected entry without user input.
				this.InputSelected(this.box, this.current);
			}
		}

		/// <summary>
		/// Shows the option list.
		/// </summary>
		/// <param name="openFocused">Open focused.</param>
		protected void ShowOptionList(bool openFocused)
		{
			// The inputs are rebuilt every time for the current category, so values edited since
			// the last show are read again from the settings.
			this.CreateInputs();
			if(this.box2 == null || this.box2.IsClosingOrClosed)
			{
				this.box2 = this.uiBox2.Create();
				if(this.box2 != null)
				{
					this.box2.Control = this;
					this.box2.InPause = this.fromScreen != null ? this.fromScreen.pauseGame : Maki.Game.Paused;
					this.box2.FocusOnOpen = openFocused;
				}
			}
			if(this.box2 != null)
			{
				if(this.input == null)
				{
					this.current2 = 0;
				}
				else
				{
					// For example, current2 = 7 with 3 inputs becomes 2. The range stays valid
					// after switching to a category with fewer options.
					ValueHelper.Limit(ref this.current2, 0, this.input.Count-1);
				}

				// A null category means the back button entry added by categoryBackButton, so the
				// box is shown empty, keeping only the tabs.
				if(this.options[this.current] != null)
				{
					this.options[this.current].SetBoxContent(this.box2);
					this.box2.ClearInputs();
					this.box2.SetInputs(this.input);
					this.box2.SelectInput(this.current2, false);
					
					if(MenuTypeDisplayNoMerge.Tabs == this.categoryDisplay)
					{
						this.box2.SetTabButtons(this.optionsChoice);
						this.box2.SelectTab(this.current, false);
					}
					
					this.box2.Open();
					
					this.InputSelected(this.box2, this.current2);
				}
				else
				{
					this.box2.SetContent(null, null);
					this.box2.SetHeaderContent(null);
					this.box2.ClearInputs();
					if(MenuTypeDisplayNoMerge.Tabs == this.categoryDisplay)
					{
						this.box2.SetTabButtons(this.optionsChoice);
						this.box2.SelectTab(this.current, false);
					}
					this.box2.Open();
				}
			}
		}

		/// <summary>
		/// Accepts the changes.
		/// </summary>
		public virtual void AcceptChanges()
		{
			// A menu opened from another options menu accepts only its own categories. Otherwise
			// the global options store handles all of them.
			if(this.fromOptions != null)
			{
				for(int i = 0; i < this.options.Count; i++)
				{
					if(this.options[i] != null)
					{
						this.options[i].AcceptChanges(this);
					}
				}
			}
			else
			{
				ORK.Options.AcceptChanges(this);
			}
		}
		
		/// <summary>
		/// Resets the changes.
		/// </summary>
		public virtual void ResetChanges(bool updateVisual)
		{
			// This mirrors AcceptChanges: a chained menu resets only its own categories.
			if(this.fromOptions != null)
			{
				for(int i = 0; i < this.options.Count; i++)
				{
					if(this.options[i] != null)
					{
						this.options[i].ResetValues(this);
					}
				}
			}
			else
			{
				ORK.Options.ResetChanges(this);
			}
			if(updateVisual)
			{
				this.Refresh();
			}
		}
		
		/// <summary>
		/// Refreshs the options.
		/// </summary>
		public virtual void Refresh()
		{
			if(this.input != null)
			{
				for(int i = 0; i < this.input.Count; i++)
				{
					this.inputOption[i].settings.UpdateContent(this, this.input[i]);
					this.input[i].FireChanged();
				}
			}
		}
	}
}

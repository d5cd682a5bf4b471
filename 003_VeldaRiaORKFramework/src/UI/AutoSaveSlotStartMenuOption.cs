/*
 * Drives one start menu button tied to an auto save slot, mapping the option's zero-based index to
 * a save file index by subtracting it from SaveGameHandler.AUTOSAVE_INDEX. GetButton builds the
 * button from that file's info. Use either loads the file or starts a new game, depending on
 * whether the file exists. Tick watches for the delete key while the button is selected. The
 * optional question dialogues pass their answer into LoadGame or StartNewGame, which show the
 * start menu again when the player declines.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Auto Save Slot", "Uses an auto save slot, either starting a new game on an empty slot or loading the saved game of the slot.")]
	public class AutoSaveSlotStartMenuOption: BaseStartMenuOption
	{
		[EditorHelp("Slot Index", "The index of the auto save slot that will be used.\n"+
			"If the index exceeds the number of available auto save slots, the button will not be added.")]
		[EditorLimit(0, false)]
		public int index = 0;
		[EditorHelp("Use Delete Key", "A saved slot can be deleted using 'Delete File Settings' defined in 'UI > Save Game Settings'.\n"+
			"Deleting is possible while the button is selected.")]
		public bool useDeleteKey = false;
		[EditorHelp("Show New Game Question", "Show a question dialogue before starting a new game on an empty slot.", "")]
		[EditorFoldout("New Game Question", "Optionally display a question dialogue before starting a new game on an empty slot.", "")]
		public bool showNewGameQuestion = false;
		[EditorEndFoldout]
		[EditorCondition("showNewGameQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuestionControl newGameQuestion;
		[EditorHelp("Show Load Game Question", "Show a question dialogue before loading the game from a saved slot.", "")]
		[EditorFoldout("Load Game Question", "Optionally display a question dialogue before loading the game from a saved slot.", "")]
		public bool showLoadGameQuestion = false;
		[EditorEndFoldout]
		[EditorCondition("showLoadGameQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuestionControl loadGameQuestion;
		
	#region Constructors
		public AutoSaveSlotStartMenuOption()
		{
		}

		public AutoSaveSlotStartMenuOption(string name) : base(name)
		{
		}

		public override string ToString()
		{
			return "Auto Save Slot " + this.index;
		}
	#endregion

	#region Implemented methods
		/// <summary>
		/// Returns false because the button content comes from the save file info in GetButton, not
		/// from the inherited button setting.
		/// </summary>
		public override bool ShowButtonSetting
		{
			get
			{
				return false;
			}
		}
		
		public override UIButtonInputContent GetButton()
		{
			// With 3 auto save slots, indexes 0 to 2 produce a button; index 3 returns null and no
			// button is added.
			if (this.index < Maki.SaveGameSettings.autoSaveSlots)
			{
				return Maki.SaveGame.GetFileInfo(SaveGameHandler.AUTOSAVE_INDEX - this.index);
			}
			return null;
		}

		public override void Use()
		{
			// An existing file leads to loading and a missing file to a new game, each optionally
			// confirmed by its own question, whose answer arrives as the bool parameter of the
			// callback.
			if (Maki.SaveGame.FileExists(SaveGameHandler.AUTOSAVE_INDEX - this.index))
			{
				if (this.showLoadGameQuestion)
				{
					this.loadGameQuestion.Show(
						Maki.SaveGameSettings.GetAutoName(this.index),
						Maki.Control.InputID,
						this.LoadGame);
				}
				else
				{
					this.LoadGame(true);
				}
			}
			else
			{
				if (this.showNewGameQuestion)
				{
					this.newGameQuestion.Show(
						Maki.SaveGameSettings.GetAutoName(this.index),
						Maki.Control.InputID,
						this.StartNewGame);
				}
				else
				{
					this.StartNewGame(true);
				}
			}
		}

		public override bool Tick(IUIBox origin, bool isSelected)
		{
			// All four checks must pass; the range check keeps the delete key from acting on a
			// slot index that has no button.
			if (isSelected && this.useDeleteKey &&
					this.index < Maki.SaveGameSettings.autoSaveSlots &&
					Maki.SaveGameSettings.deleteFile.CheckKey(Maki.Control.InputID))
			{
				// Local save file index; the field of the same name is still reached through
				// this.index.
				int index = SaveGameHandler.AUTOSAVE_INDEX - this.index;
				if (Maki.SaveGameSettings.deleteFile.useQuestion &&
					Maki.SaveGame.FileExists(index))
				{
					// The menu is closed only when a question will be shown for an existing file;
					// both delete callbacks show the menu again afterwards.
					ORK.StartMenu.menu.CloseStartMenu();
				}
				Maki.SaveGameSettings.deleteFile.DeleteFile(origin, index,
						Maki.Control.InputID,
						ORK.StartMenu.menu.Show,
						ORK.StartMenu.menu.Show);
				// True reports that the delete input was handled in this tick.
				return true;
			}
			return false;
		}
	#endregion

	#region Methods
		public virtual void StartNewGame(bool accepted)
		{
			if (accepted)
			{
				// Assigned before NewGame is called, so the chosen slot is already set when the
				// new game begins.
				Maki.Game.AutoSaveSlot = this.index;
				Maki.Game.NewGame(true, false);
			}
			else
			{
				ORK.StartMenu.menu.Show();
			}
		}
		
		public virtual void LoadGame(bool accepted)
		{
			if (accepted)
			{
				Maki.SaveGame.Load(SaveGameHandler.AUTOSAVE_INDEX - this.index);
			}
			else
			{
				ORK.StartMenu.menu.Show();
			}
		}
	#endregion
	}
}

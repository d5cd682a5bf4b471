/*
 * Starts a new game from the start menu, optionally passing first through an auto save slot menu
 * and then a difficulty menu. Use runs the first enabled step. Each menu's first callback leads to
 * the earlier step or the start menu, and its second leads to the later step or StartNewGame.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// New game start menu option.
	/// </summary>
	[EditorSettingInfo("New Game", "Starts a new game.")]
	public class NewGameStartMenuOption : BaseStartMenuOption
	{
		[EditorHelp("Auto Save Selection", "An auto save slot selection menu" +
			" will be shown after selecting the new game option." +
			"\nThe auto save slot choices use the file texts set up" +
			" in the save game" +
			" menu.")]
		[EditorFoldout("Auto Save Slot Menu", "An auto save slot selection menu can" +
			" be displayed after selecting the new game option.\nAllows the" +
			" player to select an auto save slot which will be used for auto" +
			" saves during the game.")]
		public bool autoSaveSelection = false;
		[EditorEndFoldout, EditorCondition("autoSaveSelection", true), EditorEndCondition]
		public AutoSaveSlotControl autoSaveSlot = new AutoSaveSlotControl();
		
		[EditorHelp("Difficulty Selection", "A difficulty selection menu will be" +
			" shown after selecting the new game option (or auto save slot" +
			" selection).\nThe difficulty choice texts use the names and icons" +
			" of the difficulty" +
			" settings.")]
		[EditorFoldout("Difficulty Menu", "A difficulty selection menu can" +
			" be displayed after selecting the new game option.")]
		public bool difficultySelection = false;
		[EditorCondition("difficultySelection", true), EditorEndCondition]
		[EditorEndFoldout]
		public DifficultyControl difficultyMenu = new DifficultyControl();
		
		public NewGameStartMenuOption()
		{
		}
		
		public NewGameStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "New Game";
		}
		
		public override void Use()
		{
			if (this.autoSaveSelection)
			{
				this.ShowAutoSaveSlot();
			}
			else if (this.difficultySelection)
			{
				this.ShowDifficulty();
			}
			else
			{
				this.StartNewGame();
			}
		}
		
		public void ShowAutoSaveSlot()
		{
			// With both selections enabled, the chain runs auto save slot, then difficulty, then
			// StartNewGame. With only this one enabled, the second callback goes straight to
			// StartNewGame.
			this.autoSaveSlot.Show(new Notify(ORK.StartMenu.menu.Show), 
			                       (this.difficultySelection) ? (new Notify(this.ShowDifficulty)) : 
			                       new Notify(this.StartNewGame), 
			                       Maki.Control.InputID);
		}

		public virtual void ShowDifficulty()
		{
			// The first callback leads back to the auto save slot menu when that step is enabled,
			// otherwise to the start menu. The second callback always leads to StartNewGame.
			this.difficultyMenu.Show(
				(this.autoSaveSelection) ? (new Notify(this.ShowAutoSaveSlot)) : 
				new Notify(ORK.StartMenu.menu.Show),
                new Notify(this.StartNewGame), 
                Maki.Control.InputID);
		}
		
		public void StartNewGame()
		{
			// The direct path in Use and every menu chain end here, calling Maki.Game.NewGame with
			// true and false.
			Maki.Game.NewGame(true, false);
		}
	}
}

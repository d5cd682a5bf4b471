/*
 * Holds the settings read when a battle ends: who receives experience and status values, whether
 * combatants are revived or regenerated, the fallback gains collection, and the loot and level up
 * dialogues. Its only behaviour is closing all configured loot dialogues in one call.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle end settings: who gets experience and status values, the default battle gains
	/// collection, the loot dialogues, level up texts and the level up dialogue.
	/// </summary>
	public class BattleEndSettings : BaseData
	{
		/// <summary>
		/// The Gains Settings foldout opened here groups this flag and the next three; the
		/// EditorEndFoldout on regenerateAfterBattle closes it.
		/// </summary>
		[EditorHelp("Whole Party Experience", "The whole player group gets experience, not only the battle group.", "")]
		[EditorFoldout("Gains Settings", "Who gets the battle gains.", "")]
		public bool wholePartyExp = false;

		[EditorHelp("Dead Get Experience", "Dead combatants get experience.", "")]
		public bool deadExp = false;

		[EditorHelp("Dead Get Status Values", "Dead combatants get normal status value rewards.", "")]
		public bool deadNormalSV = false;

		[EditorHelp("Revive After Battle", "Dead combatants of the battle are revived when the battle ends.", "")]
		[EditorSeparator]
		public bool reviveAfterBattle = false;

		[EditorHelp("Regenerate After Battle", "Living combatants of the battle are regenerated when the battle ends.", "")]
		[EditorEndFoldout]
		public bool regenerateAfterBattle = false;

		[EditorFoldout("Battle Gains Collection", "The default battle gains collection, used by battle systems without their own.\n"
		+ "Select if battle gains (loot, experience) are collected immediately after an enemy has been defeated or at the end of the battle.", "")]
		[EditorEndFoldout]
		public BattleGainsCollection gainsCollection = new BattleGainsCollection();

		/// <summary>
		/// Starts with one default loot dialogue, so a new instance already has one entry for
		/// CloseLootDialogues to close.
		/// </summary>
		[EditorArray("Add Loot Dialogue", "Adds a loot dialogue.", "", "Remove", "Removes this loot dialogue.", "")]
		[EditorFoldout("Loot Dialogues", "The dialogues showing the battle gains.", "")]
		[EditorEndFoldout]
		public LootDialogueSettings[] lootDialogue = new LootDialogueSettings[] { new LootDialogueSettings() };

		[EditorFoldout("Level Up Texts", "The texts of level ups.", "")]
		[EditorEndFoldout]
		public LevelUpText levelUp = new LevelUpText();

		[EditorFoldout("Level Up Dialogue", "The dialogue showing level ups.", "")]
		[EditorEndFoldout]
		public LevelUpDialogueControl levelUpDialogue = new LevelUpDialogueControl();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleEndSettings"/> class.
		/// </summary>
		public BattleEndSettings()
		{

		}

		/// <summary>
		/// Closes all loot dialogues.
		/// </summary>
		public void CloseLootDialogues()
		{
			// Walks the array in order; with an empty array nothing is closed.
			for (int i = 0; i < this.lootDialogue.Length; i++)
			{
				// No open state is checked first, so each entry's settings object decides what
				// closing does.
				this.lootDialogue[i].settings.Close();
			}
		}
	}
}

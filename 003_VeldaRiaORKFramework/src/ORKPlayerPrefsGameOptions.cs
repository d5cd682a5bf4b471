/*
 * Holds two editor flags that choose whether the Remember Selections and Random Battle Chance
 * options are also kept in PlayerPrefs, outside save games; this class has no logic of its own.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// ORK player prefs game options.
	/// </summary>
	public class ORKPlayerPrefsGameOptions : BaseData
	{
		[EditorHelp("Remember Selections", "The 'Remember Selections' option will also be stored in the PlayerPrefs (outside of save games).")]
		public bool rememberSelections = false;

		[EditorHelp("Random Battle Chance", "The 'Random Battle Chance' option will also be stored in the PlayerPrefs (outside of save games).")]
		public bool randomBattleChance = false;

		public ORKPlayerPrefsGameOptions() { }
	}
}

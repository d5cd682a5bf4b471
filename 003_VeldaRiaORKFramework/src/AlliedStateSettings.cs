using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Data to determine if a setting is used by specific allied states.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class AlliedStateSettings<T> : BaseData, IFoldoutInfo where T : IBaseData, new()
	{
		/// <summary>
		/// A controlled player.
		/// </summary>
		[EditorHelp("Player", "Used for members of the active player group.", "")]
		public bool player = true;

		/// <summary>
		/// An ally character.
		/// </summary>
		[EditorHelp("Ally", "Used for members of ally groups.", "")]
		public bool ally = true;

		/// <summary>
		/// An enemy character.
		/// </summary>
		[EditorHelp("Enemy", "Used for members of enemy groups.", "")]
		public bool enemy = true;

		/// <summary>
		/// The setting.
		/// </summary>
		[EditorSeparator]
		public T settings = new T();

		/// <summary>
		/// Initializes a new instance of the <see cref="AlliedStateSettings{T}"/> class.
		/// </summary>
		public AlliedStateSettings()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AlliedStateSettings{T}"/> class.
		/// </summary>
		/// <param name="settings">Settings to use.</param>
		public AlliedStateSettings(T settings)
		{
			// The passed instance is stored as is and replaces the default created by the field
			// initializer. Passing null leaves this entry with null settings.
			this.settings = settings;
		}

		/// <summary>
		/// Gets the foldout information.
		/// </summary>
		/// <returns>The foldout information.</returns>
		public virtual string GetFoldoutInfo()
		{
			// Builds the editor foldout summary in a fixed order of Player, Ally, Enemy. With
			// player and enemy set but ally cleared, it gives "Player, Enemy".
			if (this.player)
			{
				return "Player" + (this.ally ? ", Ally" : "") + (this.enemy ? ", Enemy" : "");
			}
			// Player is off here, so the ally text starts the list and needs no leading comma.
			if (this.ally)
			{
				return "Ally" + (this.enemy ? ", Enemy" : "");
			}
			if (this.enemy)
			{
				return "Enemy";
			}
			// All three flags are cleared, so this entry applies to no combatant at all.
			return "None";
		}

		/// <summary>
		/// Checks the combatant.
		/// </summary>
		/// <returns><c>true</c>, if combatant was checked, else <c>false</c>.</returns>
		/// <param name="group">Group the combatant belongs to.</param>
		public bool CheckCombatant(int group)
		{
			// Group numbers map 0 to player, 1 to ally and 2 to enemy. Any other value matches no
			// flag and returns false.
			return (group == 0 && this.player)
				|| (group == 1 && this.ally)
				|| (group == 2 && this.enemy);
		}

		/// <summary>
		/// Checks the combatant.
		/// </summary>
		/// <returns><c>true</c>, if combatant was checked, else <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public bool CheckCombatant(Combatant combatant)
		{
			// Player control is checked first, so a player controlled combatant uses the player
			// flag even if it would also count as an enemy of the leader.
			if (combatant.IsPlayerControlled())
			{
				return this.player;
			}
			// Hostility is judged against the leader of the active player group. Every combatant
			// that is not hostile to that leader counts as an ally.
			return combatant.IsEnemy(ORK.Game.ActiveGroup.Leader) ? this.enemy : this.ally;
		}

		/// <summary>
		/// Gets the setting that is used for the specific combatants allied state.
		/// </summary>
		/// <returns>The setting.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="settings">Settings.</param>
		public static T GetForCombatant(Combatant combatant, AlliedStateSettings<T>[] settings)
		{
			// Get group
			var group = combatant.GetGroup();

			// Check settings
			for (int i = 0; i < settings.Length; i++)
			{
				// The array order sets priority, and the first entry whose flags match the group
				// wins. When nothing matches, or the array is empty, the result is default(T),
				// which is null for class types, so callers must handle that.
				if (settings[i].CheckCombatant(group))
				{
					return settings[i].settings;
				}
			}

			// Nothing found
			return default(T);
		}
	};
}

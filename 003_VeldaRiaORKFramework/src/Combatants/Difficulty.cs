using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A difficulty of the game: its factors for battle time, movement and animation speed.
	/// </summary>
	[EditorLanguageExport("Difficulty")]
	public class Difficulty : BaseLanguageData
	{
		/// <summary>
		/// The factor of the battle time.
		/// </summary>
		[EditorHelp("Battle Factor", "The battle time is multiplied by this factor.", "")]
		[EditorFoldout("Difficulty Settings", "The factors of the difficulty.", "")]
		public float battleFactor = 1;

		/// <summary>
		/// The factor of the movement speed.
		/// </summary>
		[EditorHelp("Movement Factor", "The movement speed is multiplied by this factor.", "")]
		public float movementFactor = 1;

		/// <summary>
		/// The factor of the animation speed.
		/// </summary>
		[EditorHelp("Animation Factor", "The animation speed is multiplied by this factor.", "")]
		[EditorEndFoldout]
		public float animationFactor = 1;

		/// <summary>
		/// Creates a new difficulty.
		/// </summary>
		public Difficulty()
		{
		}

		/// <summary>
		/// Creates a new difficulty.
		/// </summary>
		/// <param name="name">The name.</param>
		public Difficulty(string name) : base(name)
		{
		}

		/// <summary>
		/// Uses the difficulty at once: the combatants' status is recalculated and their move speeds and
		/// animations are updated to the new factors.
		/// </summary>
		public virtual void UseChanges()
		{
			List<Combatant> combatants = ORK.Game.Combatants.GetAll();
			for (int i = 0; i < combatants.Count; i++)
			{
				combatants[i].Status.MarkResetStatus();
				combatants[i].Object.UpdateMoveSpeed();
				combatants[i].Animations.UpdateAnimations();
			}
		}
	}

	/// <summary>
	/// Asset of a difficulty.
	/// </summary>
	public class DifficultyAsset : MakinomGenericAsset<Difficulty>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		public override string DataName
		{
			get { return "Difficulty"; }
		}
	}

	/// <summary>
	/// Checks the game's difficulty.
	/// </summary>
	public class DifficultyCheck : BaseData
	{
		/// <summary>
		/// The difficulties.
		/// </summary>
		[EditorArray("Add Difficulty", "Adds a difficulty.", "",
			"Remove", "Removes the difficulty.", "", isCopy = true, isMove = true)]
		public AssetSelection<DifficultyAsset>[] difficulty = new AssetSelection<DifficultyAsset>[0];

		/// <summary>
		/// The game's difficulty must not be one of the difficulties.
		/// </summary>
		[EditorHelp("Is Not", "The game's difficulty must not be one of the difficulties.\nIf disabled, it must be one of them.", "")]
		public bool isNot = false;

		/// <summary>
		/// Creates a new difficulty check.
		/// </summary>
		public DifficultyCheck()
		{
		}

		/// <summary>
		/// True if the game's difficulty is (or isn't) one of the difficulties.
		/// </summary>
		public virtual bool Check()
		{
			Difficulty current = ORK.Game.Difficulty;
			bool found = false;
			for (int i = 0; i < this.difficulty.Length && !found; i++)
			{
				found = this.difficulty[i].StoredAsset != null && this.difficulty[i].StoredAsset.Settings == current;
			}
			return found != this.isNot;
		}
	}
}

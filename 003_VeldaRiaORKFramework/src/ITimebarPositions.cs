namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface for timebar HUDs placing combatants along a timebar: the positions of the
	/// timebar's borders.
	/// </summary>
	public interface ITimebarPositions
	{
		/// <summary>
		/// The position of an empty timebar.
		/// </summary>
		UnityEngine.Vector2 EmptyTimebarPosition { get; }

		/// <summary>
		/// The position of the menu border.
		/// </summary>
		UnityEngine.Vector2 MenuBorderPosition { get; }

		/// <summary>
		/// The position of the action border.
		/// </summary>
		UnityEngine.Vector2 ActionBorderPosition { get; }

		/// <summary>
		/// The position of the maximum timebar.
		/// </summary>
		UnityEngine.Vector2 MaxTimebarPosition { get; }

		/// <summary>
		/// The menu border is placed on the timebar.
		/// </summary>
		bool UseMenuBorder { get; }

		/// <summary>
		/// The action border is placed on the timebar.
		/// </summary>
		bool UseActionBorder { get; }

		/// <summary>
		/// Casting combatants are placed on a cast time bar.
		/// </summary>
		bool UseCastTime { get; }

		/// <summary>
		/// The position of an empty cast time.
		/// </summary>
		UnityEngine.Vector2 EmptyCastPosition { get; }

		/// <summary>
		/// The position of a full cast time.
		/// </summary>
		UnityEngine.Vector2 FullCastPosition { get; }
	}
}

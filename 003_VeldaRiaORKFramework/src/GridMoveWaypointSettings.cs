using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings used when on a grid battle shows the grid move range to select a waypoint path of the defined range.
	/// </summary>
	public class GridMoveWaypointSettings : BaseData
	{
		/// <summary>
		/// Allow setting waypoints when selecting a move path.
		/// <para>Waypoints can be set using separate inputs or while holding an input and using the mouse/touch inputs.</para>
		/// <para>Accepting/clicking the last selected waypoint again will accept the cell to finish the path selection.</para>
		/// </summary>
		[EditorHelp("Use Waypoints",
			"Allow setting waypoints when selecting a move path.\n" +
			"Waypoints can be set using separate inputs or while holding an input and using the " +
				"mouse/touch inputs.\n" +
			"Accepting/clicking the last selected waypoint again will accept the cell to finish " +
				"the path selection.")]
		public bool useWaypoints = false;

		/// <summary>
		/// Cells of the already selected path can be used als waypoints/target cells.
		/// <para>I.e. moving on cells of the path is allowed.</para>
		/// <para>If disabled, combatants can only select cells that are not yet part of the path (but still move over path cells).</para>
		/// </summary>
		[EditorHelp("Can Move To Path",
			"Cells of the already selected path can be used as waypoints/target cells.\n" +
			"I.e. moving on cells of the path is allowed.\n" +
			"If disabled, combatants can only select cells that are not yet part of the path " +
				"(but still move over path cells).")]
		[EditorCondition("useWaypoints", true)]
		public bool canMoveToPath = false;

		/// <summary>
		/// Cells of the path will be highlighted as passable. If disabled, the cells will not be highlighted (but are still passable).
		/// </summary>
		[EditorHelp("Highlight As Passable",
			"Cells of the path will be highlighted as passable.\n" +
			"If disabled, the cells will not be highlighted (but are still passable).")]
		[EditorEndCondition]
		[EditorCondition("canMoveToPath", false)]
		[EditorIndent]
		public bool canMoveToPathPassableHighlight = false;

		/// <summary>
		/// The key used to set a waypoint.
		/// </summary>
		[EditorHelp("Set Waypoint Key",
			"The key used to set a waypoint.")]
		[EditorSeparator]
		public AssetSelection<InputKeyAsset> setWaypointKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// Use a seprate input key to remove waypoints. When used, the cancel key will cancel out of the grid move selection completely.
		/// <para>If disabled, the cancel key will be used to remove waypoints.</para>
		/// </summary>
		[EditorHelp("Use Remove Key",
			"Use a seprate input key to remove waypoints.\n" +
			"When used, the cancel key will cancel out of the grid move selection completely.\n" +
			"If disabled, the cancel key will be used to remove waypoints.")]
		[EditorSeparator]
		public bool useRemoveKey = false;

		/// <summary>
		/// The key used to remove the last waypoint. The cancel key will cancel out of the grid move selection completely.
		/// </summary>
		[EditorHelp("Remove Waypoint Key",
			"The key used to remove the last waypoint.\n" +
			"The cancel key will cancel out of the grid move selection completely.")]
		[EditorCondition("useRemoveKey", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<InputKeyAsset> removeWaypointKey;

		/// <summary>
		/// Using the accept key will use the plotted waypoint path.
		/// <para>This is used regardless of which cell is currently selected (e.g. an unavailable cell).</para>
		/// </summary>
		[EditorHelp("Accept Uses Waypoints",
			"Using the accept key will use the plotted waypoint path.\n" +
			"This is used regardless of which cell is currently selected " +
				"(e.g. an unavailable cell).")]
		[EditorSeparator]
		public bool acceptUsesWaypoints = false;

		/// <summary>
		/// Accepting the plotted waypoint path will also use the path to the currently selected cell if it's a valid cell.
		/// <para>If disabled or no valid cell selected, only the path along the waypoints will be used.</para>
		/// </summary>
		[EditorHelp("Use Current Cell",
			"Accepting the plotted waypoint path will also use the path to the currently selected cell " +
				"if it's a valid cell.\n" +
			"If disabled or no valid cell selected, only the path along the waypoints will be used.")]
		[EditorCondition("acceptUsesWaypoints", true)]
		[EditorEndCondition]
		[EditorIndent]
		public bool acceptUseCurrentCell = true;

		/// <summary>
		/// Using mouse/touch controls to select a cell will set a waypoint while this modifier key is used.
		/// <para>E.g. holding 'Shift' and clicking to set a waypoint.</para>
		/// </summary>
		[EditorHelp("Mouse Modifier Key",
			"Using mouse/touch controls to select a cell will set a waypoint " +
				"while this modifier key is used.\n" +
			"E.g. holding 'Shift' and clicking to set a waypoint.")]
		[EditorSeparator]
		public AssetSelection<InputKeyAsset> mouseModifierKey =
			new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// Use a seprate mouse/touch control setup for selecting waypoints.
		/// </summary>
		[EditorHelp("Own Mouse/Touch",
			"Use a seprate mouse/touch control setup for selecting waypoints.")]
		public bool ownMouseTouch = false;

		/// <summary>
		/// Input settings for mouse and touch control.
		/// </summary>
		[EditorFoldout("Mouse/Touch Control",
			"Input settings for mouse and touch control.")]
		[EditorCondition("ownMouseTouch", true)]
		[EditorEndCondition(2)]
		[EditorEndFoldout]
		[EditorAutoInit]
		public MouseTouchControl mouseTouch;
	}
}

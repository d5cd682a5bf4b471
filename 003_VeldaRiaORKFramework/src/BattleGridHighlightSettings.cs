using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle grid highlights: how grid cells are highlighted for each kind of highlight (cells of
	/// combatants, selections, ranges, ...). A kind without an enabled highlight shows nothing.
	/// </summary>
	public class BattleGridHighlightSettings : BaseData
	{
		[EditorHelp("Hide Unused Prefabs", "Highlight prefabs are hidden while not used instead of being destroyed.", "")]
		public bool hideUnusedPrefabs = true;

		[EditorHelp("Selecting Combatant Highlight", "The combatant selecting a cell is highlighted as selecting combatant.", "")]
		public bool selectingCombatantTargetSelection = true;

		[EditorFoldout("Target Cell Selection", "The highlight of the selected target cell.", "")]
		[EditorEndFoldout]
		public GridHighlightSetting targetCellSelectionHighlight = new GridHighlightSetting(GridCellHighlight.TargetCellSelection);

		[EditorFoldout("No Target Cell Selection", "The highlight of a selected cell without target.", "")]
		[EditorEndFoldout]
		public GridHighlightSetting noTargetCellSelectionHighlight = new GridHighlightSetting(GridCellHighlight.NoTargetCellSelection);

		[EditorFoldout("Affect Range", "The highlight of the cells in an action's affect range.", "")]
		[EditorEndFoldout]
		public GridHighlightSetting affectRangeHighlight = new GridHighlightSetting(GridCellHighlight.AffectRange);

		[EditorArray("Add Highlight", "Adds the highlight of a kind of cells.", "",
			"Remove", "Removes this highlight.", "")]
		public GridHighlightSetting[] highlight = new GridHighlightSetting[0];

		private bool hideGridHighlights = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleGridHighlightSettings"/> class.
		/// </summary>
		public BattleGridHighlightSettings()
		{

		}

		/// <summary>
		/// Gets or sets a value indicating whether grid highlights are hidden.
		/// </summary>
		public bool HideGridHighlights
		{
			get { return this.hideGridHighlights; }
			set { this.hideGridHighlights = value; }
		}

		/// <summary>
		/// Gets the enabled highlights by their kind.
		/// </summary>
		/// <returns>The highlights.</returns>
		public Dictionary<GridCellHighlight, GridHighlightSetting> GetHighlights()
		{
			Dictionary<GridCellHighlight, GridHighlightSetting> highlights = new Dictionary<GridCellHighlight, GridHighlightSetting>();
			this.AddHighlight(highlights, this.targetCellSelectionHighlight);
			this.AddHighlight(highlights, this.noTargetCellSelectionHighlight);
			this.AddHighlight(highlights, this.affectRangeHighlight);
			for (int i = 0; i < this.highlight.Length; i++)
			{
				this.AddHighlight(highlights, this.highlight[i]);
			}
			return highlights;
		}

		private void AddHighlight(Dictionary<GridCellHighlight, GridHighlightSetting> highlights, GridHighlightSetting setting)
		{
			if (setting.enable && !highlights.ContainsKey(setting.type))
			{
				highlights.Add(setting.type, setting);
			}
		}

		/// <summary>
		/// Gets the enabled highlight of a kind of cells.
		/// </summary>
		/// <returns>The highlight, or null if the kind has no enabled highlight.</returns>
		/// <param name="type">The kind of cells.</param>
		public GridHighlightSetting GetHighlight(GridCellHighlight type)
		{
			GridHighlightSetting setting;
			return this.GetHighlights().TryGetValue(type, out setting) ? setting : null;
		}

		/// <summary>
		/// Gets the highlight of a selected cell: the player, ally or enemy variant for the combatant
		/// on the cell if it's enabled, otherwise the selection's own highlight.
		/// </summary>
		/// <returns>The kind of highlight.</returns>
		/// <param name="type">The selection's highlight (target cell or no target cell selection).</param>
		/// <param name="cell">The selected cell.</param>
		public GridCellHighlight GetSelectionHighlight(GridCellHighlight type, BattleGridCellComponent cell)
		{
			if (GridCellHighlight.TargetCellSelection == type && cell != null && cell.MainOccupant != null)
			{
				GridCellHighlight variant = this.GetCombatantVariant(cell.MainOccupant,
					GridCellHighlight.TargetCellSelectionPlayer, GridCellHighlight.TargetCellSelectionAlly,
					GridCellHighlight.TargetCellSelectionEnemy);
				if (this.GetHighlight(variant) != null)
				{
					return variant;
				}
			}
			return type;
		}

		/// <summary>
		/// Gets the highlight of the cell of a combatant (player, ally or enemy).
		/// </summary>
		/// <returns>The kind of highlight, None without a combatant.</returns>
		/// <param name="combatant">The combatant.</param>
		public GridCellHighlight GetCombatantCellHighlight(Combatant combatant)
		{
			return combatant == null ? GridCellHighlight.None :
				this.GetCombatantVariant(combatant, GridCellHighlight.CellPlayer,
					GridCellHighlight.CellAlly, GridCellHighlight.CellEnemy);
		}

		private GridCellHighlight GetCombatantVariant(Combatant combatant, GridCellHighlight player,
			GridCellHighlight ally, GridCellHighlight enemy)
		{
			if (combatant.IsPlayerControlled())
			{
				return player;
			}
			return combatant.IsEnemy(ORK.Game.ActiveGroup.Leader) ? enemy : ally;
		}
	}

	/// <summary>
	/// The highlight of a kind of grid cells.
	/// </summary>
	public class GridHighlightSetting : BaseData
	{
		[EditorHelp("Cell Highlight", "Select the kind of cells this highlight is used for.", "")]
		public GridCellHighlight type = GridCellHighlight.None;

		[EditorHelp("Enable", "The highlight is used.", "")]
		public bool enable = false;

		[EditorCondition("enable", true)]
		[EditorEndCondition]
		public GridHighlightType highlight = new GridHighlightType();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.GridHighlightSetting"/> class.
		/// </summary>
		public GridHighlightSetting()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.GridHighlightSetting"/> class.
		/// </summary>
		/// <param name="type">The kind of cells.</param>
		public GridHighlightSetting(GridCellHighlight type)
		{
			this.type = type;
		}

		/// <summary>
		/// Gets the highlight's settings, which highlight the cells.
		/// </summary>
		public BaseGridHighlightType HighlightSetting
		{
			get { return this.highlight.settings; }
		}
	}
}

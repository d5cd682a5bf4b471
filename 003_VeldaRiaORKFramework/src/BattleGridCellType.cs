using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A battle grid cell type: whether the cell can be entered and what moving onto it costs.
	/// </summary>
	public class BattleGridCellType : BaseLanguageData
	{
		[EditorHelp("Blocked", "Combatants can't be placed on or move over cells of this type.", "")]
		[EditorFoldout("Cell Settings", "Define the settings of cells of this type.", "")]
		public bool blocked = false;

		[EditorHelp("Passable", "Combatants can move over blocked cells of this type (but can't stop on them).", "")]
		[EditorCondition("blocked", true)]
		[EditorEndCondition]
		public bool passable = false;

		[EditorFoldout("Move Cost", "The move and action cost of moving onto cells of this type.", "")]
		[EditorEndFoldout(2)]
		public GridCellMoveCostSettings moveCost = new GridCellMoveCostSettings();

		/// <summary>
		/// Creates a new cell type.
		/// </summary>
		public BattleGridCellType()
		{
		}

		/// <summary>
		/// Creates a new cell type.
		/// </summary>
		/// <param name="name">The name.</param>
		public BattleGridCellType(string name) : base(name)
		{
		}

		/// <summary>
		/// Gets the move cost of a combatant moving onto a cell of this type.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="cell">The cell.</param>
		/// <param name="from">The cell the combatant comes from, null for any.</param>
		/// <returns>The move cost.</returns>
		public virtual float GetMoveCost(Combatant combatant, BattleGridCellComponent cell, BattleGridCellComponent from)
		{
			return this.moveCost.GetMoveCost(combatant, cell);
		}

		/// <summary>
		/// Gets the action cost of a combatant moving onto a cell of this type.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="cell">The cell.</param>
		/// <param name="from">The cell the combatant comes from, null for any.</param>
		/// <returns>The action cost.</returns>
		public virtual float GetActionCost(Combatant combatant, BattleGridCellComponent cell, BattleGridCellComponent from)
		{
			return this.moveCost.GetActionCost(combatant, cell);
		}
	}

	/// <summary>
	/// Asset wrapper that stores a battle grid cell type.
	/// </summary>
	public class BattleGridCellTypeAsset : MakinomGenericAsset<BattleGridCellType>
	{
		public override string DataName
		{
			get
			{
				return "Battle Grid Cell Type";
			}
		}
	}
}

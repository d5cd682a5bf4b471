using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A battle grid formation: the cells around the leader the group's members take.
	/// </summary>
	public class BattleGridFormation : BaseIndexData
	{
		[EditorHelp("Name", "The name of this grid formation.", "")]
		[EditorWidth(true)]
		public string name = "";

		/// <summary>
		/// The formation's positions relative to the leader's cell (the leader at the center).
		/// </summary>
		public GridShapeMask positions = new GridShapeMask(1);

		/// <summary>
		/// Creates a new grid formation.
		/// </summary>
		public BattleGridFormation()
		{
		}

		/// <summary>
		/// Creates a new grid formation.
		/// </summary>
		/// <param name="name">The name.</param>
		public BattleGridFormation(string name) : base(name)
		{
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name of the editor.
		/// </summary>
		public override string EditorName
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets the free cells of the formation around a leader (in formation order).
		/// </summary>
		/// <param name="leader">The leader.</param>
		/// <returns>The cells.</returns>
		public virtual List<BattleGridCellComponent> GetCells(Combatant leader)
		{
			List<BattleGridCellComponent> list = new List<BattleGridCellComponent>();
			if (leader != null && leader.Grid.Cell != null && leader.Grid.Cell.Grid != null)
			{
				int direction = BattleGridHelper.GetCombatantDirection(leader, false);
				int count = this.positions.CoordCount;
				for (int i = 0; i < count; i++)
				{
					CubeCoord offset = this.positions.GetRotatedCoord(i, direction);
					if (offset != new CubeCoord(0, 0, 0))
					{
						BattleGridCellComponent cell = leader.Grid.Cell.Grid.GetCell(leader.Grid.Cell.CubeCoord + offset);
						if (cell != null && !cell.IsBlocked)
						{
							list.Add(cell);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Checks if the leader's group can take the formation (enough formation cells for the
		/// group's other battle members).
		/// </summary>
		/// <param name="leader">The leader.</param>
		/// <returns><c>true</c> if possible.</returns>
		public virtual bool IsFormationPossible(Combatant leader)
		{
			return leader != null && leader.Grid.Cell != null &&
				this.GetCells(leader).Count >= leader.Group.GetBattle().Count - 1;
		}
	}

	/// <summary>
	/// Asset wrapper that stores a battle grid formation.
	/// </summary>
	public class BattleGridFormationAsset : MakinomGenericAsset<BattleGridFormation>
	{
		public override string DataName
		{
			get
			{
				return "Battle Grid Formation";
			}
		}
	}
}

using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Starts the cell events of grid cells one after the other.
	/// </summary>
	public class GridCellEventHandler
	{
		/// <summary>
		/// The events with their cells.
		/// </summary>
		protected List<KeyValuePair<BattleGridCellComponent, GridCellEvent>> events =
			new List<KeyValuePair<BattleGridCellComponent, GridCellEvent>>();

		/// <summary>
		/// The combatants the events are started for.
		/// </summary>
		protected List<Combatant> combatants;

		/// <summary>
		/// Called when all events finished.
		/// </summary>
		protected Notify finishedCallback;

		/// <summary>
		/// The index of the next event.
		/// </summary>
		protected int index = 0;

		/// <summary>
		/// Collects the cell events of cells for a start type (None collects all events).
		/// </summary>
		/// <param name="cells">The cells.</param>
		/// <param name="startType">The start type.</param>
		public GridCellEventHandler(List<BattleGridCellComponent> cells, GridCellEventStartType startType)
		{
			List<GridCellEvent> list = new List<GridCellEvent>();
			for (int i = 0; i < cells.Count; i++)
			{
				if (cells[i] != null)
				{
					list.Clear();
					cells[i].GetCellEvents(list);
					for (int j = 0; j < list.Count; j++)
					{
						if (GridCellEventStartType.None == startType ||
							list[j].startType == startType ||
							GridCellEventStartType.Any == list[j].startType)
						{
							this.events.Add(new KeyValuePair<BattleGridCellComponent, GridCellEvent>(cells[i], list[j]));
						}
					}
				}
			}
		}

		/// <summary>
		/// There are events to start.
		/// </summary>
		public bool HasEvents
		{
			get { return this.events.Count > 0; }
		}

		/// <summary>
		/// Starts the events for combatants.
		/// </summary>
		/// <param name="combatants">The combatants.</param>
		public void Start(List<Combatant> combatants)
		{
			this.Start(combatants, null);
		}

		/// <summary>
		/// Starts the events for combatants, one after the other.
		/// </summary>
		/// <param name="combatants">The combatants.</param>
		/// <param name="finishedCallback">Called when all events finished.</param>
		public void Start(List<Combatant> combatants, Notify finishedCallback)
		{
			this.combatants = combatants;
			this.finishedCallback = finishedCallback;
			this.index = 0;
			this.Next();
		}

		/// <summary>
		/// Starts the next event, or calls the finished callback after the last.
		/// </summary>
		protected void Next()
		{
			if (this.index < this.events.Count)
			{
				KeyValuePair<BattleGridCellComponent, GridCellEvent> next = this.events[this.index++];
				next.Value.StartEvent(next.Key, this.combatants, this.Next);
			}
			else if (this.finishedCallback != null)
			{
				Notify callback = this.finishedCallback;
				this.finishedCallback = null;
				callback();
			}
		}
	}
}

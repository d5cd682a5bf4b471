using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// A cell of a battle grid: its coordinate and cell type, the combatants occupying it (the
	/// main occupant first), guests passing through, highlights and cell events.
	/// </summary>
	[AddComponentMenu("")]
	public class BattleGridCellComponent : MonoBehaviour
	{
		/// <summary>
		/// The cell type of the cell.
		/// </summary>
		public AssetSelection<BattleGridCellTypeAsset> cellType = new AssetSelection<BattleGridCellTypeAsset>();

		/// <summary>
		/// The cell can be used to deploy combatants at the start of a battle.
		/// </summary>
		public bool deploymentCell = false;

		/// <summary>
		/// The cell events of the cell.
		/// </summary>
		public GridCellEvent[] cellEvent = new GridCellEvent[0];

		/// <summary>
		/// The coordinate of the cell.
		/// </summary>
		protected CubeCoord cubeCoord;

		/// <summary>
		/// The grid the cell belongs to.
		/// </summary>
		protected BattleGridComponent grid;

		/// <summary>
		/// The combatants occupying the cell, the main occupant first.
		/// </summary>
		protected List<Combatant> occupants = new List<Combatant>();

		/// <summary>
		/// The combatants standing on the cell as guests (e.g. while moving over it).
		/// </summary>
		protected List<Combatant> guests = new List<Combatant>();

		/// <summary>
		/// The cell type overriding the cell's own cell type.
		/// </summary>
		protected BattleGridCellType cellTypeOverride;

		/// <summary>
		/// The active highlights.
		/// </summary>
		protected List<GridCellHighlight> highlights = new List<GridCellHighlight>();

		/// <summary>
		/// The highlight prefab instances by prefab settings.
		/// </summary>
		protected Dictionary<GridCellPrefab, GameObject> highlightPrefabs = new Dictionary<GridCellPrefab, GameObject>();

		/// <summary>
		/// The temporary cell events by key.
		/// </summary>
		protected Dictionary<string, TemporaryGridCellEvent> temporaryEvents = new Dictionary<string, TemporaryGridCellEvent>();

		/// <summary>
		/// The cell's prefab instance (from its cell type), or null.
		/// </summary>
		public GameObject PrefabInstance
		{
			get;
			set;
		}

		/// <summary>
		/// The current highlight prefab instance, or null.
		/// </summary>
		public GameObject HighlightPrefabInstance
		{
			get;
			set;
		}

		/// <summary>
		/// The combatant the AI marked the cell for (e.g. a move target), or null.
		/// </summary>
		public Combatant MarkedForAI
		{
			get;
			set;
		}

		/// <summary>
		/// The combatant the cell is reserved for (e.g. an action's target cell), or null.
		/// </summary>
		public Combatant MarkedForCombatant
		{
			get;
			set;
		}

		/// <summary>
		/// The coordinate of the cell.
		/// </summary>
		public CubeCoord CubeCoord
		{
			get { return this.cubeCoord; }
			set { this.cubeCoord = value; }
		}

		/// <summary>
		/// The grid the cell belongs to.
		/// </summary>
		public BattleGridComponent Grid
		{
			get
			{
				if (this.grid == null)
				{
					this.grid = this.GetComponentInParent<BattleGridComponent>();
				}
				return this.grid;
			}
			set { this.grid = value; }
		}

		/// <summary>
		/// The object variables of the cell's game object, or null.
		/// </summary>
		public ObjectVariablesComponent ObjectVariables
		{
			get { return this.GetComponent<ObjectVariablesComponent>(); }
		}

		/// <summary>
		/// The cell type overriding the cell's own cell type, null for none.
		/// </summary>
		public BattleGridCellType CellTypeOverride
		{
			get { return this.cellTypeOverride; }
			set { this.cellTypeOverride = value; }
		}

		/// <summary>
		/// The used cell type (the override first), or null.
		/// </summary>
		public BattleGridCellType CellType
		{
			get
			{
				if (this.cellTypeOverride != null)
				{
					return this.cellTypeOverride;
				}
				return this.cellType.StoredAsset != null ? this.cellType.StoredAsset.Settings : null;
			}
		}

		/// <summary>
		/// The used cell type, a default cell type if none is set.
		/// </summary>
		public BattleGridCellType CellTypeSingle
		{
			get
			{
				BattleGridCellType type = this.CellType;
				return type != null ? type : BattleGridComponent.DefaultCellType;
			}
		}

		/// <summary>
		/// The cell is blocked by its cell type.
		/// </summary>
		public bool IsBlocked
		{
			get
			{
				BattleGridCellType type = this.CellType;
				return type != null && type.blocked;
			}
		}

		/// <summary>
		/// The main occupant, or null.
		/// </summary>
		public Combatant MainOccupant
		{
			get { return this.occupants.Count > 0 ? this.occupants[0] : null; }
		}

		/// <summary>
		/// The main occupant, or null.
		/// </summary>
		public Combatant Combatant
		{
			get { return this.MainOccupant; }
		}

		/// <summary>
		/// The cell has an occupant.
		/// </summary>
		public bool HasOccupant
		{
			get { return this.occupants.Count > 0; }
		}

		/// <summary>
		/// The cell has guests.
		/// </summary>
		public bool HasGuests
		{
			get { return this.guests.Count > 0; }
		}

		/// <summary>
		/// The cell has neither occupants nor guests.
		/// </summary>
		public bool IsEmpty
		{
			get { return this.occupants.Count == 0 && this.guests.Count == 0; }
		}

		/// <summary>
		/// The number of combatants on the cell (occupants and guests).
		/// </summary>
		public int Count
		{
			get { return this.occupants.Count + this.guests.Count; }
		}


		/*
		============================================================================
		Occupants
		============================================================================
		*/

		/// <summary>
		/// Checks if a combatant occupies the cell.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it occupies the cell.</returns>
		public virtual bool IsOccupant(Combatant combatant)
		{
			return combatant != null && this.occupants.Contains(combatant);
		}

		/// <summary>
		/// Checks if a combatant is a guest of the cell.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it is a guest.</returns>
		public virtual bool IsGuest(Combatant combatant)
		{
			return combatant != null && this.guests.Contains(combatant);
		}

		/// <summary>
		/// Checks if a combatant can occupy the cell: the cell isn't blocked and is empty, already
		/// occupied by the combatant or can be shared with it (the grid's cell occupation).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it can occupy the cell.</returns>
		public virtual bool CanOccupy(Combatant combatant)
		{
			return !this.IsBlocked &&
				(this.occupants.Count == 0 || this.IsOccupant(combatant) || this.CanShare(combatant)) &&
				(this.MarkedForCombatant == null || this.MarkedForCombatant == combatant);
		}

		/// <summary>
		/// Checks if a combatant can share the cell with its occupants: cells aren't for a single
		/// occupant and fewer than the ally limit of the player's allies (the enemy limit of the
		/// player's enemies) occupy it, counting the combatant's side.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it can share the cell.</returns>
		protected virtual bool CanShare(Combatant combatant)
		{
			GridCellOccupation occupation = ORK.BattleGridSettings.occupation;
			if (occupation.singleOccupant)
			{
				return false;
			}
			Combatant player = ORK.Game.ActiveGroup.Leader;
			bool enemy = combatant.IsEnemy(player);
			int count = 0;
			for (int i = 0; i < this.occupants.Count; i++)
			{
				if (this.occupants[i].IsEnemy(player) == enemy)
				{
					count++;
				}
			}
			return count < (enemy ? occupation.enemyLimit : occupation.allyLimit);
		}

		/// <summary>
		/// Sets or removes a combatant as occupant of the cell. The combatant's grid cell is
		/// updated, optionally its game object is moved to the cell.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="moveObject">The combatant's game object is placed on the cell.</param>
		/// <param name="remove">Removes the combatant instead.</param>
		public virtual void SetCombatant(Combatant combatant, bool moveObject, bool remove = false)
		{
			if (combatant == null)
			{
				return;
			}
			if (remove)
			{
				if (this.occupants.Remove(combatant))
				{
					BattleGridHelper.StopHighlight(this, ORK.BattleGridHighlights.GetCombatantCellHighlight(combatant));
					if (combatant.Grid.Cell == this)
					{
						combatant.Grid.Cell = null;
					}
				}
			}
			else
			{
				this.guests.Remove(combatant);
				if (!this.occupants.Contains(combatant))
				{
					this.occupants.Add(combatant);
				}
				if (combatant.Grid.Cell != this)
				{
					combatant.Grid.Cell = this;
				}
				if (moveObject && combatant.GameObject != null)
				{
					combatant.GameObject.transform.position = this.GetCellWorldPosition(combatant);
				}
			}
		}

		/// <summary>
		/// Removes a combatant from the cell (occupant or guest).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void RemoveCombatant(Combatant combatant)
		{
			if (this.IsOccupant(combatant))
			{
				this.SetCombatant(combatant, false, true);
			}
			this.RemoveGuest(combatant);
		}

		/// <summary>
		/// Places a combatant on the cell (e.g. when spawning for battle).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="moveObject">The combatant's game object is placed on the cell.</param>
		/// <param name="setRotation">The combatant's game object takes the cell's rotation.</param>
		public virtual void Place(Combatant combatant, bool moveObject, bool setRotation)
		{
			if (combatant != null)
			{
				if (combatant.Grid.Cell != null && combatant.Grid.Cell != this)
				{
					combatant.Grid.Cell.RemoveCombatant(combatant);
				}
				this.SetCombatant(combatant, moveObject);
				if (setRotation && combatant.GameObject != null)
				{
					combatant.GameObject.transform.rotation = this.transform.rotation;
				}
			}
		}

		/// <summary>
		/// Places a combatant on the cell with a rotation.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="eulerAngles">The rotation of the combatant's game object.</param>
		/// <param name="moveObject">The combatant's game object is placed on the cell.</param>
		public virtual void Place(Combatant combatant, Vector3 eulerAngles, bool moveObject)
		{
			this.Place(combatant, moveObject, false);
			if (combatant != null && combatant.GameObject != null)
			{
				combatant.GameObject.transform.rotation = Quaternion.Euler(eulerAngles);
			}
		}

		/// <summary>
		/// Swaps the occupants of this cell with another cell's.
		/// </summary>
		/// <param name="other">The other cell.</param>
		/// <param name="moveObjects">The game objects are placed on their new cells.</param>
		public virtual void SwapCombatants(BattleGridCellComponent other, bool moveObjects)
		{
			if (other != null && other != this)
			{
				List<Combatant> mine = new List<Combatant>(this.occupants);
				List<Combatant> theirs = new List<Combatant>(other.occupants);
				for (int i = 0; i < mine.Count; i++)
				{
					this.SetCombatant(mine[i], false, true);
				}
				for (int i = 0; i < theirs.Count; i++)
				{
					other.SetCombatant(theirs[i], false, true);
				}
				for (int i = 0; i < theirs.Count; i++)
				{
					this.SetCombatant(theirs[i], moveObjects);
				}
				for (int i = 0; i < mine.Count; i++)
				{
					other.SetCombatant(mine[i], moveObjects);
				}
			}
		}

		/// <summary>
		/// Adds a combatant as guest of the cell.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void AddGuest(Combatant combatant)
		{
			if (combatant != null && !this.guests.Contains(combatant) && !this.occupants.Contains(combatant))
			{
				this.guests.Add(combatant);
			}
		}

		/// <summary>
		/// Removes a guest of the cell.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void RemoveGuest(Combatant combatant)
		{
			this.guests.Remove(combatant);
		}

		/// <summary>
		/// Adds the combatants on the cell (occupants and guests) to a list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetCombatants(ref List<Combatant> list)
		{
			this.GetCombatants(ref list, null);
		}

		/// <summary>
		/// Adds the combatants on the cell (occupants and guests) passing a check to a list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="check">The check, null for none.</param>
		public virtual void GetCombatants(ref List<Combatant> list, CheckCombatant check)
		{
			for (int i = 0; i < this.occupants.Count; i++)
			{
				if (!list.Contains(this.occupants[i]) && (check == null || check(this.occupants[i])))
				{
					list.Add(this.occupants[i]);
				}
			}
			for (int i = 0; i < this.guests.Count; i++)
			{
				if (!list.Contains(this.guests[i]) && (check == null || check(this.guests[i])))
				{
					list.Add(this.guests[i]);
				}
			}
		}

		/// <summary>
		/// The cell position of a combatant on the cell, from the 'Battle Grid Cell Positions' component
		/// of the cell's prefab (the combatant's index among the occupants and guests).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The cell position, or null if the cell has none for the combatant.</returns>
		public virtual BattleGridCellPosition GetCellPosition(Combatant combatant)
		{
			GameObject prefab = this.PrefabInstance != null ? this.PrefabInstance : this.gameObject;
			BattleGridCellPositionsComponent positions = prefab.GetComponentInChildren<BattleGridCellPositionsComponent>();
			if (positions != null)
			{
				int index = this.occupants.IndexOf(combatant);
				if (index < 0)
				{
					index = this.guests.IndexOf(combatant);
					if (index >= 0)
					{
						index += this.occupants.Count;
					}
				}
				return positions.GetPosition(index);
			}
			return null;
		}

		/// <summary>
		/// The position a combatant stands at on the cell (its cell position or the cell itself).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The position.</returns>
		public virtual Vector3 GetCellWorldPosition(Combatant combatant)
		{
			BattleGridCellPosition position = this.GetCellPosition(combatant);
			return position != null && position.positionObject != null ?
				position.positionObject.transform.position : this.transform.position;
		}


		/*
		============================================================================
		Highlights
		============================================================================
		*/

		/// <summary>
		/// Checks if a highlight is active.
		/// </summary>
		/// <param name="type">The highlight.</param>
		/// <returns><c>true</c> if active.</returns>
		public virtual bool IsHighlighted(GridCellHighlight type)
		{
			return this.highlights.Contains(type);
		}

		/// <summary>
		/// Activates a highlight.
		/// </summary>
		/// <param name="type">The highlight.</param>
		public virtual void Highlight(GridCellHighlight type)
		{
			if (GridCellHighlight.None != type && !this.highlights.Contains(type))
			{
				this.highlights.Add(type);
			}
		}

		/// <summary>
		/// Stops a highlight.
		/// </summary>
		/// <param name="type">The highlight.</param>
		public virtual void StopHighlight(GridCellHighlight type)
		{
			this.highlights.Remove(type);
		}

		/// <summary>
		/// Gets the instance of a highlight prefab, or null.
		/// </summary>
		/// <param name="prefab">The prefab settings.</param>
		/// <returns>The instance.</returns>
		public virtual GameObject GetHighlightPrefabInstance(GridCellPrefab prefab)
		{
			GameObject instance;
			if (prefab != null && this.highlightPrefabs.TryGetValue(prefab, out instance))
			{
				return instance;
			}
			return null;
		}

		/// <summary>
		/// Stores the instance of a highlight prefab.
		/// </summary>
		/// <param name="prefab">The prefab settings.</param>
		/// <param name="instance">The instance, null to remove it.</param>
		public virtual void SetHighlightPrefabInstance(GridCellPrefab prefab, GameObject instance)
		{
			if (prefab != null)
			{
				if (instance != null)
				{
					this.highlightPrefabs[prefab] = instance;
				}
				else
				{
					this.highlightPrefabs.Remove(prefab);
				}
			}
		}


		/*
		============================================================================
		Cell events
		============================================================================
		*/

		/// <summary>
		/// Adds a temporary cell event (replacing one with the same key).
		/// </summary>
		/// <param name="cellEvent">The cell event.</param>
		public virtual void AddTemporaryCellEvent(TemporaryGridCellEvent cellEvent)
		{
			if (cellEvent != null)
			{
				this.RemoveTemporaryCellEvent(cellEvent.EventKey);
				this.temporaryEvents.Add(cellEvent.EventKey, cellEvent);
				cellEvent.AddedTo(this);
			}
		}

		/// <summary>
		/// Removes a temporary cell event.
		/// </summary>
		/// <param name="key">The key of the cell event.</param>
		public virtual void RemoveTemporaryCellEvent(string key)
		{
			TemporaryGridCellEvent cellEvent;
			if (key != null && this.temporaryEvents.TryGetValue(key, out cellEvent))
			{
				this.temporaryEvents.Remove(key);
				cellEvent.Clear();
				cellEvent.RemovedFrom(this);
			}
		}

		/// <summary>
		/// Checks if the cell has temporary cell events.
		/// </summary>
		/// <returns><c>true</c> if it has any.</returns>
		public virtual bool HasAnyTemporaryCellEvents()
		{
			return this.temporaryEvents.Count > 0;
		}

		/// <summary>
		/// Checks if the cell has a temporary cell event.
		/// </summary>
		/// <param name="key">The key of the cell event.</param>
		/// <returns><c>true</c> if it has the event.</returns>
		public virtual bool HasTemporaryCellEvent(string key)
		{
			return key != null && this.temporaryEvents.ContainsKey(key);
		}

		/// <summary>
		/// Removes all temporary cell events.
		/// </summary>
		public virtual void ClearTemporaryCellEvents()
		{
			List<string> keys = new List<string>(this.temporaryEvents.Keys);
			for (int i = 0; i < keys.Count; i++)
			{
				this.RemoveTemporaryCellEvent(keys[i]);
			}
		}

		/// <summary>
		/// Adds the cell events (own and temporary) to a list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetCellEvents(List<GridCellEvent> list)
		{
			list.AddRange(this.cellEvent);
			foreach (TemporaryGridCellEvent cellEvent in this.temporaryEvents.Values)
			{
				list.Add(cellEvent);
			}
		}
	}
}

/*
 * Defines the ways battle grid cells can be highlighted, and the logic that marks combatants able
 * to attack a selected cell. The highlight types share an abstract base of empty hooks: Blink
 * fades the cell's objects on a shared timer, Line Renderer hands cells to the battle grid's line
 * highlight, and Schematic plays schematic assets with the cells. When a cell is selected, the
 * settings class scans every combatant in battle and keeps the ones whose move range and base
 * attack or abilities reach that cell. For each of those it plays schematics and a reversed
 * combatant highlight. Move range path finders and, optionally, per-cell results stay cached until
 * ClearCache is called.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.ORKFramework.Components;
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// Every hook here is empty, so a subclass overrides only the hooks it needs, and any hook can
	/// be called on any highlight type without effect when it isn't overridden.
	/// </summary>
	public abstract class BaseGridHighlightType : BaseTypeData
	{
		// -------------------------------------------------------------------------
		// - Public
		
		// virtual, may change with later versions
		public virtual bool IsHighlight { get { return true; } }
		
		/// <summary>
		/// In this code only the line renderer type reports true, and only when its prefab asset is
		/// stored and its enclosed-cells option is on.
		/// </summary>
		public virtual bool EnclosedCells { get { return false; } }
		
		// virtual, may change with later versions
		public virtual void Tick(float t)
		{
		}

		/// <summary>
		/// Highlight and StopHighlight act on one cell's own objects, while AddCell/AddCells and
		/// RemoveCell/RemoveCells also receive the highlight type that triggered them.
		/// </summary>
		public virtual void Highlight(BattleGridCellComponent cell)
		{
		}
		
		public virtual void StopHighlight(BattleGridCellComponent cell)
		{
		}

		public virtual void Preload(GridCellHighlight type, BattleGridCellComponent cell)
		{
		}

		/// <summary>
		/// The single-cell and list versions are separate hooks, so a subclass must override both
		/// to handle both cases.
		/// </summary>
		public virtual void AddCell(BattleGridCellComponent cell, GridCellHighlight type)
		{
		}

		public virtual void AddCells(List<BattleGridCellComponent> cells, GridCellHighlight type)
		{
		}

		public virtual void RemoveCell(BattleGridCellComponent cell, GridCellHighlight type)
		{
		}

		public virtual void RemoveCells(List<BattleGridCellComponent> cells, GridCellHighlight type)
		{
		}
	}
	
	/// <summary>
	/// Blinks the cell's prefab and/or its highlight prefab with an endless fade; every fade
	/// started by one instance is handed the same timer state through GetColorFade.
	/// </summary>
	[EditorSettingInfo("Blink",
		"The highlighted cell's game object will blink.\n" +
		"Only use one blink per highlight.")]
	public class BlinkGridHighlightType : BaseGridHighlightType
	{
		[EditorHelp("Blink Children",
		            "All child game objects of the prefab will blink.\n" +
		            "If disabled, only the root object of the prefab will blink.", "")]
		public bool blinkChildren = true;

		[EditorHelp("Blink Highlight Prefab",
		            "The highlight prefab will also blink (if used).\n" +
		            "If disabled, only the cell's prefab will blink.", "")]
		public bool blinkHighlightPrefab = false;
		
		/// <summary>
		/// Only has an effect while blinkHighlightPrefab is on; Highlight and StopHighlight skip
		/// the cell's own prefab only when both flags are true.
		/// </summary>
		[EditorHelp("Blink Only Prefab",
		            "Only the highlight prefab will blink (if used).\n" +
		            "If disabled, the cell's prefab will also blink.", "")]
		[EditorIndent, EditorCondition("blinkHighlightPrefab", true)]
		[EditorDefaultValue(false), EditorEndCondition]
		public bool blinkOnlyPrefab = false;

		/// <summary>
		/// Used both to start and to stop the fades; its time is also the length of one fade
		/// direction in Tick.
		/// </summary>
		public PropertyFadeColorSettings blink = new PropertyFadeColorSettings();
		
		
		// -------------------------------------------------------------------------
		// - Private
		
		private float linkedTime = 0;
		/// <summary>
		/// Flips each time linkedTime reaches blink.time, so the shared fade runs forward and
		/// backward in turn.
		/// </summary>
		private bool linkedReverting = false;


		// -------------------------------------------------------------------------
		// - implements IType
		
		public override string ToString()
		{
			return "Blink";
		}


		// -------------------------------------------------------------------------
		// - Overwrite

		public override void Tick(float t)
		{
			// The check runs before t is added, so linkedTime can pass blink.time by up to one
			// tick. E.g. with time 1 and ticks of 0.4: 0.4, 0.8, 1.2, then the next tick resets to
			// 0, flips the direction and ends at 0.4.
			if (this.linkedTime >= this.blink.time)
			{
				this.linkedTime = 0;
				this.linkedReverting = !this.linkedReverting;
			}

			this.linkedTime += t;
		}
		
		/// <summary>
		/// Hands out the instance's current time and direction by reference; it is the callback
		/// passed to every StartFade call below.
		/// </summary>
		public virtual void GetColorFade(ref float time, ref bool reverting)
		{
			time = this.linkedTime;
			reverting = this.linkedReverting;
		}
		
		public override void Highlight(BattleGridCellComponent cell)
		{
			if (cell != null)
			{
				// Truth table for the cell prefab: no highlight-prefab blink, yes;
				// highlight-prefab blink without only-prefab, yes; both flags on, no.
				if (cell.PrefabInstance != null && (!this.blinkHighlightPrefab || !this.blinkOnlyPrefab))
				{
					this.blink.StartFade(FadeType.Infinite, cell.PrefabInstance, this.blinkChildren, this.GetColorFade);
				}
				
				// The highlight prefab is read from the cell at call time, so it must already
				// exist when the highlight starts or it won't blink.
				if (this.blinkHighlightPrefab)
				{
					GameObject inst = cell.HighlightPrefabInstance;
					if (inst != null)
					{
						this.blink.StartFade(FadeType.Infinite, inst, this.blinkChildren, this.GetColorFade);
					}
				}
			}
		}
		
		public override void StopHighlight(BattleGridCellComponent cell)
		{
			if (cell != null)
			{
				// These conditions mirror Highlight exactly; changing one side without the other
				// leaves fades running or stops objects that never blinked.
				if (cell.PrefabInstance != null && (!this.blinkHighlightPrefab || !this.blinkOnlyPrefab))
				{
					this.blink.StopFadeInstance(cell.PrefabInstance, this.blinkChildren, true);
				}
				
				if (this.blinkHighlightPrefab)
				{
					GameObject inst = cell.HighlightPrefabInstance;
					if (inst != null)
					{
						this.blink.StopFadeInstance(inst, this.blinkChildren, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Doesn't draw anything itself; each hook forwards the cells, the line settings and the
	/// calling highlight type to the battle grid.
	/// </summary>
	[EditorSettingInfo("Line Renderer",
		"Use a prefab with a 'Line Renderer' to create an outline or a path line on the highlighted cells.\n" +
		"Only use one line renderer per highlight.")]
	public class LineRendererGridHighlightType : BaseGridHighlightType
	{
		public LineGridHighlight line = new LineGridHighlight();
		
		
		// -------------------------------------------------------------------------
		// - implements IType
		
		public override string ToString()
		{
			return "Line Renderer";
		}
		
		public override bool IsHighlight
		{
			get
			{
				return false;
			}
		}
		
		public override bool EnclosedCells
		{
			get
			{
				// Needs both a stored prefab asset and the enclosedCells option; a prefab source
				// without an asset gives false.
				return this.line.prefab.StoredAsset != null && this.line.enclosedCells;
			}
		}


		// -------------------------------------------------------------------------
		// - Overwrite

		public override void AddCell(BattleGridCellComponent cell, GridCellHighlight type)
		{
			// RemoveCell and RemoveCells pass the same highlight type and line settings to
			// StopLineHighlight, so adding and removing go through one matching pair.
			if (this.line.prefab != null)
			{
				ORK.Battle.Grid.LineHighlight(type, this.line, cell);
			}
		}
		
		public override void AddCells(List<BattleGridCellComponent> cells, GridCellHighlight type)
		{
			if (this.line.prefab != null)
			{
				ORK.Battle.Grid.LineHighlight(type, this.line, cells);
			}
		}
		
		public override void RemoveCell(BattleGridCellComponent cell, GridCellHighlight type)
		{
			if (this.line.prefab != null)
			{
				ORK.Battle.Grid.StopLineHighlight(type, this.line, cell);
			}
		}
		
		public override void RemoveCells(List<BattleGridCellComponent> cells, GridCellHighlight type)
		{
			if (this.line.prefab != null)
			{
				ORK.Battle.Grid.StopLineHighlight(type, this.line, cells);
			}
		}
	}
	
	/// <summary>
	/// Plays one schematic asset when cells are added and another when they are removed; either can
	/// be left empty to do nothing for that step.
	/// </summary>
	[EditorSettingInfo("Schematic",
		"Use a schematic when highlighting cells.")]
	public class SchematicGridHighlightType : BaseGridHighlightType
	{
		[EditorHelp("Highlight Schematic",
		            "Select a schematic asset that will be started when highlighting cells.\n" +
		            "The highlighted cells are used as 'Machine Object'.", "")]
		public AssetSource<MakinomSchematicAsset> highlightSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		
		[EditorHelp("Stop Highlight Schematic",
		            "Select a schematic asset that will be started when stopping the highlight of cells.\n" +
		            "The highlighted cells are used as 'Machine Object'.", "")]
		public AssetSource<MakinomSchematicAsset> stopHighlightSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		
		
		// -------------------------------------------------------------------------
		// - implements IType
		
		public override string ToString()
		{
			return "Schematic";
		}
		
		public override bool IsHighlight
		{
			get
			{
				return false;
			}
		}

		
		// -------------------------------------------------------------------------
		// - Overwrite

		public override void AddCell(BattleGridCellComponent cell, GridCellHighlight type)
		{
			// With no asset stored nothing plays; the single cell or the whole list is passed to
			// the schematic as one call.
			if (this.highlightSchematicAsset.StoredAsset != null)
			{
				Schematic.Play(this.highlightSchematicAsset.StoredAsset, this, null, cell, null, true);
			}
		}
		
		public override void AddCells(List<BattleGridCellComponent> cells, GridCellHighlight type)
		{
			if (this.highlightSchematicAsset.StoredAsset != null)
			{
				Schematic.Play(this.highlightSchematicAsset.StoredAsset, this, null, cells, null, true);
			}
		}
		
		public override void RemoveCell(BattleGridCellComponent cell, GridCellHighlight type)
		{
			// Removal uses the separate stop asset, not the highlight asset.
			if (this.stopHighlightSchematicAsset.StoredAsset != null)
			{
				Schematic.Play(this.stopHighlightSchematicAsset.StoredAsset, this, null, cell, null, true);
			}
		}
		
		public override void RemoveCells(List<BattleGridCellComponent> cells, GridCellHighlight type)
		{
			if (this.stopHighlightSchematicAsset.StoredAsset != null)
			{
				Schematic.Play(this.stopHighlightSchematicAsset.StoredAsset, this, null, cells, null, true);
			}
		}
	}

	/// <summary>
	/// Finds the combatants that could attack a selected cell and highlights them; Highlight and
	/// StopHighlight share the currentHighlights list and the running schematic list, and
	/// ClearCache resets the caches between selections.
	/// </summary>
	public class GridCellPotentialAttackedSettings : BaseData
	{
		/// <summary>
		/// Decides in CheckInRange which actions are tested: Attack only the base attack, Abilities
		/// only the ability list, All the base attack first and then the abilities.
		/// </summary>
		public enum GridActionType
		{
			Attack,
			Abilities,
			All
		}
		
		
		// -------------------------------------------------------------------------
		
		protected class HighlightInformation
		{
			/// <summary>
			/// The potential attacker, not the combatant selecting the cell.
			/// </summary>
			public Combatant user;
			/// <summary>
			/// The first action found whose range reaches the cell; only one is stored per
			/// attacker.
			/// </summary>
			public IShortcut shortcut;
			
			public HighlightInformation(Combatant user, IShortcut shortcut)
			{
				this.user = user;
				this.shortcut = shortcut;
			}
		}
		
		
		// -------------------------------------------------------------------------

		[EditorHelp("Cache Results",
		            "Results for a grid cell will be kept while the grid selection is active.\n" +
		            "I.e. selecting the same cell again will reuse previously found combatants instead " +
		            "of checking again.\n" +
		            "If disabled, each time a cell is selected the results will be calculated again.")]
		public bool cacheResults = false;

		[EditorHelp("Limit By Distance",
		            "Only enemies that are within their move range and a defined grid distance to the " +
		            "selected cell will be checked." +
		            "\nThis'll use the enemy's move range as grid distance, i.e. ignore potential move cost " +
		            "based actual move range.")]
		public bool limitGridDistance = false;
		
		[EditorHelp("Grid Distance",
		            "The grid distance that is added to the enemy's move range " +
		            "(current/max based on 'Move Range' setting).")]
		[EditorIndent, EditorLimit(0), EditorCondition("limitGridDistance", true)]
		[EditorEndCondition]
		public int gridDistanceLimit = 5;

		/// <summary>
		/// Read in three places: CanUseCombatant uses the current range only for Current and the
		/// max range otherwise, the path finder is built with it, and CheckInRange derives
		/// moveRangeCheck from it.
		/// </summary>
		[EditorHelp("Move Range", "Select which move range will be used:\n" +
		            "- Current: The user's current move range.\n" +
		            "- Max: The user's maximum move range.\n" +
		            "- All: All cells.")]
		[EditorSeparator]
		public MoveRangeType moveRangeType = MoveRangeType.Current;

		[EditorHelp("Action Type", "Select which actions will be checked:\n" +
		            "- Attack: The combatant's base attack.\n" +
		            "- Abilities: All abilities of the combatant that can target the user.\n" +
		            "- All: The combatant's base attack and all abilities that can target the user.")]
		public GridActionType actionRangeType = GridActionType.Attack;
		
		[EditorHelp("Check Can Use",
		            "Checked actions will first check if they can be used by the enemy.\n" +
		            "This'll e.g. check for use costs, but not for timebar/action points costs.")]
		public bool actionCanUse = false;
		
		
		[EditorHelp("Highlight Schematic Asset",
		            "Select the schematic asset that will be performed when highlighting a combatant that " +
		            "can attack the selected cell.\n" +
		            "The highlighted combatant (potential attacker) will be used as 'Machine Object', " +
		            "the selected cell as 'Starting Object'.")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> highlightSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Tracked schematics are stopped by StopRunningSchematic at the start of the next
		/// StopHighlight.
		/// </summary>
		[EditorHelp("Stop Running",
		            "A running valid cell schematic will be stopped before starting a new schematic." +
		            "\nIf disabled, the running schematic will continue even if a new schematic is started.")]
		[EditorIndent, EditorCondition("highlightSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		public bool stopRunningHighlight = true;
		
		[EditorHelp("Stop Highlight Schematic Asset",
		            "Select the schematic asset that will be performed when stopping to highlight a combatant." +
		            "\nThe highlighted combatant (potential attacker) will be used as 'Machine Object', " +
		            "the selected cell as 'Starting Object'.")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> stopHighlightSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		[EditorHelp("Stop Running",
		            "A running invalid cell schematic will be stopped before starting a new schematic." +
		            "\nIf disabled, the running schematic will continue even if a new schematic is started.")]
		[EditorIndent, EditorCondition("stopHighlightSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		public bool stopRunningStopHighlight = true;
		
		[EditorFoldout("Combatant Highlight",
		    "Highlight a combatant that can attack the selected cell.\n" +
		    "This uses a target highlight, but with user and target reversed - i.e. " +
		    "the combatant selecting the cell will be the user and the combatant that can target " +
		    "the selected cell is the target.\n" +
		    "E.g. prefabs and color/HUD fades will use the combatant that can attack the cell.")]
		[EditorEndFoldout]
		public HighlightCombatantSetting highlight = new HighlightCombatantSetting();

		
		// -------------------------------------------------------------------------
		// - Private
		
		// see highlight
		protected Dictionary<BattleGridCellComponent, List<HighlightInformation>> cache;
		
		// see highlight
		protected Dictionary<Combatant, GridPathFinder> cachedMoveRange;
		
		/// <summary>
		/// The attackers currently shown; null while nothing is highlighted, and CheckInRange
		/// records results only while it is not null.
		/// </summary>
		protected List<HighlightInformation> currentHighlights = null;
		
		/// <summary>
		/// Holds schematics started with a Stop Running option on, so the next StopHighlight can
		/// stop those still running.
		/// </summary>
		protected List<Schematic> runningSchematic;


		// -------------------------------------------------------------------------
		// - Public
		
		// virtual, may change with later versions
		public virtual void ClearCache()
		{
			// Also rebuilds nothing; the next Highlight recreates path finders and results on
			// demand.
			if (this.cache != null)
			{
				this.cache.Clear();
			}
			
			if (this.cachedMoveRange != null)
			{
				this.cachedMoveRange.Clear();
			}

			// Clearing only forgets the schematics; ones still running are not stopped by this
			// call.
			if (this.runningSchematic != null)
			{
				this.runningSchematic.Clear();
			}
		}
		
		protected bool CanUseCombatant(Combatant user, Combatant target, BattleGridCellComponent targetCell)
		{
			// Needs the death check to pass and the user to be an enemy of the target. With the
			// distance limit on, the user must stand on a cell within move range plus
			// gridDistanceLimit, e.g. current range 4 and limit 5 allow a cube distance up to 9.
			return TargetHelper.CheckDeath(user, Consider.No) && target.IsEnemy(user) &&
				(
					!this.limitGridDistance ||
					(
						user.Grid.Cell != null &&
						targetCell.CubeCoord.Distance(user.Grid.Cell.CubeCoord) <=
							(this.moveRangeType == MoveRangeType.Current ?
								user.Battle.GridMoveRange : user.Battle.GridMoveRangeMax) +
							 this.gridDistanceLimit
					)
				);
		}
		
		// virtual, may change with later versions
		public virtual void Highlight(Combatant target, BattleGridCellComponent targetCell)
		{
			// Called unconditionally, so the previous selection's attackers and schematics are
			// ended before new ones start.
			this.StopHighlight(target, targetCell);
			
			// Path finders are cached per combatant whether or not cacheResults is on, and stay as
			// first computed until ClearCache.
			if (this.cachedMoveRange == null)
			{
				this.cachedMoveRange = new Dictionary<Combatant, GridPathFinder>();
			}

			if (this.cacheResults)
			{
				// check already found results
				if (this.cache == null)
				{
					this.cache = new Dictionary<BattleGridCellComponent, List<HighlightInformation>>();
				}
				
				currentHighlights = null;
				// On a hit currentHighlights becomes the cached list itself, and no combatants are
				// checked again.
				if (!this.cache.TryGetValue(targetCell, out currentHighlights))
				{
					// get new results
					currentHighlights = new List<HighlightInformation>();
					
					List<Combatant> combatants = ORK.Game.Combatants.GetInBattle();
					for (int i = 0; i < combatants.Count; i++)
					{
						if (this.CanUseCombatant(combatants[i], target, targetCell))
						{
							this.CheckInRange(combatants[i], target, targetCell);
						}
					}
					
					// Stored even when empty, so a cell with no attackers isn't scanned again
					// either.
					this.cache.Add(targetCell, currentHighlights);
				}
			}
			else
			{
				// check for new results
				ArrayHelper.GetBlank(ref this.currentHighlights);
				// Same scan as the cache miss, but the results are not stored for the cell.
				List<Combatant> combatants = ORK.Game.Combatants.GetInBattle();
				for (int i = 0; i < combatants.Count; i++)
				{
					if (this.CanUseCombatant(combatants[i], target, targetCell))
					{
						this.CheckInRange(combatants[i], target, targetCell);
					}
				}
			}

			if (currentHighlights != null)
			{
				// start highlight
				for (int i = 0; i < currentHighlights.Count; i++)
				{
					if (this.highlightSchematicAsset.StoredAsset != null)
					{
						// A new schematic is created for each attacker, with the attacker and the
						// selected cell handed to it.
						Schematic schematic = new Schematic(highlightSchematicAsset.StoredAsset);
						schematic.PlaySchematic(null, null, currentHighlights[i].user, targetCell,
							false, MachineUpdateType.Update, target.InputID);
						
						// Without this option the schematic isn't tracked and keeps running past
						// later selections.
						if (this.stopRunningHighlight)
						{
							// add schematic to running schematic
							if (this.runningSchematic == null)
							{
								this.runningSchematic = new List<Schematic>();
							}
							
							this.runningSchematic.Add(schematic);
						}
					}
					
					// Called for every attacker, whether or not a highlight schematic is set.
					this.highlight.Highlight(target, currentHighlights[i].user,
						currentHighlights[i].shortcut);
				}
			}
		}
		
		// virtual, may change with later versions
		public virtual void StopHighlight(Combatant target, BattleGridCellComponent targetCell)
		{
			// Runs first, so tracked highlight schematics end before the stop schematics start.
			this.StopRunningSchematic();
			
			if (currentHighlights != null)
			{
				for (int i = 0; i < currentHighlights.Count; i++)
				{
					// Stop schematics get the same attacker and cell as the highlight schematics
					// did.
					if (this.stopHighlightSchematicAsset.StoredAsset != null)
					{
						Schematic schematic = new Schematic(stopHighlightSchematicAsset.StoredAsset);
						schematic.PlaySchematic(null, null, currentHighlights[i].user, targetCell,
							false, MachineUpdateType.Update, target.InputID);
						
						// Tracked stop schematics are ended by the next Highlight, since it calls
						// this method again first.
						if (this.stopRunningStopHighlight)
						{
							// add schematic to running schematic
							if (this.runningSchematic == null)
							{
								this.runningSchematic = new List<Schematic>();
							}
							
							this.runningSchematic.Add(schematic);
						}
					}

					this.highlight.StopHighlight(target, currentHighlights[i].user,
						currentHighlights[i].shortcut);
				}
				// The stopped attackers are no longer highlighted, a second stop doesn't stop them again.
				currentHighlights = null;
			}
		}
		
		// virtual, may change with later versions
		protected virtual void StopRunningSchematic()
		{
			// i is decreased after each RemoveAt so the loop doesn't skip the item that moves into
			// the freed slot.
			if (this.runningSchematic != null)
			{
				for (int i = 0; i < this.runningSchematic.Count; i++)
				{
					// Entries already stopping are neither removed nor stopped again; they stay in
					// the list for a later pass.
					if (this.runningSchematic[i].State == SchematicState.Finished ||
						this.runningSchematic[i].State == SchematicState.Failed)
					{
						// schematic already finished, remove
						this.runningSchematic.RemoveAt(i--);
					}
					else if (!this.runningSchematic[i].Stopping)
					{
						Schematic schematic = this.runningSchematic[i];
						
						// remove before stopping
						this.runningSchematic.RemoveAt(i--);
						schematic.Stop();
					}
				}
			}
		}
		
		// virtual, may change with later versions
		protected virtual bool CheckInRange(Combatant user, Combatant target,
			BattleGridCellComponent targetCell)
		{
			// A user who isn't on a grid cell is never counted as an attacker.
			if (user != null && user.Grid.Cell != null && target != null && targetCell != null)
			{
				GridPathFinder path = null;
				// Built once per user with move-selection awareness and the configured move range,
				// then reused for every cell checked.
				if (!this.cachedMoveRange.TryGetValue(user, out path))
				{
					path = new GridPathFinder();
					path.SetGridMoveSelectionAware();
					path.CreateMoveRange(user, this.moveRangeType, null, null);
					
					this.cachedMoveRange.Add(user, path);
				}

				// Current gives half the current range and Max half the maximum; any other type
				// keeps the full maximum, e.g. a current range of 6 gives 3, while All with a
				// maximum of 6 gives 6.
				float moveRangeCheck = user.Battle.GridMoveRangeMax;
				if (this.moveRangeType == MoveRangeType.Current)
				{
					moveRangeCheck = user.Battle.GridMoveRange / 2f;
				}
				else if (MoveRangeType.Max == this.moveRangeType)
				{
					moveRangeCheck = user.Battle.GridMoveRangeMax / 2f;
				}
				
				// The base attack is tested before any ability, so under All an attacker reachable
				// by its base attack is stored with that shortcut.
				if (this.actionRangeType == GridActionType.Attack ||
				    GridActionType.All == this.actionRangeType)
				{
					AbilityShortcut attack = user.Abilities.GetCurrentBaseAttack();
					if (this.CheckAbility(path, moveRangeCheck, user, target, targetCell, attack))
					{
						if (currentHighlights != null)
						{
							this.currentHighlights.Add(new HighlightInformation(user, attack));
						}
						
						// Returns after the first action that reaches the cell, so each attacker
						// adds at most one entry; the result is true even if nothing was recorded.
						return true;
					}
				}

				if (this.actionRangeType == GridActionType.Abilities ||
				    GridActionType.All == this.actionRangeType)
				{
					// check all abilities that can target the target cell
					List<AbilityShortcut> abilities = user.Abilities.GetAbilities(UseableIn.Battle,
						IncludeCheckType.Yes, false, false);
					
					// Abilities are tested in list order, and the first one in range is the one
					// stored.
					for (int i = 0; i < abilities.Count; i++)
					{
						if (this.CheckAbility(path, moveRangeCheck, user, target, targetCell,
							abilities[i]))
						{
							if (currentHighlights != null)
							{
								this.currentHighlights.Add(new HighlightInformation(user, abilities[i]));
							}
							
							return true;
						}
					}
				}
			}
			
			return false;
		}
		
		protected virtual bool CheckAbility(GridPathFinder path, float moveRangeCheck, Combatant user,
            Combatant target, BattleGridCellComponent targetCell, AbilityShortcut ability)
		{
			// An action counts only if it is usable in battle, its target settings let the user
			// target the combatant, and, with actionCanUse on, CanUse passes.
			if (ability != null && ability.IsUseable(UseableIn.Battle))
			{
				// The target selection settings come from the ability itself and supply both the
				// targeting check and the use range.
				TargetSelectionSettings useSetting = TargetSelectionSettings.Get(ability);
				if (useSetting != null && useSetting.CanTarget(user, target))
				{
					// The use range is resolved for this user and ability, then checked against
					// the cell using the cached path and the halved or full move range.
					if (!this.actionCanUse || ability.CanUse(user, false, true))
					{
						// check for range
						return GridActionRangeHelper.InRange(path, moveRangeCheck, user,
							useSetting.useRange.GetConditionalRange(user, ability).GetRange(),
							targetCell);
					}
				}
			}

			// Any failed condition gives false, so CheckInRange moves on to the next ability.
			return false;
		}
	}
}

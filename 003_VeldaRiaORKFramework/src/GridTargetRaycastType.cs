/*
 * Builds candidate target points for a ray-targeted battle action by laying a square or hexagonal
 * lattice of raycast sources around the user. Each cell is cast down on the XZ plane, or forward
 * otherwise, and a hit is kept only when the action's InRange accepts it. Start, and Tick when the
 * user moves with updatePositionChange on, rebuild foundPositions, optionally place one cursor
 * object per position, and snap the current selection (lastFound) to the nearest new position.
 * Tick then moves that selection from mouse/touch or directional input and commits it with
 * SetRayPoint. GetAIPoint builds its own throwaway grid and writes the point nearest a
 * screen-derived ray hit onto the action. Stop clears positions and cursors, so Start must run
 * again before Tick has anything to choose from.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The grid raycast targeting, which will generate a grid of positions based on a square or hexagonal grid.
	/// </summary>
	[EditorSettingInfo("Grid", "Available target positions are created by raycasts based on a square or hexagonal grid around the user.\nThe positions are created within use range of the action.")]
	public class GridTargetRaycastType : BaseTargetRaycastType
	{
		/// <summary>
		/// Shown only when useDirectionalSelection is on; Tick asks it for input and lets it pick a
		/// new point from foundPositions relative to lastFound.
		/// </summary>
		[EditorEndFoldout(), EditorCondition("useDirectionalSelection", true), EditorEndCondition(), EditorAutoInit()]
		public DirectionalTargetSelection directionalSelection;
		
		[EditorFoldout("Target Cursor Object", "A cursor game object can be used to highlight the available positions for raycast targeting.", "")]
		[EditorHelp("Use Target Cursor", "A cursor game object is used to highlighted available target positions.", "")]
		public bool useTargetCursor = false;
		[EditorHelp("Prefab", "Select the prefab used as available target cursor.\nComponents implementing the 'ITargetRaycastCursorPrefab' interface attached to the prefab (and it's child objects) will get notified about the raycast action and it's user. Can be used to adjust the cursor prefab based on the raycast action, e.g. scaling based on the affect range.", ""), EditorCondition("useTargetCursor", true), EditorAutoInit()]
		public AssetSource<GameObject> targetCursorPrefab;
		[EditorHelp("Use Pooling", "This prefab will try to get an instance from the game object pool.\nIf the prefab is added to the pooling settings (found in 'Game Settings'), an already created game object from the object pool will be used.\nIf the prefab isn't added to the pooling settings or no pooled object is free, a new object will be created.\nWhen using pooling, the game object will only be disabled, not destroyed.", "")]
		public bool targetCursorUsePooling = true;
		[EditorHelp("Offset", "The offset added to the target's position.", "")]
		[EditorEndFoldout(), EditorEndCondition()]
		public Vector3 targetCursorOffset = Vector3.zero;
		
		[EditorHelp("Grid Type", "Select which type of grid will be used:\n- Square: The grid consists of square cells.\n- Hexagonal: The grid consists of hexagonal cells.", "")]
		[EditorFoldout("Grid Settings", "Define how the grid positions will be generated.")]
		public BattleGridType gridType = BattleGridType.Square;
		[EditorHelp("Hexagonal Type", "Select which type of hexagonal grid will be used:\n- Horizontal Even: Pointy topped, every even row will be offset by half X cell offset.\n- Horizontal Odd: Pointy topped, every odd row will be offset by half X cell offset.\n- Vertical Even: Flat topped, every even column will be offset by half Y cell offset.\n- Vertical Odd: Flat topped, every odd column will be offset by half Y cell offset.", "")]
		[EditorCondition("gridType", BattleGridType.Hexagonal), EditorEndCondition()]
		public HexagonalGridType hexagonalType = HexagonalGridType.HorizontalEven;
		[EditorHelp("Max Rows", "The maximum number of rows the generated grid will have.\nThe available positions are limited by the use range of the action.")]
		[EditorLimit(1, false)]
		public int rows = 10;
		[EditorHelp("Max Columns", "The maximum number of columns the generated grid will have.\nThe available positions are limited by the use range of the action.")]
		[EditorLimit(1, false)]
		public int columns = 10;
		[EditorHelp("Position Anchor", "Select which point of the grid will be placed at this user's position.")]
		public TextAnchor positionAnchor = TextAnchor.MiddleCenter;
		/// <summary>
		/// Turns the grid-relative cell coordinates into world positions through the user's
		/// transform.
		/// </summary>
		public LocalSpace gridLocalSpace = new LocalSpace(false);

        [EditorHelp("Cell Size", "The size of individual cells in world units.", ""), EditorSeparator(), EditorLimit(0f, false)]
		public float cellSize = 1.0f;
		[EditorHelp("Cell Offset", "The offset between individual cells.\nX is the horizontal/column offset (X-axis), Y is the vertical/row offset (Z-axis).", "")]
		public Vector2 cellOffset = Vector2.zero;
		[EditorHelp("Update Position Change", "Search the game objects again when the user's position changed.\nIf disabled, only uses the game objects that where found when starting the raycast target selection."), EditorSeparator(), EditorEndFoldout()]
		public bool updatePositionChange = false;
		
		[EditorFoldout("Mouse/Touch Control", "Input settings for mouse and touch control.", "")]
		[EditorEndFoldout()]
		public MouseTouchControl mouseTouch = new MouseTouchControl();
		
		[EditorHelp("Use Directional Selection", "Use directional keys (up, down, left, right, or horizontal and vertical axes) to select targets based on screen-space directions from the current target (e.g. pressing up selects the nearest target above the current one, in screen space).\nIf no target is selected, the selection is done based on the screen center.", ""), EditorFoldout("Directional Selection", "Optionally use directional keys (up, down, left, right, or horizontal and vertical axes) to select targets based on screen-space directions from the current target.", "")]
		public bool useDirectionalSelection = false;
		[EditorHelp("Auto Target", "Select how AI/auto targeting will find a target position for raycasting:\n- Screen: Uses the screen center (also used if user/target aren't available).\n- User: Uses the user's position on screen.\n- Target: Uses a nearby target (selected based on the action's target type and the user's AI settings).", ""), EditorFoldout("AI/Auto Target Settings", "Define the settings used by AI or auto targeting.\nAuto targeting will use the nearest found position to the raycast position.")]
		public TargetRaycastAutoTargetType autoTargetType = TargetRaycastAutoTargetType.Target;
		[EditorHelp("Child Object", "You can define a child object of the user/target to be the raycast target.", ""), EditorCondition("autoTargetType", TargetRaycastAutoTargetType.Screen), EditorElseCondition()]
		public ChildObjectSettings targetChildObject = new ChildObjectSettings();
		[EditorHelp("Target Offset", "Offset added to the AI target position (user or target).", "")]
		public Vector3 targetOffset = Vector3.zero;
		[EditorEndCondition()]
		public LocalSpace targetLocalSpace = new LocalSpace(false);
		[EditorHelp("Use Mouse Position", "Use the current mouse position instead of the screen center for targeting.", ""), EditorSeparator(), EditorTitleLabel("Screen Targeting")]
		public bool useMousePosition = false;
		[EditorHelp("Only Player (Mouse)", "Use the mouse position only when the player is the user.", ""), EditorCondition("useMousePosition", true), EditorEndCondition()]
		public bool mouseOnlyPlayer = true;
		[EditorHelp("Screen Offset", "Offset added to the screen center or mouse position.", ""), EditorEndFoldout()]
		public Vector3 screenOffset = Vector3.zero;
		
		[EditorHelp("Distance", "The distance the raycast will use.\nIf nothing is hit within this distance, no target will be found.", "")]
		public float distance = 100.0f;
		[EditorHelp("Layer Mask", "Select the layer the raycast will use.\nOnly objects on this layer can be hit by the raycast.", "")]
		public LayerMask layerMask = -1;
		[EditorHelp("Source Offset", "The offset added to the raycast's source (position of the user + checked cell position) when creating grid cell positions.")]
		public Vector3 sourceOffset = new Vector3(0, 0, 0);
		[EditorHelp("Hit Offset", "The offset added to the hit position when generating the cell positions.")]
		public Vector3 hitOffset = Vector3.zero;
		[EditorHelp("Use Blocked Layer Mask", "Use a different layer mask to determine blocked positions (i.e. no target position available).")]
		public bool useBlockedLayerMask = false;
		[EditorHelp("Blocked Layer Mask", "The layer mask used to determine blocked positions.")]
		[EditorCondition("useBlockedLayerMask", true)]
		public LayerMask blockedLayerMask = -1;
		[EditorHelp("Check Cell Size Factor", "Blocked/Empty raycast checks use sphere casts with the cell size.\nYou can change how much of the cell size is used via the cell size factor, i.e. when a cell is considered blocked/empty due to hitting something.")]
		[EditorLimit(0.0f, 2.0f), EditorEndCondition()]
		public float sphereCastSize = 0.7f;
		
		// stores the positions we have found so far
		protected List<Vector3> foundPositions = new List<Vector3>();
		// stores the target cursor instances we use 
		protected List<GameObject> targetCursors = new List<GameObject>();

		// Directional data
		protected Vector3 lastFound = Vector3.zero;
		/// <summary>
		/// User position at the last grid build; Stop resets it to zero, and Tick rebuilds whenever
		/// Unity's approximate vector inequality reports a change from it.
		/// </summary>
		protected Vector3 lastPosition = Vector3.zero;

		/// <summary>
		/// Create a new instance initialized with default values.
		/// </summary>
		public GridTargetRaycastType()
            : base()
        {
        }
		
		/// <summary>
		/// Sets the data reference and update any stored options if needed.
		/// </summary>
		/// <param name="data">Reference</param>
		public override void SetData(DataObject data)
		{
			// Base data is applied first, then both caches are emptied; the cursor objects
			// themselves are not disabled or destroyed by this step.
			base.SetData(data);
		
			this.foundPositions.Clear();
			this.targetCursors.Clear();
		}
		
		/// <summary>
		/// Offset added when going from raypoint to target/camera position (e.g. larger target range).
		/// </summary>
		public override Vector3 Offset
		{
			get
			{
				// Returns zero, so no extra offset is applied to the points this type produces.
				return Vector3.zero;
			}
		}

		/// <summary>
		/// Starts the raycast targeting with the specified user.
		/// </summary>
		/// <param name="parent">Parent reference</param>
		/// <param name="user">User</param>
		public override void Start(TargetRaycastSetting parent, Combatant user)
		{
			// Without a game object nothing is built, and foundPositions keeps whatever it held
			// before.
			if (user.GameObject != null)
			{
				// Negative infinity marks "nothing selected", so CreateGrid will not snap a stale
				// point and Tick knows to fall back to the mouse.
				this.lastFound = Vector3.negativeInfinity;
				this.CreateGrid(user);

				// Must follow CreateGrid because it snaps the mouse hit to the nearest of the
				// freshly built positions.
				this.UpdateMouseCursorPosition(parent, user);
			}
		}

		/// <summary>
		/// Stops the raycast targeting with the specified user.
		/// </summary>
		/// <param name="parent">Parent reference</param>
		/// <param name="user">User</param>
		public override void Stop(TargetRaycastSetting parent, Combatant user)
		{
			this.foundPositions.Clear();
			// Index 0 makes RemoveTargetCursors process every cursor and clear the list.
			this.RemoveTargetCursors(0);

			this.lastFound = Vector3.negativeInfinity;
			this.lastPosition = Vector3.zero;
		}
		
		/// <summary>
		/// Returns true if the raycast targeting needs user interaction.
		/// </summary>
		/// <returns><c>true</c>, if user interaction is needed, <c>false</c> otherwise.</returns>
		public override bool NeedInteraction()
		{
			// Either mouse/touch control or directional keys require player input; with neither,
			// the method reports that none is needed.
			return this.mouseTouch.Active || this.useDirectionalSelection == true;
		}

		/// <summary>
		/// Update the raycast targeting.
		/// </summary>
		/// <param name="parent">Parent reference</param>
		/// <param name="user">User</param>
		public override void Tick(TargetRaycastSetting parent, Combatant user)
		{
			if (user.GameObject != null)
			{
				// Only the user's position is compared; a rotation alone does not trigger a
				// rebuild.
				if (this.updatePositionChange == true && this.lastPosition != user.GameObject.transform.position)
				{
					this.CreateGrid(user);

					// Equals is needed here because Unity's == subtracts the vectors, and infinity
					// minus infinity is NaN, so == would report the marker unequal to itself. With
					// a selection present, CreateGrid has already snapped lastFound to the nearest
					// new position and only the ray needs updating.
					if(this.lastFound.Equals(Vector3.negativeInfinity))
					{
						this.UpdateMouseCursorPosition(parent, user);
					}
					else
					{
						parent.UpdateRayPosition(user, true, this.lastFound);
					}
				}

				if (this.useDirectionalSelection == true)
				{
					if (this.directionalSelection.HasInput() == true)
					{
						Vector3 newTarget = Vector3.negativeInfinity;

						// Select returns true only when it picked a new point; the ray, facing and
						// optional commit below then use that point.
						if(this.directionalSelection.Select(this.lastFound, this.foundPositions, out newTarget))
						{
							this.lastFound = newTarget;

							parent.UpdateRayPosition(user, true, this.lastFound);

							if (parent.rotateToRaycast == true)
							{
								user.Object.LookAt(this.lastFound);
							}

							// A held accept key commits the new point immediately, but only if the
							// action's range still contains it.
							if(InputKey.GetButton(Maki.UIBoxes.controls.acceptKey.StoredAsset, user.InputID) && Maki.Control.CheckAcceptAllowed())
							{
								if(user.Battle.BattleMenu.RayAction.InRange(this.lastFound))
								{
									user.Battle.BattleMenu.SetRayPoint(this.lastFound);
								}
							}

							// Returning here skips the plain accept check and the mouse handling
							// for this frame, so directional input wins over the mouse.
							return;
						}
					}

					// Accept without a directional move commits the current selection when it is
					// in range.
					if(InputKey.GetButton(Maki.UIBoxes.controls.acceptKey.StoredAsset, user.InputID) && Maki.Control.CheckAcceptAllowed())
					{
						if(user.Battle.BattleMenu.RayAction.InRange(this.lastFound))
						{
							user.Battle.BattleMenu.SetRayPoint(this.lastFound);
							// Return happens only after a commit; otherwise control falls through
							// to mouse/touch handling.
							return;
						}
					}
				}

				if (this.mouseTouch.Active == true)
				{
					Vector3 mousePosition = Vector3.zero;
					if (this.mouseTouch.Interacted(ref mousePosition) == true)
					{
						// The raw screen position becomes a world hit, which is then snapped to
						// the nearest grid position.
						mousePosition = this.GetRayPoint(user.GameObject, mousePosition);
						this.lastFound = TransformHelper.GetNearest(mousePosition, this.foundPositions);

						// Committed without a fresh range check, since every grid position already
						// passed action.InRange when it was built.
						user.Battle.BattleMenu.SetRayPoint(this.lastFound);
						if (parent.rotateToRaycast == true)
						{
							user.Object.LookAt(this.lastFound);
						}
					}
					else if (Maki.Control.MouseMoved == true)
					{
						// Mere mouse movement only moves the hover selection and the ray; nothing
						// is committed.
						this.UpdateMouseCursorPosition(parent, user);
					}
				}
			}
		}
		
		/// <summary>
		/// AI uses this raycast type to determine the raypoint for a target.
		/// </summary>
		/// <returns>The ray destination.</returns>
		/// <param name="parent">Parent reference</param>
		/// <param name="user">User</param>
		/// <param name="target">Target</param>
        /// <param name="action">Battle action</param>
        public override void GetAIPoint(TargetRaycastSetting parent, Combatant user, GameObject target, BaseAction action)
		{
			// Every branch produces a screen-space point that GetRayPoint later turns into a world
			// hit.
			Vector3 source = Vector3.zero;
			// If the chosen mode's combatant or object is missing, control falls through to the
			// screen/mouse branch.
			if (TargetRaycastAutoTargetType.User == this.autoTargetType && user != null && user.GameObject != null)
			{
				source = this.targetLocalSpace.GetOffsetPosition(this.targetChildObject.GetChild(user.GameObject.transform), this.targetOffset);
				if (Maki.Game.Camera != null)
				{
                    source = Maki.Game.Camera.WorldToScreenPoint(source);
				}
			}
			else if (TargetRaycastAutoTargetType.Target == this.autoTargetType && target != null)
			{
				source = this.targetLocalSpace.GetOffsetPosition(this.targetChildObject.GetChild(target.transform), this.targetOffset);
				if (Maki.Game.Camera != null)
				{
                    source = Maki.Game.Camera.WorldToScreenPoint(source);
				}
			}
			else
			{
				// The mouse is used when mouseOnlyPlayer is off, or when the user is the active
				// group's leader.
				if (this.useMousePosition == true && (!this.mouseOnlyPlayer || ORK.Game.ActiveGroup.Leader == user))
				{
					source = this.screenOffset + (Vector3)Maki.Control.MousePosition;
				}
				else
				{
					source = (Vector3)Maki.UISystem.GetScreenCenter() + this.screenOffset;
				}
                source = Maki.UI.DefaultScreenMatrix.Matrix.MultiplyPoint3x4(source);
                // Mirrors the vertical axis; e.g. with a 1080-pixel-high screen, y 100 becomes 980
                // before the ray is cast.
                source.y = Screen.height - source.y;
			}

			// GetRayPoint returns Vector3.zero when the game object is null.
			source = this.GetRayPoint(user.GameObject, source);
			
			// A separate list keeps the player's foundPositions and cursors untouched, and the
			// passed action, not the battle menu's ray action, decides which cells are in range.
			List<Vector3> grid = new List<Vector3>();
			this.CreateGrid(user, grid, action);
			
			Vector3 foundPoint = TransformHelper.GetNearest(source, grid);

			// The flag and the point are set together, so the action carries a ray target even
			// when the grid came out empty.
			action.rayTargetSet = true;
			action.rayPoint = foundPoint;
		}

		/// <summary>
		/// Updates the mouse cursor position for targeting.
		/// </summary>
		/// <param name="parent">Parent reference</param>
		/// <param name="user">User</param>
		protected virtual void UpdateMouseCursorPosition(TargetRaycastSetting parent, Combatant user)
		{
			// Skipped only when rotateToRaycast is off, a cursor texture is set, and there is no
			// active ray cursor instance; in every other case the hover position is updated.
			if (!(parent.rotateToRaycast == false && parent.cursorChange.texture != null) || 
                parent.useRayCursor == true && user.Battle.BattleMenu.raycastCursorInstance != null)
			{
				// The mouse position goes through the default UI screen matrix, then gets the same
				// vertical flip used for AI screen targeting.
				Vector3 mouse = Maki.UI.DefaultScreenMatrix.Matrix.MultiplyPoint3x4((Vector3)Maki.Control.MousePosition);
				// invert the y axis
				mouse.y = Screen.height - mouse.y;

				// raycast to check mouse position
				mouse = this.GetRayPoint(user.GameObject, mouse);

				// get the nearest position
                this.lastFound = TransformHelper.GetNearest(mouse, this.foundPositions);
				
				// update the battle ray
                parent.UpdateRayPosition(user, true, this.lastFound);

				// Without a custom cursor texture the cursor shows either the over-target box or
				// the valid-target state for the ray action.
				if (parent.cursorChange.texture == null)
				{
					// set valid or over cursor for range action
					if (ORK.Control.Cursor.ShowTargetOverBox(user, user.Battle.BattleMenu.RayAction.Shortcut) == false)
					{
						ORK.Control.Cursor.ShowTargetValid(TargetSelectionSettings.Get(user.Battle.BattleMenu.RayAction));
					}
				}

				if (parent.rotateToRaycast == true)
				{
                    user.Object.LookAt(this.lastFound);
				}
			}
		}

		/// <summary>
		/// Gets the raycast target point based on the source point on screen.
		/// </summary>
		/// <returns>The ray point.</returns>
		/// <param name="user">User</param>
		/// <param name="target">Target</param>
		protected virtual Vector3 GetRayPoint(GameObject user, Vector3 target)
		{
			// Returned as-is when there is no user object.
			Vector3 foundPoint = Vector3.zero;

			if (user != null)
			{
				Ray ray;

				// On the XZ plane the ray runs from the camera through the screen point; otherwise
				// it starts at the screen point's world position.
				if (Maki.GameSettings.horizontalPlane == HorizontalPlaneType.XZ)
				{
					ray = Maki.Game.Camera.ScreenPointToRay(target);
				}
				else
				{
					// for 2d just use camera position x, y and ray to z
					ray = new Ray(Maki.Game.Camera.ScreenToWorldPoint(target), Vector3.zero);
				}
				
				// raycast for point
				RaycastOutput raycastOut;
				// A hit on layerMask within distance gives the surface point; a miss falls back to
				// the point at distance along the ray.
				if (RaycastHelper.Raycast(ray.origin, ray.direction, out raycastOut, this.distance, this.layerMask) == true)
				{
					foundPoint = raycastOut.point;
				}
				else
				{
					foundPoint = ray.GetPoint(this.distance);
				}
			}
			
			return foundPoint;
		}

		/// <summary>
		/// Returns true if the grid type is square.
		/// </summary>
		protected virtual bool IsSquare
		{
			get
			{
				return this.gridType == BattleGridType.Square;
			}
		}

		/// <summary>
		/// Returns true if the grid type is horizontal hexagonal.
		/// </summary>
		protected virtual bool IsHorizontalHex
		{
			get
			{
				return BattleGridType.Hexagonal == this.gridType && (HexagonalGridType.HorizontalEven == this.hexagonalType || HexagonalGridType.HorizontalOdd == this.hexagonalType);
			}
		}

		/// <summary>
		/// Returns true if the grid type is vertical hexagonal.
		/// </summary>
		protected virtual bool IsVerticalHex
		{
			get
			{
				return BattleGridType.Hexagonal == this.gridType && (HexagonalGridType.VerticalEven == this.hexagonalType || HexagonalGridType.VerticalOdd == this.hexagonalType);
			}
		}

		/// <summary>
		/// Returns the cell offset.
		/// </summary>
		protected virtual Vector2 CellOffset
		{
			get
			{
				// With cellSize 1 and no cellOffset this yields (1, 1) for square cells.
				if (this.IsSquare == true)
				{
					// square
					return new Vector2(this.cellSize + this.cellOffset.x, this.cellSize + this.cellOffset.y);
				}
				else if (this.IsHorizontalHex == true)
				{
					// horizontal hex
					return new Vector2((this.cellSize * (Mathf.Sqrt(3) / 2.0f)) + this.cellOffset.x, (this.cellSize * 0.75f) + this.cellOffset.y);
				}
				else if(this.IsVerticalHex == true)
				{
					// vertical hex
					return new Vector2(this.cellSize* 0.75f + this.cellOffset.x, this.cellSize * (Mathf.Sqrt(3) / 2.0f) + this.cellOffset.y);
				}

				// Any other grid type value falls back to square spacing.
				return new Vector2(this.cellSize + this.cellOffset.x, this.cellSize + this.cellOffset.y);
			}
		}

		/// <summary>
		/// Creates grid positions for the user.
		/// </summary>
		/// <param name="user">User</param>
		protected virtual void CreateGrid(Combatant user)
		{
			// The list is cleared before building so positions from an earlier build never mix in.
			this.foundPositions.Clear();
			// Recorded so Tick can detect when the user has moved since this build.
			this.lastPosition = user.GameObject.transform.position;

			// The battle menu's current ray action decides which cells are in range.
			this.CreateGrid(user, this.foundPositions, user.Battle.BattleMenu.RayAction);

			// Cursors are placed after the positions exist, so there is one cursor per kept
			// position.
			this.SpawnTargetCursors(user);

			// Keeps the selection on a valid cell; e.g. an old pick at (3,0,2) moves to whichever
			// new grid position is closest to it.
			if (!this.lastFound.Equals(Vector3.negativeInfinity))
			{
				// refresh lastfound position
				this.lastFound = TransformHelper.GetNearest(this.lastFound, this.foundPositions);
			}
		}

		/// <summary>
		/// Gets a valid cell raycast position and adds it to the specified list.
		/// </summary>
		/// <param name="position">Position</param>
		/// <param name="raycastDirection">Raycast direction</param>
		/// <param name="list">List</param>
        /// <param name="action">Battle action</param>
        protected virtual void GetCellPosition(Vector3 position, Vector3 raycastDirection, List<Vector3> list, BaseAction action)
		{
			// A cell is kept only if its ray hits layerMask within distance, is not blocked when
			// the blocked mask is in use, and its offset hit is in range; dropped cells make the
			// list shorter than rows times columns, so indices do not map to grid coordinates.
			RaycastOutput raycastOut;

			// start raycast to find a free position
			if (RaycastHelper.Raycast(position, raycastDirection, out raycastOut, this.distance, this.layerMask) == true)
			{
				// check blocked raycast
				if (this.useBlockedLayerMask == false || 
					BattleGridGenerator.CheckBlockedRaycast(position, raycastDirection, this.blockedLayerMask, this.sphereCastSize, this.cellSize, ref raycastOut) == false)
				{
					position = raycastOut.point + this.hitOffset;

					// only add position if in range
                    if (action.InRange(position) == true)
					{
						list.Add(position);
					}
				}
			}
		}

		/// <summary>
		/// Creates a grid aligned to the user's position.
		/// </summary>
		/// <param name="user">User</param>
		/// <param name="list">List</param>
		/// <param name="action">Battle action</param>
		protected virtual void CreateGrid(Combatant user, List<Vector3> list, BaseAction action)
		{
			// to save us calling the same functions over and over
			if (this.IsSquare == true)
			{
				// Exactly one builder runs, chosen by grid type and hex orientation.
				this.CreateSquare(user, list, action);
			}
			else if(this.IsHorizontalHex == true)
			{
                this.CreateHexagonalHorizontal(user, list, action);
			}
			else if(this.IsVerticalHex == true)
			{
                this.CreateHexagonalVertical(user, list, action);
			}
		}

		/// <summary>
		/// Creates a square grid aligned to the user's position.
		/// </summary>
		/// <param name="user">User</param>
		/// <param name="list">List</param>
		/// <param name="action">Battle action</param>
		protected virtual void CreateSquare(Combatant user, List<Vector3> list, BaseAction action)
		{
			Vector2 offset = this.CellOffset;

			// Spans are counts minus one because n cells have n - 1 gaps; e.g. 10 columns at
			// spacing 1 span 9 units around the anchor.
			Vector3 start = BattleGridGenerator.GetGridStartPosition(this.positionAnchor, this.rows - 1, this.columns - 1, offset);
			
			// XZ grids advance x per column and reduce z per row, starting 10 units above the
			// start height and casting down; other planes reduce y per row and cast forward.
			if (Maki.GameSettings.horizontalPlane == HorizontalPlaneType.XZ)
			{
				for (int row = 0; row < this.rows; ++row)
				{
					for (int column = 0; column < this.columns; ++column)
					{
						Vector3 position = this.gridLocalSpace.GetOffsetPosition(user.GameObject.transform,
                            new Vector3(start.x + (column * offset.x), start.y + 10.0f, start.z - (row * offset.y)));
						position += this.sourceOffset;
						this.GetCellPosition(position, Vector3.down, list, action);
					}
				}
			}
			else
            {
				for (int row = 0; row < this.rows; ++row)
				{
					for (int column = 0; column < this.columns; ++column)
					{
						Vector3 position = this.gridLocalSpace.GetOffsetPosition(user.GameObject.transform,
                            new Vector3(start.x + (column * offset.x), start.y - (row * offset.y), start.z));
						position += this.sourceOffset;
						this.GetCellPosition(position, Vector3.forward, list, action);
					}
				}
			}
		}

		/// <summary>
		/// Creates a hexagonal horizontally aligned grid aligned to the user's position.
		/// </summary>
		/// <param name="user">User</param>
		/// <param name="list">List</param>
		/// <param name="action">Battle action</param>
		protected virtual void CreateHexagonalHorizontal(Combatant user, List<Vector3> list, BaseAction action)
		{
            Vector2 offset = this.CellOffset;
            // The column span is columns - 0.5 because shifted rows reach half a cell further than
            // unshifted ones.
            Vector3 start = BattleGridGenerator.GetGridStartPosition(this.positionAnchor, this.rows - 1, this.columns - 0.5f, offset);		

			// (row + offsetStart) % 2 is 1 on shifted rows: with Even, rows 0, 2, 4 shift; with
			// Odd, rows 1, 3, 5 shift.
			int offsetStart = (HexagonalGridType.HorizontalEven == this.hexagonalType) ? 1 : 0; // 1: hor_even, 0: hor_odd

			if (ORK.BattleGridSettings.horizontalPlane.IsXZ == true)
			{
				for(int row = 0; row < this.rows; ++row)
				{
					// The modulo of an int is 0 or 1, so each row is either unshifted or shifted
					// by half a column spacing.
					float offsetX = (row + offsetStart) % 2;

					for(int column = 0; column < this.columns; ++column)
					{
                        Vector3 position = this.gridLocalSpace.GetOffsetPosition(user.GameObject.transform,
							new Vector3(start.x + ((column + offsetX * 0.5f) * offset.x), start.y, start.z - (row * offset.y)));
						position += this.sourceOffset;
						this.GetCellPosition(position, Vector3.down, list, action);
					}
				}
			}
			else
			{
				for(int row = 0; row < this.rows; ++row)
				{
					float offsetX = (row + offsetStart) % 2;

					for(int column = 0; column < this.columns; ++column)
					{
						Vector3 position = this.gridLocalSpace.GetOffsetPosition(user.GameObject.transform,
							new Vector3(start.x + ((column + offsetX * 0.5f) * offset.x), start.y - (row * offset.y), start.z));
						position += this.sourceOffset;
						this.GetCellPosition(position, Vector3.forward, list, action);
					}
				}
			}
		}

		/// <summary>
		/// Creates a hexagonal vertically aligned grid aligned to the user's position.
		/// </summary>
		/// <param name="user">User</param>
		/// <param name="list">List</param>
		/// <param name="action">Battle action</param>
		protected virtual void CreateHexagonalVertical(Combatant user, List<Vector3> list, BaseAction action)
		{
			Vector2 offset = this.CellOffset;
            // The row span is rows - 0.5 because shifted columns reach half a row further down.
            Vector3 start = BattleGridGenerator.GetGridStartPosition(this.positionAnchor, this.rows - 0.5f, this.columns - 1, offset);

            // With VerticalEven, columns 0, 2, 4 are shifted; with VerticalOdd, columns 1, 3, 5
            // are.
            int offsetStart = (HexagonalGridType.VerticalEven == this.hexagonalType) ? 1 : 0;
			
			if (ORK.BattleGridSettings.horizontalPlane.IsXZ == true)
			{
				for(int row = 0; row < this.rows; ++row)
				{
					for(int column = 0; column < this.columns; ++column)
					{
						// The shift depends on the column, so it is computed inside the inner
						// loop.
						float offsetY = (column + offsetStart) % 2;

                        Vector3 position = this.gridLocalSpace.GetOffsetPosition(user.GameObject.transform,
							new Vector3(start.x + (column * offset.x), start.y, start.z - ((row + offsetY * 0.5f) * offset.y)));
						position += this.sourceOffset;
						this.GetCellPosition(position, Vector3.down, list, action);
					}
				}
			}
			else
			{
				for(int row = 0; row < this.rows; ++row)
				{
					for(int column = 0; column < this.columns; ++column)
					{
						float offsetY = (column + offsetStart) % 2;

						Vector3 position = this.gridLocalSpace.GetOffsetPosition(user.GameObject.transform,
							new Vector3(start.x + (column * offset.x), start.y - ((row + offsetY * 0.5f) * offset.y), start.z));
						position += this.sourceOffset;
						this.GetCellPosition(position, Vector3.forward, list, action);
					}
				}
			}
		}
		
		/// <summary>
		/// Spawns target cursors for all foundPositions.
		/// </summary>
		/// <param name="user">User</param>
		protected virtual void SpawnTargetCursors(Combatant user)
		{
			// Instances are reused by index, so a rebuild with the same number of positions moves
			// existing cursors instead of creating new ones.
			if (this.useTargetCursor == true && this.targetCursorPrefab.StoredAsset != null)
			{
				for (int i = 0; i < this.foundPositions.Count; ++i)
				{
					GameObject targetCursor = null;
					// A null entry, meaning the object was destroyed elsewhere, is removed from
					// the list, and a fresh cursor is appended at its end below.
					if (i < this.targetCursors.Count)
					{
						if (this.targetCursors[i] != null)
						{
							// existing instance
							targetCursor = this.targetCursors[i];
						}
						else
						{
							// destroyed instance
							this.targetCursors.RemoveAt(i);
						}
					}

					// create a new cursor (pooling not active or last target cursor instance get destroyed)
					if (targetCursor == null)
					{
                        // The pool is used only when pooling is on and the prefab is registered;
                        // otherwise a new instance is created.
                        targetCursor = this.targetCursorUsePooling == true && Maki.Pooling.IsPooled(this.targetCursorPrefab.StoredAsset) == true ?
                            Maki.Pooling.Get(this.targetCursorPrefab.StoredAsset) : UnityWrapper.Instantiate(this.targetCursorPrefab.StoredAsset);
						if (targetCursor != null)
						{
							this.targetCursors.Add(targetCursor);
						}
					}

					// update cursor transform
					if (targetCursor != null)
					{
						// Activation is needed because pooled objects may come back disabled after
						// an earlier removal.
						targetCursor.SetActive(true);
						targetCursor.transform.position = this.foundPositions[i] + this.targetCursorOffset;

						// tell all raycast cursor components to update any needed properties (e.g. effect range, ...)
						ITargetRaycastCursorPrefab[] components = targetCursor.GetComponentsInChildren<ITargetRaycastCursorPrefab>();
						if (components != null)
						{
							for (int c = 0; c < components.Length; ++c)
							{
								// start the selection
								components[c].StartSelection(user, user.Battle.BattleMenu.RayAction);
							}
						}
					}
				}

				// remove all cursors not used
				if (this.foundPositions.Count < this.targetCursors.Count)
				{
					this.RemoveTargetCursors(this.foundPositions.Count);
				}
			}

		}

		/// <summary>
		/// Removes the target cursors.
		/// </summary>
		/// <param name="fromIndex">From index</param>
		protected virtual void RemoveTargetCursors(int fromIndex)
		{
			// When disabled, or with no prefab, or no cursors, the list is left as it is.
			if (this.useTargetCursor == true && this.targetCursorPrefab.StoredAsset != null && this.targetCursors.Count > 0)
			{
				for (int i = fromIndex; i < this.targetCursors.Count; ++i)
				{
					// stop the selection
					ITargetRaycastCursorPrefab[] components = this.targetCursors[i].GetComponentsInChildren<ITargetRaycastCursorPrefab>();
					if (components != null)
					{
						for (int c = 0; c < components.Length; ++c)
						{
							components[c].StopSelection();
						}
					}
			
					// cleanup instance
					if (this.targetCursorUsePooling == true && Maki.Pooling.IsPooled(this.targetCursorPrefab.StoredAsset, this.targetCursors[i]) == true)
					{
						this.targetCursors[i].SetActive(false);
					}
					else
					{
						UnityWrapper.Destroy(this.targetCursors[i]);
					}
				}

				// cleanup list
				if (fromIndex == 0)
				{
					this.targetCursors.Clear();
				}
				else
				{
					this.targetCursors.RemoveRange(fromIndex, this.targetCursors.Count - fromIndex);
				}
			}
		}
	}
}

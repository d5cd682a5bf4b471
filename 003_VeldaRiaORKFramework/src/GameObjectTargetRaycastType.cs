/*
 * Provides raycast targeting in which the selectable positions are scene game objects, found by
 * name, tag or attached component and kept only when they are inside the current action's use
 * range. Start fills foundObjects, places optional cursor prefabs over those objects and picks the
 * one nearest the mouse ray point. Tick then lets the user move between them by mouse hover,
 * mouse/touch input or directional keys, and passes the confirmed object to the battle menu as the
 * ray point. lastFound holds the current choice across calls and is cleared whenever it drops out
 * of the found list. GetAIPoint works apart from this state by searching a fresh list, and Stop
 * releases the cursors and resets the shared fields.
 */
using VeldaRia.Makinom;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Target raycast type.
	/// </summary>
	[EditorSettingInfo("Game Object", "Available target positions are defined by game objects in the scene.\nThe game objects are searched within use range of the action.")]
	public class GameObjectTargetRaycastType : BaseTargetRaycastType
	{
		/// <summary>
		/// Picks the next object from the found list by screen-space direction; Tick only consults
		/// it when useDirectionalSelection is enabled.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("useDirectionalSelection", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public DirectionalTargetSelection directionalSelection;

		[EditorHelp("Prefab", "Select the prefab used as available target cursor.\nComponents implementing the 'ITargetRaycastCursorPrefab' interface attached to the prefab (and it's child objects) will get notified about the raycast action and it's user. Can be used to adjust the cursor prefab based on the raycast action, e.g. scaling based on the affect range.", "")]
		[EditorCondition("useTargetCursor", true)]
		[EditorAutoInit]
		public AssetSource<GameObject> targetCursorPrefab;

		/// <summary>
		/// Also sets how far along the ray GetRayPoint places its fallback point when nothing is
		/// hit.
		/// </summary>
		[EditorHelp("Distance", "The distance the raycast will use.\nIf nothing is hit within this distance, no target will be found.", "")]
		public float distance = 100f;

		/// <summary>
		/// The default of -1 has every bit set, so every layer can be hit.
		/// </summary>
		[EditorHelp("Layer Mask", "Select the layer the raycast will use.\nOnly objects on this layer can be hit by the raycast.", "")]
		public LayerMask layerMask = -1;

		[EditorHelp("Search Type", "Select how the game object will be searched:\n- Name: Using the game object's name.\n- Tag: Using the game object's tag.\n- Component: Using the name of a component attached to the game object.", "")]
		[EditorFoldout("Game Object Search", "Define how the game objects used as available positions will be searched.")]
		public FindObjectTypeSimple searchType = FindObjectTypeSimple.Tag;

		[EditorHelp("Search For", "The name, tag or component to search for.", "")]
		public StringValue<GameObjectSelection> searchFor = new StringValue<GameObjectSelection>();

		[EditorHelp("Check Type", "The check is valid if:\n- Is Equal: The game object's name/tag equals the defined value.\n- Starts With: The game object's name/tag starts with the defined value.\n- Ends With: The game object's name/tag ends with the defined value.\n- Contains: The game object's name/tag contains the defined value.", "")]
		[EditorCondition("searchType", FindObjectTypeSimple.Name)]
		[EditorCondition("searchType", FindObjectTypeSimple.Tag)]
		[EditorEndCondition]
		public StringValueCheck nameCheck = StringValueCheck.IsEqual;

		/// <summary>
		/// The CheckValue result is compared against this value, so false inverts the check; in a
		/// Tag search, any setting other than IsEqual with true forces a scan of all objects.
		/// </summary>
		[EditorHelp("Is Valid", "The check must be valid to use the game object.\nIf disabled, the check must be invalid (e.g. name doesn't contain the defined value).", "")]
		public bool nameIsValid = true;

		/// <summary>
		/// Tick compares the user's position against lastPosition, which FindObjects(Combatant)
		/// records on each search.
		/// </summary>
		[EditorHelp("Update Position Change", "Search the game objects again when the user's position changed.\nIf disabled, only uses the game objects that where found when starting the raycast target selection.")]
		[EditorSeparator]
		[EditorEndFoldout]
		public bool updatePositionChange = false;

		[EditorFoldout("Mouse/Touch Control", "Input settings for mouse and touch control.", "")]
		[EditorEndFoldout]
		public MouseTouchControl mouseTouch = new MouseTouchControl();

		[EditorHelp("Use Directional Selection", "Use directional keys (up, down, left, right, or horizontal and vertical axes) to select targets based on screen-space directions from the current target (e.g. pressing up selects the nearest target above the current one, in screen space).\nIf no target is selected, the selection is done based on the screen center.", "")]
		[EditorFoldout("Directional Selection", "Optionally use directional keys (up, down, left, right, or horizontal and vertical axes) to select targets based on screen-space directions from the current target.", "")]
		public bool useDirectionalSelection = false;

		[EditorHelp("Auto Target", "Select how AI/auto targeting will find a target position for raycasting:\n- Screen: Uses the screen center (also used if user/target aren't available).\n- User: Uses the user's position on screen.\n- Target: Uses a nearby target (selected based on the action's target type and the user's AI settings).", "")]
		[EditorFoldout("AI/Auto Target Settings", "Define the settings used by AI or auto targeting.\nAuto targeting will use the nearest found game object to the raycast position.")]
		public TargetRaycastAutoTargetType autoTargetType = TargetRaycastAutoTargetType.Target;

		[EditorHelp("Child Object", "You can define a child object of the user/target to be the raycast target.", "")]
		[EditorCondition("autoTargetType", TargetRaycastAutoTargetType.Screen)]
		[EditorElseCondition]
		public ChildObjectSettings targetChildObject = new ChildObjectSettings();

		[EditorHelp("Target Offset", "Offset added to the AI target position (user or target).", "")]
		public Vector3 targetOffset = Vector3.zero;

		[EditorEndCondition]
		public LocalSpace targetLocalSpace = new LocalSpace(false);

		[EditorHelp("Use Mouse Position", "Use the current mouse position instead of the screen center for targeting.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Screen Targeting")]
		public bool useMousePosition = false;

		[EditorHelp("Only Player (Mouse)", "Use the mouse position only when the player is the user.", "")]
		[EditorCondition("useMousePosition", true)]
		[EditorEndCondition]
		public bool mouseOnlyPlayer = true;

		[EditorHelp("Screen Offset", "Offset added to the screen center or mouse position.", "")]
		[EditorEndFoldout]
		public Vector3 screenOffset = Vector3.zero;

		[EditorHelp("Use Target Cursor", "A cursor game object is used to highlighted available target game objects.", "")]
		[EditorFoldout("Target Cursor Object", "A cursor game object can be used to highlight the available game objects for raycast targeting.", "")]
		public bool useTargetCursor = false;

		[EditorHelp("Use Pooling", "This prefab will try to get an instance from the game object pool.\nIf the prefab is added to the pooling settings (found in 'Game Settings'), an already created game object from the object pool will be used.\nIf the prefab isn't added to the pooling settings or no pooled object is free, a new object will be created.\nWhen using pooling, the game object will only be disabled, not destroyed.", "")]
		public bool targetCursorUsePooling = true;

		[EditorHelp("Offset", "The offset added to the target's position.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public Vector3 targetCursorOffset = Vector3.zero;

		/// <summary>
		/// Objects found by the last FindObjects(Combatant) call; cursor i in targetCursors sits
		/// over entry i.
		/// </summary>
		protected List<GameObject> foundObjects = new List<GameObject>();
		/// <summary>
		/// Cursor instances reused between searches; SpawnTargetCursors trims them to the found
		/// count and Stop empties the list.
		/// </summary>
		protected List<GameObject> targetCursors = new List<GameObject>();
		/// <summary>
		/// Current selection; null means nothing is selected, and it is reset when a new search no
		/// longer contains it.
		/// </summary>
		protected GameObject lastFound = null;
		/// <summary>
		/// User position at the last search, used to detect movement when updatePositionChange is
		/// set.
		/// </summary>
		protected Vector3 lastPosition = Vector3.zero;

		public GameObjectTargetRaycastType() : base()
		{
		}

		public override void SetData(DataObject data)
		{
			// Clearing only forgets the entries; cursor instances still in the scene are not
			// deactivated or destroyed here.
			base.SetData(data);
			this.foundObjects.Clear();
			this.targetCursors.Clear();
		}

		public override Vector3 Offset
		{
			get
			{
				// No offset is applied by this type, since target positions come directly from the
				// found objects' transforms.
				return Vector3.zero;
			}
		}

		public override void Start(TargetRaycastSetting parent, Combatant user)
		{
			// Without a user game object there is no position to search from, so nothing starts.
			if (user.GameObject != null)
			{
				// Clearing the old choice first keeps it from carrying into a new run, because
				// FindObjects would keep it if the object were found again.
				this.lastFound = null;
				this.FindObjects(user);
				this.UpdateMouseCursorPosition(parent, user);
			}
		}

		public override void Stop(TargetRaycastSetting parent, Combatant user)
		{
			// Releases every cursor from index 0 onward and resets the selection and recorded
			// position, so the next Start begins from a clean state.
			this.foundObjects.Clear();
			this.RemoveTargetCursors(0);
			this.lastFound = null;
			this.lastPosition = Vector3.zero;
		}

		public override bool NeedInteraction()
		{
			// Only mouse/touch control or directional keys let Tick pick an object from input.
			return (this.mouseTouch.Active || this.useDirectionalSelection);
		}

		public override void Tick(TargetRaycastSetting parent, Combatant user)
		{
			if (user.GameObject != null)
			{
				// A new search after movement matters because the range check in FindObjects
				// depends on the user's position; if the old selection fell out of the new list,
				// the mouse-based choice is computed again.
				if (this.updatePositionChange)
				{
					if (this.lastPosition != user.GameObject.transform.position)
					{
						this.FindObjects(user);
						if (this.lastFound == null)
						{
							this.UpdateMouseCursorPosition(parent, user);
						}
					}
				}
				if (this.useDirectionalSelection)
				{
					// A directional step selects a new object and moves the ray to it; if accept
					// is held on the same frame and the object is in range, it is confirmed at
					// once. The return skips mouse/touch handling for this frame.
					if (this.directionalSelection.HasInput())
					{
						GameObject go = null;
						if (this.directionalSelection.Select(this.lastFound, this.foundObjects, out go))
						{
							this.lastFound = go;
							parent.UpdateRayPosition(user, true, this.lastFound.transform.position);
							if (parent.rotateToRaycast)
							{
								user.Object.LookAt(this.lastFound.transform.position);
							}
							if (this.lastFound != null && InputKey.GetButton(Maki.UIBoxes.controls.acceptKey.StoredAsset, user.InputID) && Maki.Control.CheckAcceptAllowed())
							{
								if (user.Battle.BattleMenu.RayAction.InRange(this.lastFound.transform.position))
								{
									user.Battle.BattleMenu.SetRayPoint(this.lastFound);
								}
							}
							return;
						}
					}
					// Accept without a new direction confirms the current selection; the early
					// return happens only when the object is in range, otherwise mouse/touch
					// handling still runs.
					if (this.lastFound != null && InputKey.GetButton(Maki.UIBoxes.controls.acceptKey.StoredAsset, user.InputID) && Maki.Control.CheckAcceptAllowed())
					{
						if (user.Battle.BattleMenu.RayAction.InRange(this.lastFound.transform.position))
						{
							user.Battle.BattleMenu.SetRayPoint(this.lastFound);
							return;
						}
					}
				}
				if (this.mouseTouch.Active)
				{
					Vector3 value = Vector3.zero;
					// Interacted writes the screen position of the click or touch into value; the
					// found object nearest the resulting world point is confirmed directly,
					// because range was already checked during the search.
					if (this.mouseTouch.Interacted(ref value))
					{
						value = this.GetRayPoint(user.GameObject, value);
						this.lastFound = TransformHelper.GetNearest(value, this.foundObjects);
						if (this.lastFound != null)
						{
							user.Battle.BattleMenu.SetRayPoint(this.lastFound);
							if (parent.rotateToRaycast)
							{
								user.Object.LookAt(this.lastFound.transform.position);
							}
						}
					}
					else
					{
						// Without a click, moving the mouse only updates the hover choice and the
						// cursor.
						if (Maki.Control.MouseMoved)
						{
							this.UpdateMouseCursorPosition(parent, user);
						}
					}
				}
			}
		}

		public override void GetAIPoint(TargetRaycastSetting parent, Combatant user, GameObject target, BaseAction action)
		{
			// Each of the three auto-target cases produces a screen position, which is then turned
			// into a world point and matched against the nearest in-range object.
			Vector3 screenPosition = Vector3.zero;
			if (TargetRaycastAutoTargetType.User == this.autoTargetType && user != null && user.GameObject != null)
			{
				// Position of the user, or of the chosen child, plus targetOffset in the space set
				// by targetLocalSpace; without a game camera this world position is used
				// unchanged.
				screenPosition = this.targetLocalSpace.GetOffsetPosition(this.targetChildObject.GetChild(user.GameObject.transform), this.targetOffset);
				screenPosition = (Maki.Game.Camera == null) ? screenPosition : Maki.Game.Camera.WorldToScreenPoint(screenPosition);
			}
			else if (TargetRaycastAutoTargetType.Target == this.autoTargetType && target != null)
			{
				screenPosition = this.targetLocalSpace.GetOffsetPosition(this.targetChildObject.GetChild(target.transform), this.targetOffset);
				screenPosition = (Maki.Game.Camera == null) ? screenPosition : Maki.Game.Camera.WorldToScreenPoint(screenPosition);
			}
			else
			{
				// The mouse position is used only for the active group's leader unless
				// mouseOnlyPlayer is off; screenOffset is added before the conversion below.
				if (this.useMousePosition && (!this.mouseOnlyPlayer || ORK.Game.ActiveGroup.Leader == user))
				{
					screenPosition = this.screenOffset + (Vector3)Maki.Control.MousePosition;
				}
				else
				{
					screenPosition = (Vector3)Maki.UISystem.GetScreenCenter() + this.screenOffset;
				}
				// Transformed by the default UI screen matrix and flipped vertically; with a
				// screen height of 1080, a y of 200 becomes 880.
				screenPosition = Maki.UI.DefaultScreenMatrix.Matrix.MultiplyPoint3x4(screenPosition);
				screenPosition.y = Screen.height - screenPosition.y;
			}
			Vector3 raypoint = this.GetRayPoint(user.GameObject, screenPosition);
			// A fresh list leaves foundObjects untouched for any player selection in progress, and
			// it is searched with the given action rather than the battle menu's ray action.
			List<GameObject> list = new List<GameObject>();
			this.FindObjects(user, list, action);
			GameObject nearest = TransformHelper.GetNearest(raypoint, list);
			// If no object is found, the user's own game object becomes the target; if that is
			// also null, the action is left unchanged.
			if (nearest == null && user != null)
			{
				nearest = user.GameObject;
			}
			if (nearest != null)
			{
				action.rayTargetSet = true;
				action.rayPoint = nearest.transform.position;
				action.rayObject = nearest;
			}
		}

		protected virtual void UpdateMouseCursorPosition(TargetRaycastSetting parent, Combatant user)
		{
			// Returns early when the user does not rotate to the raycast, a custom cursor texture
			// is set and there is no ray cursor instance to move, since nothing would use the
			// result.
			if ((!parent.rotateToRaycast && parent.cursorChange.texture != null) && (!parent.useRayCursor || user.Battle.BattleMenu.raycastCursorInstance == null))
			{
				return;
			}
			// Same screen conversion as in GetAIPoint: a screen matrix transform, then a vertical
			// flip.
			Vector3 screenPoint = Maki.UI.DefaultScreenMatrix.Matrix.MultiplyPoint3x4((Vector3) Maki.Control.MousePosition);
			screenPoint.y = Screen.height - screenPoint.y;
			screenPoint = this.GetRayPoint(user.GameObject, screenPoint);
			this.lastFound = TransformHelper.GetNearest(screenPoint, this.foundObjects);
			if (this.lastFound != null)
			{
				parent.UpdateRayPosition(user, true, this.lastFound.transform.position);
				// The built-in valid cursor is shown only when no custom texture is set and
				// ShowTargetOverBox returns false.
				if (parent.cursorChange.texture == null && !ORK.Control.Cursor.ShowTargetOverBox(user, user.Battle.BattleMenu.RayAction.Shortcut))
				{
					ORK.Control.Cursor.ShowTargetValid(TargetSelectionSettings.Get(user.Battle.BattleMenu.RayAction));
				}
				if (parent.rotateToRaycast)
				{
					user.Object.LookAt(this.lastFound.transform.position);
				}
			}
			else
			{
				// Same condition as above, for the invalid cursor.
				if (parent.cursorChange.texture == null && !ORK.Control.Cursor.ShowTargetOverBox(user, user.Battle.BattleMenu.RayAction.Shortcut))
				{
					ORK.Control.Cursor.ShowTargetInvalid(TargetSelectionSettings.Get(user.Battle.BattleMenu.RayAction));
				}
				if (parent.rotateToRaycast)
				{
					// With nothing found, the user still turns toward the raw ray point under the
					// mouse.
					user.Object.LookAt(screenPoint);
				}
			}
		}

		protected virtual Vector3 GetRayPoint(GameObject user, Vector3 target)
		{
			// Returns Vector3.zero when there is no user object.
			Vector3 vector = Vector3.zero;
			if (user != null)
			{
				Ray ray;
				// On the XZ plane a camera ray through the screen point is cast. Otherwise the ray
				// starts at the world point under the screen position with zero direction, and
				// because a Ray normalizes its direction, GetPoint then returns that origin.
				if (Maki.GameSettings.horizontalPlane == HorizontalPlaneType.XZ)
				{
					ray = Maki.Game.Camera.ScreenPointToRay(target);
				}
				else
				{
					ray = new Ray(Maki.Game.Camera.ScreenToWorldPoint(target), Vector3.zero);
				}
				RaycastOutput raycastOutput;
				// A hit within distance on layerMask gives the hit point; otherwise the point
				// distance units along the ray is used, for example 100 units from the camera with
				// the default distance.
				if (RaycastHelper.Raycast(ray.origin, ray.direction, out raycastOutput, this.distance, this.layerMask))
				{
					vector = raycastOutput.point;
				}
				else
				{
					vector = ray.GetPoint(this.distance);
				}
			}
			return vector;
		}

		protected virtual void FindObjects(Combatant user)
		{
			// Clearing the list and recording the position together tie foundObjects and
			// lastPosition to the same search; the cursors are then respawned to match.
			this.foundObjects.Clear();
			this.lastPosition = user.GameObject.transform.position;
			this.FindObjects(user, this.foundObjects, user.Battle.BattleMenu.RayAction);
			this.SpawnTargetCursors(user);
			// Keeps the selection only if the object is still among the results.
			if (this.lastFound != null && !this.foundObjects.Contains(this.lastFound))
			{
				this.lastFound = null;
			}
		}

		/// <summary>
		/// Appends to list without clearing it; the search value is resolved with user.Call, and
		/// each match must also be inside the use range of action.
		/// </summary>
		protected virtual void FindObjects(Combatant user, List<GameObject> list, BaseAction action)
		{
			string attributeValue = this.searchFor.GetValue(user.Call);
			if (FindObjectTypeSimple.Name == this.searchType)
			{
				// FindObjectsByType without an inactive-object option returns only active objects,
				// so a Name search scans every active object in the scene.
				GameObject[] array = UnityEngine.Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None);
				if (array != null && array.Length > 0)
				{
					for (int i = 0; i < array.Length; i++)
					{
						// Matching the CheckValue result to nameIsValid lets a false setting
						// select objects whose name fails the check.
						if (this.nameIsValid == ValueHelper.CheckValue(array[i].name, attributeValue, this.nameCheck) && action.InRange(array[i].transform.position))
						{
							list.Add(array[i]);
						}
					}
				}
				return;
			}
			if (FindObjectTypeSimple.Tag == this.searchType)
			{
				// Only an exact, non-inverted tag match can use the tag lookup; other checks scan
				// the tags of all objects.
				if (this.nameCheck == StringValueCheck.IsEqual && this.nameIsValid == true)
				{
					GameObject[] array = GameObject.FindGameObjectsWithTag(attributeValue);
					if (array != null && array.Length > 0)
					{
						for (int i = 0; i < array.Length; i++)
						{
							if (array[i] != null && action.InRange(array[i].transform.position))
							{
								list.Add(array[i]);
							}
						}
						return;
					}
				}
				else
				{
					GameObject[] array = UnityEngine.Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None);
					if (array != null && array.Length > 0)
					{
						for (int i = 0; i < array.Length; i++)
						{
							if (this.nameIsValid == ValueHelper.CheckValue(array[i].tag, attributeValue, this.nameCheck) && action.InRange(array[i].transform.position))
							{
								list.Add(array[i]);
							}
						}
						return;
					}
				}
			}
			else if (FindObjectTypeSimple.Component == this.searchType)
			{
				// The component name is resolved to a type that is a Component; an unresolved name
				// adds nothing.
				Type type = Maki.ReflectionHandler.GetTypeOrInterface(attributeValue, typeof(Component));
				if (type != null)
				{
					GameObject[] array = UnityEngine.Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None);
					if (array != null && array.Length > 0)
					{
						for (int i = 0; i < array.Length; i++)
						{
							if (array[i] != null && array[i].GetComponent(type) != null && action.InRange(array[i].transform.position))
							{
								list.Add(array[i]);
							}
						}
					}
				}
			}
		}

		protected virtual void SpawnTargetCursors(Combatant user)
		{
			// Cursors are index-aligned with foundObjects: slot i is reused while it still exists,
			// and a destroyed entry is removed and replaced by a new instance, taken from the pool
			// or the prefab and appended to the list.
			if (this.useTargetCursor && this.targetCursorPrefab.StoredAsset != null)
			{
				for (int i = 0; i < this.foundObjects.Count; i++)
				{
					GameObject go = null;
					if (i < this.targetCursors.Count)
					{
						if (this.targetCursors[i] != null)
						{
							go = this.targetCursors[i];
						}
						else
						{
							this.targetCursors.RemoveAt(i);
						}
					}
					if (go == null)
					{
						if (this.targetCursorUsePooling && Maki.Pooling.IsPooled(this.targetCursorPrefab.StoredAsset))
						{
							go = Maki.Pooling.Get(this.targetCursorPrefab.StoredAsset);
						}
						else
						{
							go = UnityWrapper.Instantiate(this.targetCursorPrefab.StoredAsset);
						}
						if (go != null)
						{
							this.targetCursors.Add(go);
						}
					}
					if (go != null)
					{
						go.SetActive(true);
						// Each cursor is activated and placed over its object plus
						// targetCursorOffset, and its ITargetRaycastCursorPrefab components
						// receive the user and the ray action.
						go.transform.position = this.foundObjects[i].transform.position + this.targetCursorOffset;
						ITargetRaycastCursorPrefab[] temp = go.GetComponentsInChildren<ITargetRaycastCursorPrefab>();
						if (temp != null)
						{
							for (int j = 0; j < temp.Length; j++)
							{
								temp[j].StartSelection(user, user.Battle.BattleMenu.RayAction);
							}
						}
					}
				}
				// Surplus cursors are released; for example, 5 cursors for 3 found objects
				// releases indices 3 and 4.
				if (this.foundObjects.Count < this.targetCursors.Count)
				{
					this.RemoveTargetCursors(this.foundObjects.Count);
				}
			}
		}

		protected virtual void RemoveTargetCursors(int fromIndex)
		{
			// Does nothing when cursors are disabled or no prefab is set, even if targetCursors
			// still holds instances.
			if (this.useTargetCursor && this.targetCursorPrefab.StoredAsset != null && this.targetCursors.Count > 0)
			{
				for (int i = fromIndex; i < this.targetCursors.Count; i++)
				{
					// Cursor components are notified before release; pooled instances are only
					// deactivated, and all others are destroyed.
					ITargetRaycastCursorPrefab[] temp = this.targetCursors[i].GetComponentsInChildren<ITargetRaycastCursorPrefab>();
					if (temp != null)
					{
						for (int j = 0; j < temp.Length; j++)
						{
							temp[j].StopSelection();
						}
					}
					if (this.targetCursorUsePooling && Maki.Pooling.IsPooled(this.targetCursorPrefab.StoredAsset, this.targetCursors[i]))
					{
						this.targetCursors[i].SetActive(false);
					}
					else
					{
						UnityWrapper.Destroy(this.targetCursors[i]);
					}
				}
				// Trims the list to fromIndex entries; with 5 cursors and fromIndex 3,
				// RemoveRange(3, 2) removes two.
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

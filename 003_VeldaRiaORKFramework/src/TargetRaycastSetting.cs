using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Target raycast settings: actions without targets select a position (e.g. on the ground
	/// or a game object) through a raycast.
	/// </summary>
	public class TargetRaycastSetting : BaseData
	{
		[EditorHelp("Raycast Type", "Select how the raycast finds its position.", "")]
		public BaseTargetRaycastType type = new GameObjectTargetRaycastType();

		[EditorHelp("Rotate To Raycast", "The user rotates to the raycast position.", "")]
		public bool rotateToRaycast = false;

		[EditorHelp("Use Ray Cursor", "A cursor prefab is placed at the raycast position.", "")]
		public bool useRayCursor = false;

		[EditorHelp("Ray Cursor Prefab", "The prefab placed at the raycast position.", "")]
		[EditorCondition("useRayCursor", true)]
		[EditorEndCondition]
		public AssetSource<GameObject> rayCursorPrefab = new AssetSource<GameObject>();

		/// <summary>
		/// The mouse cursor shown while the raycast is used.
		/// </summary>
		public RaycastCursorChange cursorChange = new RaycastCursorChange();

		/// <summary>
		/// Creates new target raycast settings.
		/// </summary>
		public TargetRaycastSetting()
		{
		}

		/// <summary>
		/// The raycast needs the player's interaction (e.g. clicking a position).
		/// </summary>
		/// <returns><c>true</c> if interaction is needed.</returns>
		public virtual bool NeedInteraction()
		{
			return this.type != null && this.type.NeedInteraction();
		}

		/// <summary>
		/// Updates the raycast position of the user's current target selection; the ray cursor
		/// is moved to the position.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="found">A position was found.</param>
		/// <param name="position">The position.</param>
		public virtual void UpdateRayPosition(Combatant user, bool found, Vector3 position)
		{
			if (user.Battle.BattleMenu != null)
			{
				BaseAction action = user.Battle.BattleMenu.RayAction;
				if (action != null)
				{
					action.rayTargetSet = found;
					action.rayPoint = position;
				}
				if (this.useRayCursor && user.Battle.BattleMenu.raycastCursorInstance != null)
				{
					user.Battle.BattleMenu.raycastCursorInstance.SetActive(found);
					user.Battle.BattleMenu.raycastCursorInstance.transform.position = position;
				}
			}
		}

		/// <summary>
		/// The mouse cursor of a target raycast.
		/// </summary>
		public class RaycastCursorChange : BaseData
		{
			[EditorHelp("Cursor Texture", "The texture used as mouse cursor, none keeps the cursor.", "")]
			public Texture2D texture;

			[EditorHelp("Hot Spot", "The offset of the cursor's hot spot.", "")]
			public Vector2 hotSpot = Vector2.zero;

			/// <summary>
			/// Creates a new cursor change.
			/// </summary>
			public RaycastCursorChange()
			{
			}
		}
	}
}

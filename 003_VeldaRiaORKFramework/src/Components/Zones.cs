using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Base of the core's zone components: a zone registers with the scene handler while it's enabled
	/// and contains the points within its collider's bounds.
	/// </summary>
	public abstract class BaseZoneComponent : MonoBehaviour
	{
		/// <summary>
		/// The collider defining the zone (found on the game object).
		/// </summary>
		protected Collider zoneCollider;

		/// <summary>
		/// Registers the zone with the scene handler.
		/// </summary>
		protected virtual void OnEnable()
		{
			this.zoneCollider = this.GetComponent<Collider>();
			this.Register();
		}

		/// <summary>
		/// Removes the zone from the scene handler.
		/// </summary>
		protected virtual void OnDisable()
		{
			if (ORK.Game != null && ORK.Game.Scene != null)
			{
				this.Unregister();
			}
		}

		/// <summary>
		/// Registers the zone with the scene handler.
		/// </summary>
		protected abstract void Register();

		/// <summary>
		/// Removes the zone from the scene handler.
		/// </summary>
		protected abstract void Unregister();

		/// <summary>
		/// Gets if the zone has a collider defining its area.
		/// </summary>
		public virtual bool HasCollider
		{
			get
			{
				return this.zoneCollider != null;
			}
		}

		/// <summary>
		/// Checks if a point is within the zone's collider bounds.
		/// Zones without a collider contain no point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns><c>true</c> if the point is within the zone.</returns>
		public virtual bool IsWithin(Vector3 point)
		{
			return this.zoneCollider != null && this.zoneCollider.bounds.Contains(point);
		}
	}

	/// <summary>
	/// The level settings of a level zone.
	/// </summary>
	public class LevelZoneSettings : BaseData
	{
		/// <summary>
		/// Use the zone's level settings for spawned combatants.
		/// </summary>
		[EditorHelp("Use Level Settings", "Combatants spawned in the zone use the zone's level settings.", "")]
		public bool useLevelSettings = false;

		/// <summary>
		/// The level settings.
		/// </summary>
		[EditorCondition("useLevelSettings", true)]
		[EditorEndCondition]
		public LevelInitSettings levelSettings = new LevelInitSettings();

		/// <summary>
		/// Use a minimum level.
		/// </summary>
		[EditorHelp("Use Min Level", "Combatants spawned in the zone have at least a minimum level.", "")]
		public bool useMinLevel = false;

		/// <summary>
		/// The minimum level.
		/// </summary>
		[EditorCondition("useMinLevel", true)]
		[EditorEndCondition]
		public int minLevel = 1;

		/// <summary>
		/// Use a maximum level.
		/// </summary>
		[EditorHelp("Use Max Level", "Combatants spawned in the zone have at most a maximum level.", "")]
		public bool useMaxLevel = false;

		/// <summary>
		/// The maximum level.
		/// </summary>
		[EditorCondition("useMaxLevel", true)]
		[EditorEndCondition]
		public int maxLevel = 100;

		/// <summary>
		/// Use the zone's class level settings for spawned combatants.
		/// </summary>
		[EditorHelp("Use Class Level Settings", "Combatants spawned in the zone use the zone's class level settings.", "")]
		[EditorSeparator]
		public bool classUseLevelSettings = false;

		/// <summary>
		/// The class level settings.
		/// </summary>
		[EditorCondition("classUseLevelSettings", true)]
		[EditorEndCondition]
		public LevelInitSettings classLevelSettings = new LevelInitSettings();

		/// <summary>
		/// Use a minimum class level.
		/// </summary>
		[EditorHelp("Use Min Class Level", "Combatants spawned in the zone have at least a minimum class level.", "")]
		public bool classUseMinLevel = false;

		/// <summary>
		/// The minimum class level.
		/// </summary>
		[EditorCondition("classUseMinLevel", true)]
		[EditorEndCondition]
		public int classMinLevel = 1;

		/// <summary>
		/// Use a maximum class level.
		/// </summary>
		[EditorHelp("Use Max Class Level", "Combatants spawned in the zone have at most a maximum class level.", "")]
		public bool classUseMaxLevel = false;

		/// <summary>
		/// The maximum class level.
		/// </summary>
		[EditorCondition("classUseMaxLevel", true)]
		[EditorEndCondition]
		public int classMaxLevel = 100;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public LevelZoneSettings()
		{
		}
	}

	/// <summary>
	/// A zone defining the levels of combatants spawned in it.
	/// A zone without a collider is used for all positions not in another zone.
	/// </summary>
	public class LevelZone : BaseZoneComponent
	{
		/// <summary>
		/// The level settings of the zone.
		/// </summary>
		public LevelZoneSettings settings = new LevelZoneSettings();

		/// <summary>
		/// Registers the zone with the scene handler.
		/// </summary>
		protected override void Register()
		{
			ORK.Game.Scene.AddLevelZone(this);
		}

		/// <summary>
		/// Removes the zone from the scene handler.
		/// </summary>
		protected override void Unregister()
		{
			ORK.Game.Scene.RemoveLevelZone(this);
		}
	}

	/// <summary>
	/// A zone blocking clicks or touches moving the player.
	/// </summary>
	public class NoClickMove : BaseZoneComponent
	{
		/// <summary>
		/// Registers the zone with the scene handler.
		/// </summary>
		protected override void Register()
		{
			ORK.Game.Scene.AddNoClickMove(this);
		}

		/// <summary>
		/// Removes the zone from the scene handler.
		/// </summary>
		protected override void Unregister()
		{
			ORK.Game.Scene.RemoveNoClickMove(this);
		}
	}

	/// <summary>
	/// A zone random patrol points of move AIs can't be placed in.
	/// </summary>
	public class NoRandomPatrol : BaseZoneComponent
	{
		/// <summary>
		/// Registers the zone with the scene handler.
		/// </summary>
		protected override void Register()
		{
			ORK.Game.Scene.AddNoRandomPatrol(this);
		}

		/// <summary>
		/// Removes the zone from the scene handler.
		/// </summary>
		protected override void Unregister()
		{
			ORK.Game.Scene.RemoveNoRandomPatrol(this);
		}
	}
}

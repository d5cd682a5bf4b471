using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Movement settings.
	/// </summary>
	public class MovementSettings : BaseData
	{
		/// <summary>
		/// Whether to use the own move speed settings.
		/// </summary>
		[EditorHelp("Own Move Speed", "Override the default move speed settings (defined in the general settings).")]
		[EditorFoldout("Move Speed", "Define the move speed of the combatant.")]
		public bool ownMoveSpeed = false;
		/// <summary>
		/// The move speed.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownMoveSpeed", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CombatantMoveSpeedSettings moveSpeed;

		/// <summary>
		/// Whether to use the own movement component settings.
		/// </summary>
		[EditorHelp("Own Movement Component", "Override the default movement component (defined in the general settings).")]
		[EditorFoldout("Movement Component", "Define the component that will be used to move the combatant's game object.\nThe movement component is e.g. used by the move AI or when moving to interactions (player).")]
		public bool ownMovementComponent = false;
		/// <summary>
		/// The movement component.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownMovementComponent", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public MovementComponentSetting movementComponent;

		/// <summary>
		/// Whether to use the own move AI settings.
		/// </summary>
		[EditorHelp("Own Move AI", "Override the default move AI settings (defined in the general settings).")]
		[EditorFoldout("Move AI", "Optionally use a move AI to move combatants that are not directly controlled by the player, i.e. other members of the player group and non-player combatants.")]
		public bool ownMoveAI = false;
		/// <summary>
		/// The move AI.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownMoveAI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CombatantMoveAISettings moveAI;

		/// <summary>
		/// Whether to use the own find ground settings.
		/// </summary>
		[EditorHelp("Own Find Ground", "Override the default find ground settings (defined in the general settings).")]
		[EditorFoldout("Find Ground", "Optionally override the default find ground settings (defined in the general settings).\nDefine how the combatant checks if the game object is on the ground or in the air.\nThis is e.g. used by auto animations and control maps.")]
		public bool ownFindGround = false;
		/// <summary>
		/// The find ground settings.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownFindGround", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FindGroundSettings findGround;

		/// <summary>
		/// Gets the move speed.
		/// </summary>
		/// <value>The move speed.</value>
		public virtual CombatantMoveSpeedSettings MoveSpeed
		{
			get
			{
				// Only when ownMoveSpeed is set does this return the local moveSpeed; otherwise it
				// returns the shared combatant default, so edits to moveSpeed have no effect while
				// the flag is off.
				return (this.ownMoveSpeed) ? this.moveSpeed : ORK.Combatants.moveSpeed;
			}
		}

		/// <summary>
		/// Gets the movement component.
		/// </summary>
		/// <value>The movement component.</value>
		public virtual MovementComponentSetting MovementComponent
		{
			get
			{
				// Falls back to the shared combatant movement component unless
				// ownMovementComponent is set; the local field is ignored while the flag is off.
				return (this.ownMovementComponent) ? this.movementComponent : ORK.Combatants.movementComponent;
			}
		}

		/// <summary>
		/// Gets the move AI
		/// </summary>
		/// <value>The move AI.</value>
		public virtual CombatantMoveAISettings MoveAI
		{
			get
			{
				// Returns the local move AI only when ownMoveAI is set; otherwise every caller
				// gets the shared combatant move AI.
				return (this.ownMoveAI) ? this.moveAI : ORK.Combatants.moveAI;
			}
		}

		/// <summary>
		/// Gets the find ground settings
		/// </summary>
		/// <value>The find ground.</value>
		public virtual FindGroundSettings FindGround
		{
			get
			{
				// Returns the local find ground settings only when ownFindGround is set; otherwise
				// it returns the shared combatant default. All four getters are virtual, so a
				// subclass can change this choice.
				return (this.ownFindGround) ? this.findGround : ORK.Combatants.findGround;
			}
		}
	}
}

using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant movement component move component implementation, uses a combatant's movement component.
	/// </summary>
	[EditorSettingInfo("Combatant Movement Component", "A combatant's 'Movement Component' setup will be used. Requires the moving game object to be a combatant's game object.")]
	public class CombatantMovementComponentMoveComponentType : BaseMoveComponentType
	{
		#region Functions + Misc

		/// <summary>
		/// Returns the name of this object.
		/// </summary>
		/// <returns>The object's name.</returns>
		public override string ToString()
		{
			return "Combatant Movement Component";
		}
		
		#region Runtime

		/// <summary>
		/// Called when a object moves with this component.
		/// </summary>
		/// <param name="mover">Mover.</param>
		public override void InitMover(MoveComponentSettings.Instance mover)
		{
			// Only combatant game objects get a custom reference, so movement calls do nothing for
			// other objects.
			var combatant = ORKComponentHelper.GetCombatant (mover.gameObject);
			if (combatant != null)
			{
				mover.custom = combatant;
			}
		}
		
		/// <summary>
		/// Called when the mover should be changed by position.
		/// </summary>
		/// <param name="mover">Mover.</param>
		/// <param name="positionChange">Position change.</param>
		public override void ChangePosition(MoveComponentSettings.Instance mover, Vector3 positionChange)
		{
			// The combatant stored at init is reused here, so a combatant whose movement component
			// is missing is skipped silently.
			if (mover.custom is Combatant)
			{
				var combatant = (Combatant)mover.custom;
				if (combatant.Object.MovementComponent != null)
	            {
					combatant.Object.MovementComponent.Move(positionChange);
	            }
            }
		}
		
		/// <summary>
		/// Called when the mover should be changed to a position.
		/// </summary>
		/// <param name="mover">Mover.</param>
		/// <param name="position">Position.</param>
		public override void SetPosition(MoveComponentSettings.Instance mover, Vector3 position)
		{
			if (mover.custom is Combatant)
			{
				var combatant = (Combatant)mover.custom;
				if (combatant.Object.MovementComponent != null)
				{
					combatant.Object.MovementComponent.SetPosition(position);
				}
			}
		}
		#endregion
		#endregion
	}
}

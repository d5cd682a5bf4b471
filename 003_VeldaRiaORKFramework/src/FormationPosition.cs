using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Formation position for a formation asset.
	/// </summary>
	[System.Serializable]
	public class FormationPosition : BaseData
	{
		/// <summary>
		/// The position offset from a parent position (e.g. leader or battle spot).
		/// </summary>
		[EditorHelp("Position", "The position relative to the leader.", "")]
		public Vector3 position = Vector3.zero;
		/// <summary>
		/// Defines if the radius of a combatant should be ignored.
		/// The radius is used to adjust a member in the group formation.
		/// </summary>
		[EditorHelp("Ignore Combatant Radius", "Ignore the radius of the leader and the position's user when placing.\nIf disabled, the position will be adjusted based on the radius of the combatants (radius is defined by 'Radius' components).", "")]
		public bool ignoreCombatantRadius = false;
		/// <summary>
		/// Defines the local space (i.e. if the position is relative to a combatant).
		/// </summary>
		[EditorHelp("Local Space", "The position is in local space of the leader.", "")]
		public LocalSpace localSpace = new LocalSpace();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.FormationPosition"/> class.
		/// </summary>
		public FormationPosition() : base()
		{
		}

		/// <summary>
		/// Gets the position.
		/// </summary>
		public Vector3 GetPosition(Transform leader, float radius)
		{
			// With the radius ignored, the stored offset is used as it is, relative to the
			// leader's local space.
			if(this.ignoreCombatantRadius == true)
			{
				return this.localSpace.GetOffsetPosition(leader, this.position);
			}
			// Otherwise the offset is lengthened by radius along the direction GetDirection gives
			// from the origin toward it. If that direction is +X, an offset of (2,0,0) with radius
			// 0.5 becomes (2.5,0,0).
			return this.localSpace.GetOffsetPosition(leader, this.position + VectorHelper.GetDirection(Vector3.zero, this.position).normalized * radius);
		}
	}
}

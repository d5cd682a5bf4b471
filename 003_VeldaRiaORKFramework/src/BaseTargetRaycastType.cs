/*
 * Abstract base for raycast target types in which every hook is an empty virtual, Offset is
 * Vector3.zero and NeedInteraction is false, so a subclass overrides only the calls it needs.
 */
namespace VeldaRia.ORKFramework
{
	using Makinom;
	using UnityEngine;
	public abstract class BaseTargetRaycastType : BaseTypeData
	{
		public virtual Vector3 Offset
		{
			get
			{
				return Vector3.zero;
			}
		}
		public virtual void Start(TargetRaycastSetting parent, Combatant user)
		{
		}
		public virtual void Stop(TargetRaycastSetting parent, Combatant user)
		{
		}
		public virtual bool NeedInteraction()
		{
			return false;
		}
		public virtual void Tick(TargetRaycastSetting parent, Combatant user)
		{
		}
		public virtual void GetAIPoint(TargetRaycastSetting parent, Combatant user, GameObject target, BaseAction action)
		{
		}
	}
}

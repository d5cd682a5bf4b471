namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// ORK transform helper.
	/// </summary>
	public static class ORKTransformHelper
	{
		/// <summary>
		/// Gets the center position.
		/// </summary>
		/// <returns>The center position.</returns>
		/// <param name="list">List.</param>
		public static Vector3 GetCenterPosition(List<Combatant> list)
		{
			Vector3 position = Vector3.zero;
			int count = 0;
			
			for (int i = 0; i < list.Count; i++)
			{
				// Uses Unity's object truthiness, so destroyed game objects are skipped as well as
				// null ones.
				if (list[i] != null && list[i].GameObject)
				{
					position += list[i].GameObject.transform.position;
					count ++;
				}
			}
			
			// An empty or all-invalid list returns Vector3.zero instead of dividing by zero.
			// Example: positions (0,0,0) and (4,0,2) average to (2,0,1).
			if (count > 0)
			{
				position /= count;
			}
			
			return position;
		}
	}
}

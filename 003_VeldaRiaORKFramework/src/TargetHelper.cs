namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using static Battle;
	using UnityEngine;
	
	/// <summary>
	/// Targeting helper.
	/// 
	/// Use the functions provided here for all targeting related
	/// mouse/touch event checks, as they handle indicator updates.
	/// </summary>
	public static class TargetHelper
	{
		/// <summary>
		/// The three sets only mirror which combatants currently have a highlight applied; the Is*
		/// checks read them, so every start/stop call must keep set and visual in step.
		/// </summary>
		private static HashSet<Combatant> HighlightedCombatants = new HashSet<Combatant>(); 
		private static HashSet<Combatant> AffectedCombatants = new HashSet<Combatant>();
		private static HashSet<Combatant> AvailableCombatants =new HashSet<Combatant>();
		
		
		
		/// <summary>
		/// Checks if highlighted.
		/// </summary>
		/// <returns><c>true</c>, if highlighted was ised, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public static bool IsHighlighted(Combatant combatant)
		{
			return HighlightedCombatants.Contains(combatant);
		}
		
		/// <summary>
		/// Checks if affected.
		/// </summary>
		/// <returns><c>true</c>, if affected was ised, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public static bool IsAffected(Combatant combatant)
		{
			return AffectedCombatants.Contains(combatant);
		}

		/// <summary>
		/// Checks if available.
		/// </summary>
		/// <returns><c>true</c>, if available was ised, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public static bool IsAvailable(Combatant combatant)
		{
			return AvailableCombatants.Contains(combatant);
		}
		
		
		/// <summary>
		/// Higlights the combatant.
		/// This function should be used only in custom battle Scripts.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public static void Highlight(Combatant combatant, bool doBlink)
		{
			// Null combatants or ones without a game object are ignored entirely, so neither the
			// set nor the visual changes for them.
			if (combatant != null && combatant.GameObject != null)
			{
				if (doBlink)
				{
					if (!HighlightedCombatants.Contains(combatant))
					{
						HighlightedCombatants.Add(combatant);
					}
					
					// Highlight runs even when the combatant is already in the set, so repeated
					// calls reapply the visual without adding a duplicate.
					ORK.TargetSettings.targetHighlight.Highlight(combatant);
				}
				else
				{
					// Remove on a combatant not in the set is a no-op, so stopping twice is
					// harmless.
					HighlightedCombatants.Remove(combatant);
					
					// stop highlighting 
					ORK.TargetSettings.targetHighlight.StopHighlight(combatant);
				}
			}
		}
		
		/// <summary>
		/// Starts the target highlight.
		/// </summary>
		/// <param name="user">Target.</param>
		/// <param name="target">Target.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static void StartTargetHighlight(
			Combatant user, Combatant target, IShortcut shortcut)
		{
			if (target != null && target.GameObject != null)
			{
				if (!HighlightedCombatants.Contains(target))
				{
					HighlightedCombatants.Add(target);
				}
				
				// Uses the user/target/shortcut overload, unlike Highlight which passes only the
				// combatant.
				ORK.TargetSettings.targetHighlight.Highlight(user, target, shortcut);
			}
		}
		
		/// <summary>
		/// Stops the target highlight.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static void StopTargetHighlight(
			Combatant user, Combatant target, IShortcut shortcut)
		{
			if (target != null && target.GameObject != null)
			{
				// The set entry is dropped before the visual stops; a target whose game object is
				// already gone stays in the set, because the whole block is skipped.
				HighlightedCombatants.Remove(target);
				
				ORK.TargetSettings.targetHighlight.StopHighlight(user, target, shortcut);
			}
		}


		/// <summary>
		/// Starts the affected target highlight.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static void StartAffectedTargetHighlight(
			Combatant user, Combatant target, IShortcut shortcut)
		{
			if (target != null && target.GameObject != null)
			{
				if (!AffectedCombatants.Contains(target))
				{
					AffectedCombatants.Add(target);
				}
				
				ORK.TargetSettings.affectedTargetHighlight.Highlight(user, target, shortcut);
			}
		}
		
		/// <summary>
		/// Stops the affected target highlight.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static void StopAffectedTargetHighlight(
			Combatant user, Combatant target, IShortcut shortcut)
		{
			if (target != null && target.GameObject != null)
			{
				AffectedCombatants.Remove(target);

				ORK.TargetSettings.affectedTargetHighlight.StopHighlight(user, target, shortcut);
			}
		}


		/// <summary>
		/// Starts the available target highlight.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static void StartAvailableTargetHighlight(
			Combatant user, Combatant target, IShortcut shortcut)
		{
			if (target != null && target.GameObject != null)
			{
				if (!AvailableCombatants.Contains(target))
				{
					AvailableCombatants.Add(target);
				}
				
				// Same group wins first: a group member counted as an enemy by IsEnemy still gets
				// the player highlight. The stop method must follow the same branch order so the
				// matching highlight is removed.
				if (user.Group == target.Group)
				{
					ORK.TargetSettings.availableTargetPlayerHighlight.Highlight(user, target, shortcut);
				}
				else if (user.IsEnemy(target))
				{
					ORK.TargetSettings.availableTargetEnemyHighlight.Highlight(user, target, shortcut);
				}
				else
				{
					ORK.TargetSettings.availableTargetAllyHighlight.Highlight(user, target, shortcut);
				}
			}
		}
		
		/// <summary>
		/// Stops the available target highlight.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="shortcut">Shortcut.</param>
		public static void StopAvailableTargetHighlight(
			Combatant user, Combatant target, IShortcut shortcut)
		{
			if (target != null && target.GameObject != null)
			{
				AvailableCombatants.Remove(target);
				
				// Must mirror the branch order of StartAvailableTargetHighlight, or a different
				// highlight than the one started gets stopped.
				if (user.Group == target.Group)
				{
					ORK.TargetSettings.availableTargetPlayerHighlight.StopHighlight(user, target, shortcut);
				}
				else if (user.IsEnemy(target))
				{
					ORK.TargetSettings.availableTargetEnemyHighlight.StopHighlight(user, target, shortcut);
				}
				else
				{
					ORK.TargetSettings.availableTargetAllyHighlight.StopHighlight(user, target, shortcut);
				}
			}
		}




		/// <summary>
		/// Checks the enemy.
		/// </summary>
		/// <returns><c>true</c>, if enemy was checked, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="isEnemy">Consider.</param>
		public static bool CheckEnemy(Combatant user, Combatant target, Consider isEnemy)
		{
			// Ignore accepts any pair; Yes needs IsEnemy true, any other value needs it false. A
			// null user or target always fails, even with Ignore.
			return user != null
				&& target != null
				&& (	Consider.Ignore == isEnemy
			    	||	(isEnemy==Consider.Yes) == user.IsEnemy(target));
		}



		/// <summary>
		/// Checks the death.
		/// </summary>
		/// <returns><c>true</c>, if death was checked, <c>false</c> otherwise.</returns>
		/// <param name="target">Target.</param>
		/// <param name="isDead">Consider.</param>
		public static bool CheckDeath(Combatant target, Consider isDead)
		{
			// Same rule as CheckEnemy against Status.IsDead; a null target always fails.
			return target != null
				&& (	Consider.Ignore == isDead
			    	||	(isDead==Consider.Yes) == target.Status.IsDead);
		}
		
		
		
		/// <summary>
		/// Checks the in battle.
		/// </summary>
		/// <returns><c>true</c>, if in battle was checked, <c>false</c> otherwise.</returns>
		/// <param name="target">Target.</param>
		/// <param name="inBattle">Consider if in battle.</param>
		public static bool CheckInBattle(Combatant target, Consider inBattle)
		{
			// Same rule as CheckEnemy against Battle.InBattle; a null target always fails.
			return target != null
				&& (	Consider.Ignore == inBattle
			    	||	(inBattle==Consider.Yes) == target.Battle.InBattle);
		}




		/// <summary>
		/// Gets the auto target.
		/// </summary>
		/// <returns>The auto target.</returns>
		/// <param name="list">List.</param>
		/// <param name="autoTargetConditions">Auto target conditions.</param>
		/// <param name="isDead">Dead.</param>
		public static Combatant GetAutoTarget(List<Combatant> list,
		                                      CombatantGeneralConditionSettings autoTargetConditions,
		                                      Consider isDead)
		{
			// Returns the first match in list order, so the caller's ordering decides priority;
			// null when nothing passes or the list is empty.
			for (int i = 0; i < list.Count; i++)
			{
				if (TargetHelper.CheckDeath(list[i], isDead)
				    && autoTargetConditions.Check(list[i]))
				{
					return list[i];
				}
			}
			
			return null;
		}
		
		
		
		/// <summary>
		/// Gets a random target.
		/// </summary>
		/// <returns>The random target.</returns>
		/// <param name="list">List.</param>
		/// <param name="isDead">Dead.</param>
		public static Combatant GetRandomTarget(List<Combatant> list, Consider isDead)
		{
			List<Combatant> targets = new List<Combatant>();
			
			for (int i = 0; i < list.Count; i++)
			{
				if (TargetHelper.CheckDeath(list[i], isDead))
				{
					targets.Add(list[i]);
				}
			}
			
			if (targets.Count > 0)
			{
				// Range with an int upper bound excludes it, giving an index from 0 to Count-1;
				// the filtered list is non-empty here.
				return targets[UnityWrapper.Range(0, targets.Count)];
			}
			
			return null;
		}
		
		/// <summary>
		/// Gets a random target game object.
		/// </summary>
		/// <returns>The random target.</returns>
		/// <param name="list">List.</param>
		/// <param name="isDead">Dead.</param>
		public static GameObject GetRandomTargetObject(
			List<Combatant> list, Consider isDead)
		{
			List<Combatant> targets = new List<Combatant>();
			
			for (int i = 0; i < list.Count; i++)
			{
				// Combatants without a game object are filtered out before picking, so the result
				// is never taken from a missing object.
				if (TargetHelper.CheckDeath(list[i], isDead)
				    && list[i].GameObject != null)
				{
					targets.Add(list[i]);
				}
			}
			
			if (targets.Count > 0)
			{
				return targets[UnityWrapper.Range(0, targets.Count)].GameObject;
			}
			
			return null;
		}




		/// <summary>
		/// Gets the nearest target.
		/// </summary>
		/// <returns>The nearest target.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="list">List.</param>
		/// <param name="isDead">Dead.</param>
		public static Combatant GetNearestTarget(
			Combatant origin, List<Combatant> list, Consider isDead)
		{
			return GetNearestTarget(origin, list, isDead, false, false);
		}
		
		/// <summary>
		/// Gets the nearest target.
		/// </summary>
		/// <returns>The nearest target.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="list">List.</param>
		/// <param name="isDead">Dead.</param>
		/// <param name="ignoreHeightDistance">Ignore height distance.</param>
		/// <param name="ignoreCombatantRadius">Ignore combatant radius.</param>
		public static Combatant GetNearestTarget(
			Combatant origin, List<Combatant> list, Consider isDead,
			bool ignoreHeightDistance, bool ignoreCombatantRadius)
		{
			Combatant target = null;
			
			// An origin without a game object yields null rather than measuring from nowhere.
			if (origin.GameObject != null)
			{
				// Starting at infinity makes the first valid candidate always win; with strict
				// less-than, ties keep the earlier entry in the list.
				float nearestDistance = float.PositiveInfinity;
				float testDistance = 0.0f;
				for (int i = 0; i < list.Count; i++)
				{
					if (TargetHelper.CheckDeath(list[i], isDead)
					    && list[i].GameObject != null)
					{
						// DistanceTo can skip height and combatant radius, so this can rank
						// differently from the plain position distance in GetNearestTargetObject.
						testDistance = origin.Object.DistanceTo(list[i],
						                                        ignoreHeightDistance,
						                                        ignoreCombatantRadius,
						                                        Maki.GameSettings.horizontalPlane);
						if (testDistance < nearestDistance)
						{
							nearestDistance = testDistance;
							target = list[i];
						}
					}
				}
			}
			
			return target;
		}
		
		/// <summary>
		/// Gets the nearest target object.
		/// </summary>
		/// <returns>The nearest target object.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="list">List.</param>
		/// <param name="isDead">Dead.</param>
		public static GameObject GetNearestTargetObject(
			Combatant origin, List<Combatant> list, Consider isDead)
		{
			GameObject target = null;
			
			if (origin.GameObject != null)
			{
				float nearestDistance = float.PositiveInfinity;
				float testDistance = 0.0f;
				for (int i = 0; i < list.Count; i++)
				{
					if (TargetHelper.CheckDeath(list[i], isDead)
					    && list[i].GameObject != null)
					{
						// Plain distance between transform positions, with height and radius
						// always included.
						testDistance = Vector3.Distance(origin.GameObject.transform.position,
						                                list[i].GameObject.transform.position);
						if (testDistance < nearestDistance)
						{
							nearestDistance = testDistance;
							target = list[i].GameObject;
						}
					}
				}
			}
			
			return target;
		}




		/// <summary>
		/// Gets the List of combatants in range.
		/// This checks the radius/angle distance of the battle range setting
		/// and uses the origin for the range (no triangle/lane/tile check).
		/// </summary>
		/// <returns>The combatants in range.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="list">List.</param>
		public static  List<Combatant> GetCombatantsInRange(
			Combatant origin, List<Combatant> list)
		{
			// store
			List<Combatant> inRange = new List<Combatant>();
			
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// Only null entries are skipped here; entries without a game object still
					// reach InRange.
					if (BattleRange.InRange(origin.GameObject, list[i].GameObject))
					{
						inRange.Add(list[i]);
					}
				}
			}
			
			return inRange;
		}
		
		
		
		/// <summary>
		/// Gets the position.
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="type">Type.</param>
		/// <param name="user">User.</param>
		/// <param name="list">List.</param>
		public static Vector3 GetPosition(RotateToTargetType type, Combatant user, List<Combatant> list)
		{
			if (type == RotateToTargetType.Center)
			{
				return ORKTransformHelper.GetCenterPosition(list);
			}
			else if (RotateToTargetType.Nearest == type)
			{
				// Consider.Ignore includes dead combatants, so the turn can face a defeated one.
				GameObject nearest = TargetHelper.GetNearestTargetObject(user, list, Consider.Ignore);
				if (nearest != null)
				{
					return nearest.transform.position;
				}
			}
			else if (RotateToTargetType.First == type)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null && list[i].GameObject != null)
					{
						return list[i].GameObject.transform.position;
					}
				}
			}
			else if (RotateToTargetType.Last == type)
			{
				for (int i = list.Count-1; i >= 0; i--)
				{
					if (list[i] != null && list[i].GameObject != null)
					{
						return list[i].GameObject.transform.position;
					}
				}
			}
			else if (RotateToTargetType.Random == type)
			{
				// One random pick with no retry: a null entry or one without a game object falls
				// through to the user's own position.
				if (list.Count > 0)
				{
					Combatant target = list[UnityWrapper.Range(0, list.Count)];
					if (target != null && target.GameObject != null)
					{
						return target.GameObject.transform.position;
					}
				}
			}
			
			// Fallback for no usable target or an unknown type; a user without a game object gives
			// the world origin.
			return (user.GameObject != null)? user.GameObject.transform.position: Vector3.zero;
		}
	}
}

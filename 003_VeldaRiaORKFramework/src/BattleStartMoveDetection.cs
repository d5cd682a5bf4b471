using System;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// General setting used to determine an enemy start movement.
	/// </summary>
	public class BattleStartMoveDetection : BaseData
	{
		[EditorTitleLabel("Base Detection Range")]
		/// <summary>
		/// The base detection range.
		/// </summary>
		public VeldaRia.Makinom.RangeValue range = new VeldaRia.Makinom.RangeValue(20, 0.5f);

		[EditorHelp("Needed", "Select if all or just one move detection must detect the target.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Move Detections")]
		/// <summary>
		/// Determine if all or one detection must discover an enemy.
		/// </summary>
		public Needed needed = Needed.One;

		[EditorArray("Add Detection", "Adds a move detection setting.\nYou can use multiple move detections to detect enemy movement.", "", "Remove", "Removes this move detection setting.", "",
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Move Detection", "Move detections determine how an enemy combatant will be detected.", "" })]
		/// <summary>
		/// The move detections.
		/// </summary>
		public MoveDetection[] detection = new MoveDetection[0];

		/// <summary>
		/// Checks the move detections for the input combatants.
		/// </summary>
		/// <param name="user">The user combatant.</param>
		/// <param name="target">The target combatant.</param>
		public bool Check(Combatant user, Combatant target)
		{
			// With no move detections set up, nothing is ever detected, whatever the range.
			if (this.detection.Length == 0)
			{
				return false;
			}
			// The range check runs first, so no move detection is asked about a target out of
			// range.
			if (this.range.InRange(user.GameObject, target.GameObject) == false)
			{
				return false;
			}
			for (int i = 0; i < this.detection.Length; ++i)
			{
				// With Needed.One the first hit is enough; with Needed.All the first miss ends the
				// check.
				if (this.detection[i].DetectedCombatant(user, target))
				{
					if (Needed.One == this.needed)
					{
						return true;
					}
					continue;
				}
				if (this.needed == Needed.All)
				{
					return false;
				}
			}
			// Reaching this point under Needed.All means every detection found the target; under
			// Needed.One none did.
			if (this.needed == Needed.All)
			{
				return true;
			}
			return false;
		}
	}
}

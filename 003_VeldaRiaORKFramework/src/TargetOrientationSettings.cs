/*
 * Decides whether a user and a target stand in allowed relative directions. CheckOrientation
 * optionally tests where the target lies as seen from the user, then where the user lies as seen
 * from the target. Each test has its own horizontal plane override and four allowed-direction
 * flags. The result is false as soon as an enabled test finds a direction whose flag is off.
 */
using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class TargetOrientationSettings : BaseData
	{
		[EditorHelp("Check User Orientation", "Check the orientation from user to target.", "")]
		[EditorTitleLabel("User Orientation")]
		[EditorDefaultValue(false)]
		public bool checkUserOrientation = false;
		/// <summary>
		/// The plane and the four flags are shown only while the check is enabled; with the check
		/// on and all four flags off, every Front, Back, Left or Right result fails.
		/// </summary>
		[EditorCondition("checkUserOrientation", true)]
		public HorizontalPlaneOverride userHorizontalPlane = new HorizontalPlaneOverride();
		[EditorHelp("Target In Front", "The target has to be in front of the user.", "")]
		public bool userFront = false;
		[EditorHelp("Target In Back", "The target has to be in the back of the user.", "")]
		public bool userBack = false;
		[EditorHelp("Target Left", "The target has to be left of the user.", "")]
		public bool userLeft = false;
		[EditorHelp("Target Right", "The target has to be right of the user.", "")]
		[EditorEndCondition]
		public bool userRight = false;
		
		[EditorHelp("Check Target Orientation", "Check the orientation from target to user.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Target Orientation")]
		[EditorDefaultValue(false)]
		public bool checkTargetOrientation = false;
		[EditorCondition("checkTargetOrientation", true)]
		public HorizontalPlaneOverride targetHorizontalPlane = new HorizontalPlaneOverride();
		[EditorHelp("User In Front", "The user has to be in front of the target.", "")]
		public bool targetFront = false;
		[EditorHelp("User In Back", "The user has to be in the back of the target.", "")]
		public bool targetBack = false;
		[EditorHelp("User Left", "The user has to be left of the target.", "")]
		public bool targetLeft = false;
		[EditorHelp("User Right", "The user has to be right of the target.", "")]
		[EditorEndCondition]
		public bool targetRight = false;
		
		public TargetOrientationSettings ()
		{
		}
		
		/// <summary>
		/// Returns true when either combatant has no game object, because no direction can be
		/// measured. Since &amp;&amp; binds tighter than ||, each orientation is compared only with
		/// its own flag. Example: checkUserOrientation on, only userBack set, target found Left of
		/// the user, then Left &amp;&amp; !userLeft is true and the method returns false.
		/// </summary>
		public bool CheckOrientation (Combatant user, Combatant target)
		{
			if (user.GameObject != null && target.GameObject != null) {
				if (this.checkUserOrientation) {
					Orientation orientation = VeldaRia.Makinom.VectorHelper.GetOrientation (user.GameObject.transform, target.GameObject.transform, this.userHorizontalPlane);
					if (Orientation.Front == orientation && !this.userFront ||
					Orientation.Back == orientation && !this.userBack ||
					Orientation.Left == orientation && !this.userLeft ||
					Orientation.Right == orientation && !this.userRight) {
						return false;
					}
				}
				if (this.checkTargetOrientation) {
					// Transforms are passed in reverse order to the user check, measuring the
					// user's direction from the target.
					Orientation orientation = VeldaRia.Makinom.VectorHelper.GetOrientation (target.GameObject.transform, user.GameObject.transform, this.targetHorizontalPlane);
					if (Orientation.Front == orientation && !this.targetFront ||
					Orientation.Back == orientation && !this.targetBack ||
					Orientation.Left == orientation && !this.targetLeft ||
					Orientation.Right == orientation && !this.targetRight) {
						return false;
					}
				}
			}
			return true;
		}
	}
}

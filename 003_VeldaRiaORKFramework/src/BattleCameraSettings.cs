using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle camera settings and state: whether the battle camera is used, whether battle schematics
	/// may move the camera, and the latest damage the camera looks at.
	/// </summary>
	public class BattleCameraSettings : BaseData
	{
		[EditorHelp("Use Battle Camera", "The battle camera is used in battles.", "")]
		public bool useBattleCamera = false;

		[EditorHelp("Start Toggle State", "The battle camera's toggle state when a new game starts.\n" +
			"The toggle state can be changed using schematics.", "")]
		[EditorCondition("useBattleCamera", true)]
		public bool startToggleState = true;

		[EditorHelp("Block Schematics", "Battle action schematics don't block the battle camera " +
			"while it is used.", "")]
		public bool blockSchematics = false;

		[EditorHelp("Look At Latest Damage", "The camera looks at the targets of the latest damage.", "")]
		public bool lookAtLatestDamage = true;

		[EditorFoldout("Latest Damage Action Block", "Actions that don't set the latest damage.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public ActionCheckBlock latestDamageActionBlock = new ActionCheckBlock();

		private bool toggleState = true;

		private bool blockedByAnimation = false;

		private Transform latestDamageUser;

		private Transform latestDamageTarget;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleCameraSettings"/> class.
		/// </summary>
		public BattleCameraSettings()
		{

		}

		/// <summary>
		/// Gets or sets the toggle state: the battle camera is only used while it's on.
		/// </summary>
		public bool ToggleState
		{
			get { return this.toggleState; }
			set { this.toggleState = value; }
		}

		/// <summary>
		/// Sets the toggle state to its start state.
		/// </summary>
		public void SetToggleStartState()
		{
			this.toggleState = this.startToggleState;
		}

		/// <summary>
		/// Gets a value indicating whether no battle camera is used.
		/// </summary>
		public bool IsNone
		{
			get { return !this.useBattleCamera || !this.toggleState; }
		}

		/// <summary>
		/// Gets a value indicating whether battle schematics are blocked from controlling the camera.
		/// </summary>
		public bool IsBlockSchematics
		{
			get { return !this.IsNone && this.blockSchematics; }
		}

		/// <summary>
		/// Sets whether a schematic's animation blocks the battle camera.
		/// </summary>
		/// <param name="blocked"><c>true</c> to block the camera.</param>
		public void BlockedByAnimation(bool blocked)
		{
			this.blockedByAnimation = blocked;
		}

		/// <summary>
		/// Sets the user and target of the latest damage.
		/// </summary>
		/// <param name="user">The user's transform.</param>
		/// <param name="target">The target's transform.</param>
		public void SetLatestDamage(Transform user, Transform target)
		{
			if (this.lookAtLatestDamage)
			{
				this.latestDamageUser = user;
				this.latestDamageTarget = target;
			}
		}

	}

	/// <summary>
	/// Blocks actions that pass any of its action checks; no checks block nothing.
	/// </summary>
	public class ActionCheckBlock : BaseData
	{
		[EditorArray("Add Action Check", "Adds an action check.", "",
			"Remove", "Removes this action check.", "")]
		public ActionCheck[] check = new ActionCheck[0];

		/// <summary>
		/// Checks if an action is blocked.
		/// </summary>
		/// <returns><c>true</c> if the action passes the checks.</returns>
		/// <param name="action">The action.</param>
		public bool IsBlocked(BaseAction action)
		{
			return this.check.Length > 0 && ActionCheck.Check(this.check, action);
		}
	}
}

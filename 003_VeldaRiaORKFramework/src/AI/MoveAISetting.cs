using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// A move AI: how a combatant moves on its own (idle movement around its start position,
	/// hunting detected enemies, fleeing from or being cautious of strong enemies).
	/// </summary>
	public class MoveAISetting : BaseIndexData
	{
		[EditorHelp("Name", "The name of this move AI.", "")]
		[EditorFoldout("Base Settings", "Set the name and base settings of this move AI.", "")]
		[EditorWidth(true)]
		public string name = "";

		[EditorHelp("Use Mode", "Select when the move AI is used:\n" +
			"- Auto: Idle movement and hunting.\n" +
			"- None: The move AI isn't used.", "")]
		public MoveAIUseMode useMode = MoveAIUseMode.Auto;

		[EditorHelp("Speed", "The movement speed (units per second).", "")]
		public float speed = 3;

		[EditorHelp("Stop Distance", "The distance to the target at which the combatant stops.", "")]
		public float stopDistance = 1;

		[EditorHelp("Idle Radius", "The radius around the start position the combatant moves in while idle.", "")]
		[EditorEndFoldout]
		public float idleRadius = 5;

		[EditorHelp("Use Detection", "The combatant detects enemies and hunts them.", "")]
		[EditorFoldout("Detection", "Enemies within the detection range are hunted.", "")]
		public bool useDetection = true;

		[EditorHelp("Detection Range", "The distance enemies are detected in.", "")]
		[EditorCondition("useDetection", true)]
		[EditorEndCondition]
		[EditorEndFoldout]
		public float detectionRange = 10;

		/// <summary>
		/// Hunting enemies.
		/// </summary>
		[EditorFoldout("Hunting", "Hunt enemies within a range.", "")]
		[EditorEndFoldout]
		public MoveAIReaction hunting = new MoveAIReaction();

		/// <summary>
		/// Fleeing from enemies.
		/// </summary>
		[EditorFoldout("Flee", "Flee from enemies within a range.", "")]
		[EditorEndFoldout]
		public MoveAIReaction flee = new MoveAIReaction();

		/// <summary>
		/// Being cautious of enemies.
		/// </summary>
		[EditorFoldout("Caution", "Keep the distance to enemies within a range.", "")]
		[EditorEndFoldout]
		public MoveAIReaction caution = new MoveAIReaction();

		/// <summary>
		/// Creates a new move AI.
		/// </summary>
		public MoveAISetting()
		{
		}

		/// <summary>
		/// Creates a new move AI.
		/// </summary>
		/// <param name="name">The name.</param>
		public MoveAISetting(string name) : base(name)
		{
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name of the editor.
		/// </summary>
		public override string EditorName
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Checks if the user detects a target (an enemy within the detection range).
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if detected.</returns>
		public virtual bool Detect(Combatant user, Combatant target)
		{
			return this.useDetection && user != null && target != null && target != user &&
				!target.Status.IsDead && target.IsEnemy(user) &&
				user.GameObject != null && target.GameObject != null &&
				Vector3.Distance(user.GameObject.transform.position, target.GameObject.transform.position) <= this.detectionRange;
		}

		/// <summary>
		/// Adds the move AI component to a combatant's game object.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The move AI component, or null without game object.</returns>
		public virtual MoveAIComponent AddAIMover(Combatant combatant)
		{
			if (combatant == null || combatant.GameObject == null)
			{
				return null;
			}
			MoveAIComponent component = combatant.GameObject.GetComponent<MoveAIComponent>();
			if (component == null)
			{
				component = combatant.GameObject.AddComponent<MoveAIComponent>();
			}
			component.Combatant = combatant;
			component.originalSettings = this;
			component.ChangeMoveAI(this);
			component.startPosition = combatant.GameObject.transform.position;
			return component;
		}
	}

	/// <summary>
	/// A reaction of a move AI to enemies within a range (e.g. fleeing or caution).
	/// </summary>
	public class MoveAIReaction : BaseData
	{
		[EditorHelp("Enabled", "The reaction is used.", "")]
		public bool enabled = false;

		[EditorHelp("Range", "The distance to enemies the reaction starts in.", "")]
		[EditorCondition("enabled", true)]
		public float range = 5;

		[EditorHelp("Level Difference", "The reaction is used for enemies at least this many levels above the combatant.", "")]
		[EditorEndCondition]
		public int levelDifference = 0;

		/// <summary>
		/// Creates a new reaction.
		/// </summary>
		public MoveAIReaction()
		{
		}

		/// <summary>
		/// Checks if the user reacts to a target.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if it reacts.</returns>
		public virtual bool Check(Combatant user, Combatant target)
		{
			return this.enabled && user != null && target != null && target != user &&
				!target.Status.IsDead && target.IsEnemy(user) &&
				target.Status.Level - user.Status.Level >= this.levelDifference &&
				user.GameObject != null && target.GameObject != null &&
				Vector3.Distance(user.GameObject.transform.position, target.GameObject.transform.position) <= this.range;
		}

		/// <summary>
		/// Checks if the user flees from a target.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if it flees.</returns>
		public virtual bool IsFlee(Combatant user, Combatant target)
		{
			return this.Check(user, target);
		}

		/// <summary>
		/// Checks if the user hunts a target.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if it hunts.</returns>
		public virtual bool IsHunting(Combatant user, Combatant target)
		{
			return this.Check(user, target);
		}

		/// <summary>
		/// Checks if the user is cautious of a target.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if it is cautious.</returns>
		public virtual bool IsCautious(Combatant user, Combatant target)
		{
			return this.Check(user, target);
		}
	}

	/// <summary>
	/// Asset wrapper that stores a move AI.
	/// </summary>
	public class MoveAIAsset : MakinomGenericAsset<MoveAISetting>
	{
		public override string DataName
		{
			get
			{
				return "Move AI";
			}
		}
	}
}

using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// How a combatant's game object is moved (e.g. by move AIs and schematics).
	/// </summary>
	public class MovementComponentSetting : BaseData
	{
		/// <summary>
		/// Use a character controller on the game object, if there is one.
		/// </summary>
		[EditorHelp("Use Character Controller", "A character controller on the game object is used to move it.\n" +
			"If disabled (or without one), the transform is moved.", "")]
		public bool useCharacterController = true;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public MovementComponentSetting()
		{
		}

		/// <summary>
		/// Gets the movement component of a game object.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		/// <returns>The movement component.</returns>
		public virtual IMovementComponent Init(GameObject gameObject)
		{
			CharacterController controller = this.useCharacterController ?
				gameObject.GetComponent<CharacterController>() : null;
			return new Mover(gameObject.transform, controller);
		}

		/// <summary>
		/// Moves a game object by its transform or character controller.
		/// </summary>
		public class Mover : IMovementComponent
		{
			/// <summary>
			/// The transform of the game object.
			/// </summary>
			protected Transform transform;

			/// <summary>
			/// The character controller (or <c>null</c>).
			/// </summary>
			protected CharacterController controller;

			/// <summary>
			/// Creates a new mover.
			/// </summary>
			/// <param name="transform">The transform of the game object.</param>
			/// <param name="controller">The character controller (or <c>null</c>).</param>
			public Mover(Transform transform, CharacterController controller)
			{
				this.transform = transform;
				this.controller = controller;
			}

			/// <summary>
			/// Moves the game object.
			/// </summary>
			/// <param name="change">The position change.</param>
			public virtual void Move(Vector3 change)
			{
				if (this.controller != null)
				{
					this.controller.Move(change);
				}
				else
				{
					this.transform.position += change;
				}
			}

			/// <summary>
			/// Sets the position of the game object.
			/// </summary>
			/// <param name="position">The position.</param>
			public virtual void SetPosition(Vector3 position)
			{
				this.transform.position = position;
			}
		}
	}
}

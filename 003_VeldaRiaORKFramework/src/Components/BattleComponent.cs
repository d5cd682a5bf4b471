using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// A battle: starting it makes the player's group, the battle's combatants and the combatants on
	/// its child objects join a battle of its battle system; a schematic starting it continues when
	/// the battle ended.
	/// </summary>
	public class BattleComponent : BaseInteractionComponent
	{
		/// <summary>
		/// Fired when any battle component starts its battle.
		/// </summary>
		public static event Notify GlobalNotifyBattleStarted;

		/// <summary>
		/// Fired when any battle component's battle ended.
		/// </summary>
		public static event Notify GlobalNotifyBattleEnded;

		/// <summary>
		/// Fired when this battle started.
		/// </summary>
		public event Notify NotifyBattleStarted;

		/// <summary>
		/// Fired when this battle ended.
		/// </summary>
		public event Notify NotifyBattleEnded;

		/// <summary>
		/// The battle system of the battle.
		/// </summary>
		public BattleSystemSelection battleSystem = new BattleSystemSelection();

		/// <summary>
		/// The combatants fighting the player's group.
		/// </summary>
		protected List<Combatant> combatants = new List<Combatant>();

		/// <summary>
		/// The combatants joining when the battle starts.
		/// </summary>
		protected List<Combatant> joinOnStart = new List<Combatant>();

		/// <summary>
		/// The schematic waiting for the battle's end, or null.
		/// </summary>
		protected Schematic startingSchematic;

		/// <summary>
		/// The component was created for a single battle and is destroyed after it.
		/// </summary>
		protected bool temporary = false;

		/// <summary>
		/// The battle is running.
		/// </summary>
		protected bool running = false;

		/// <summary>
		/// The scene ID of the battle (a finished battle isn't started again), -1 for none.
		/// </summary>
		public int sceneID = -1;

		/// <summary>
		/// Sets the battle as finished (or not) in its scene.
		/// </summary>
		/// <param name="finished">The battle is finished.</param>
		public virtual void SetSceneID(bool finished)
		{
			if (this.sceneID >= 0)
			{
				ORK.Game.Scene.BattleFinished(this.gameObject.scene.name, this.sceneID, finished);
			}
		}

		/// <summary>
		/// Places the battle spots of the combatants in battle on the ground.
		/// </summary>
		public virtual void PlaceSpotsOnGround()
		{
			List<Combatant> inBattle = ORK.Game.Combatants.GetInBattle();
			for (int i = 0; i < inBattle.Count; i++)
			{
				if (inBattle[i].Object.BattleSpot != null)
				{
					this.SpotOnGround(inBattle[i].Object.BattleSpot);
				}
			}
		}

		/// <summary>
		/// Places a battle spot on the ground (the height of the battle).
		/// </summary>
		/// <param name="spot">The battle spot.</param>
		public virtual void SpotOnGround(GameObject spot)
		{
			if (spot != null)
			{
				Vector3 position = spot.transform.position;
				position.y = this.transform.position.y;
				spot.transform.position = position;
			}
		}

		/// <summary>
		/// Creates a temporary battle with combatants.
		/// </summary>
		/// <param name="combatants">The combatants fighting the player's group.</param>
		/// <returns>The battle.</returns>
		public static BattleComponent CreateBattle(List<Combatant> combatants)
		{
			GameObject gameObject = new GameObject("Battle");
			BattleComponent battle = gameObject.AddComponent<BattleComponent>();
			battle.temporary = true;
			battle.combatants.AddRange(combatants);
			return battle;
		}

		/// <summary>
		/// The combatants fighting the player's group.
		/// </summary>
		public List<Combatant> Combatants
		{
			get { return this.combatants; }
		}

		/// <summary>
		/// Adds combatants joining when the battle starts.
		/// </summary>
		/// <param name="list">The combatants.</param>
		public virtual void JoinOnStart(List<Combatant> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null && !this.joinOnStart.Contains(list[i]))
				{
					this.joinOnStart.Add(list[i]);
				}
			}
		}

		/// <summary>
		/// Starts the battle from an interaction.
		/// </summary>
		/// <returns><c>true</c> if the battle started.</returns>
		public override bool Interact()
		{
			base.Interact();
			return this.StartInteraction(null);
		}

		/// <summary>
		/// Starts the battle; a starting schematic continues when the battle ended.
		/// </summary>
		/// <param name="schematic">The starting schematic, or null.</param>
		/// <returns><c>true</c> if the battle started.</returns>
		public virtual bool StartInteraction(Schematic schematic)
		{
			if (this.running || ORK.Battle.IsBattleRunning())
			{
				return false;
			}
			this.startingSchematic = schematic;
			this.running = true;
			ORK.Battle.BattleEnded += this.BattleEnded;
			ORK.Battle.StartBattle(this, this.battleSystem.GetBattleSystem());

			List<Combatant> members = ORK.Game.ActiveGroup.GetBattle();
			for (int i = 0; i < members.Count; i++)
			{
				ORK.Battle.Join(members[i]);
			}
			for (int i = 0; i < this.combatants.Count; i++)
			{
				ORK.Battle.Join(this.combatants[i]);
			}
			for (int i = 0; i < this.joinOnStart.Count; i++)
			{
				ORK.Battle.Join(this.joinOnStart[i]);
			}
			this.joinOnStart.Clear();
			// the combatants on the child objects (placed in the scene)
			List<GameObject> children = new List<GameObject>();
			foreach (Transform child in this.transform)
			{
				children.Add(child.gameObject);
			}
			List<Combatant> placed = ORKComponentHelper.GetCombatants(children);
			for (int i = 0; i < placed.Count; i++)
			{
				ORK.Battle.Join(placed[i]);
			}
			if (this.NotifyBattleStarted != null)
			{
				this.NotifyBattleStarted();
			}
			if (BattleComponent.GlobalNotifyBattleStarted != null)
			{
				BattleComponent.GlobalNotifyBattleStarted();
			}
			// a battle without enemies is over
			ORK.Battle.CheckBattleEnd();
			return true;
		}

		/// <summary>
		/// The battle ended: the starting schematic continues, the events are fired and a
		/// temporary battle is destroyed.
		/// </summary>
		protected virtual void BattleEnded()
		{
			ORK.Battle.BattleEnded -= this.BattleEnded;
			this.running = false;
			if (this.startingSchematic != null)
			{
				Schematic schematic = this.startingSchematic;
				this.startingSchematic = null;
				if (schematic.IsBlocking)
				{
					Maki.Control.SetMachineBlock(1);
				}
				schematic.Continue();
			}
			if (this.NotifyBattleEnded != null)
			{
				this.NotifyBattleEnded();
			}
			if (BattleComponent.GlobalNotifyBattleEnded != null)
			{
				BattleComponent.GlobalNotifyBattleEnded();
			}
			if (this.temporary)
			{
				Destroy(this.gameObject);
			}
		}
	}
}

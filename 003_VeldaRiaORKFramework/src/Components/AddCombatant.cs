using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// The settings of an add combatant component.
	/// </summary>
	public class AddCombatantSettings : BaseData
	{
		/// <summary>
		/// The combatant that is added.
		/// </summary>
		public CombatantInit combatant = new CombatantInit();

		/// <summary>
		/// The faction of the combatant's group.
		/// </summary>
		[EditorHelp("Faction", "Select the faction of the combatant's group.", "")]
		[EditorSeparator]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();

		/// <summary>
		/// The combatant doesn't use a move AI.
		/// </summary>
		[EditorHelp("Block Move AI", "The combatant doesn't use a move AI.", "")]
		[EditorSeparator]
		public bool blockMoveAI = false;

		/// <summary>
		/// The combatant uses an own move AI.
		/// </summary>
		[EditorHelp("Own Move AI", "The combatant uses an own move AI instead of its default move AI.", "")]
		[EditorCondition("blockMoveAI", false)]
		public bool ownMoveAI = false;

		/// <summary>
		/// The own move AI.
		/// </summary>
		[EditorCondition("ownMoveAI", true)]
		[EditorEndCondition(2)]
		public AssetSelection<MoveAIAsset> moveAI = new AssetSelection<MoveAIAsset>();

		/// <summary>
		/// The range the combatant's move AI stays in (or <c>null</c>).
		/// </summary>
		[EditorHelp("Move AI Range", "The range component the move AI of the combatant stays in.", "")]
		public MoveAIRangeComponent moveAIRange;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public AddCombatantSettings()
		{
		}
	}

	/// <summary>
	/// Adds a combatant using the component's game object when the scene starts.
	/// A combatant that was defeated isn't added again when the scene data was stored.
	/// </summary>
	public class AddCombatant : MonoBehaviour
	{
		/// <summary>
		/// The settings of the added combatant.
		/// </summary>
		public AddCombatantSettings settings = new AddCombatantSettings();

		/// <summary>
		/// The ID used to store the added combatant's state in the scene data.
		/// </summary>
		public string spawnerID = "";

		/// <summary>
		/// The added combatant.
		/// </summary>
		protected Combatant combatant;

		/// <summary>
		/// Gets the added combatant.
		/// </summary>
		public virtual Combatant Combatant
		{
			get
			{
				return this.combatant;
			}
		}

		/// <summary>
		/// Adds the combatant, unless the stored scene data tells it was defeated.
		/// </summary>
		protected virtual void Start()
		{
			DataObject data = this.spawnerID != "" ?
				ORK.Game.Scene.GetSpawnerData(SceneManager.GetActiveScene().name, this.spawnerID) : null;
			bool dead = false;
			if (data != null)
			{
				data.Get("dead", ref dead);
			}
			if (dead)
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
			else
			{
				Group group = new Group(FactionSetting.Get(this.settings.faction));
				this.combatant = this.settings.combatant.Create(group, true, this.transform.position);
				if (this.combatant != null)
				{
					group.Join(this.combatant, false, false);
					this.combatant.Object.GameObject = this.gameObject;
					ORK.Game.Combatants.Add(this.combatant, false);
				}
			}
		}

		/// <summary>
		/// Stores the state (defeated or not) of the added combatant in the scene data.
		/// </summary>
		public virtual void StoreSpawned()
		{
			if (this.combatant != null && this.spawnerID != "")
			{
				DataObject data = new DataObject();
				data.Set("dead", this.combatant.Status.IsDead);
				ORK.Game.Scene.SetSpawnerData(SceneManager.GetActiveScene().name, this.spawnerID, data);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.Animations;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Holds the in-scene body of one combatant: the spawned instance, the components found on it,
	/// its battle spot and the data that must survive a respawn or a save. Status changes reach it
	/// through IStatusChanged and can swap the instance for a conditional prefab.
	/// </summary>
	public class CombatantObject : IStatusChanged
	{
		
		protected Combatant owner;
		
		protected BattleSpotSettings customBattleSpot;
		
		protected GameObject prefabInstance;
		protected Dictionary<BaseCombatantHighlightType, GameObject> highlightInstance;
		
		protected GameObject battleSpot;
		protected CombatantComponent combatantComponent;
		protected RadiusComponent radiusComponent;
		protected IMovementComponent movementComponent;
		protected MoveAIComponent moveAIComponent;
		protected DataObject moveAIData;
		protected Renderer renderer;
		
		protected List<CombatantTriggerComponent> combatantTriggers;

		protected DataObject componentData;
		
		protected bool blockConditionalPrefabs = false;
		protected int prefabIndex = -1;
		protected bool ownPositionSpot = false;
		protected bool isInputIDPlayerControls = false;
		protected bool respawnFlag = false;

		protected float[] moveSpeed = new float[3];
		
		protected bool rememberPosition = false;
		protected bool positionStored = false;
		protected Vector3 storedPosition = Vector3.zero;
		protected Vector3 storedRotation = Vector3.zero;
		protected Vector3 storedScale = Vector3.zero;
		
		/// <summary>
		/// Creates a new instance of this object.
		/// </summary>
		/// <param name='owner'>Owner of this object.</param>
		public CombatantObject(Combatant owner)
		{
			this.owner = owner;
		}
		
		/// <summary>
		/// The gameobject of the instance (prefab).
		/// </summary>
		public virtual GameObject GameObject
		{
			get
			{
				return this.prefabInstance;
			}
			set
			{
				// Assigning the same instance again does nothing, so none of the wiring below runs
				// twice for one object.
				if (this.prefabInstance != value)
				{
					if (this.prefabInstance != null)
					{
						this.DestroyPrefabAccess();
					}
					this.prefabInstance = value;
					if (this.prefabInstance != null)
					{
						this.UpdateGameObjectName();
						if (this.prefabIndex >= 0 && this.prefabIndex < this.owner.Setting.conditionalPrefab.Length)
						{
							// The instance is replaced by the child object configured for the
							// chosen prefab. From here on prefabInstance may be a child of the
							// spawned root, which is why the renderer lookup and destruction go
							// through the root.
							this.prefabInstance = this.owner.Setting.conditionalPrefab[this.prefabIndex].prefab.childObject.GetChild(this.prefabInstance);
						}
						else
						{
							this.prefabInstance = this.owner.Setting.prefab.childObject.GetChild(this.prefabInstance);
						}
						this.AddInputIDControls();
						this.SetToFactionLayer();
						this.radiusComponent = this.prefabInstance.GetComponentInChildren<RadiusComponent>();
						
						// add effect components
						this.owner.Status.Effects.AddComponents();
						
						this.renderer = this.prefabInstance.transform.root.GetComponentInChildren<Renderer>(true);
						
						this.combatantComponent = this.prefabInstance.GetComponent<CombatantComponent>();
						if (this.combatantComponent != null)
						{
							// The old component is flagged before it is destroyed, so removing it
							// does not reset the combatant it points to. Unity delays Destroy
							// until the end of the frame, so for the rest of this frame the new
							// and the old component both exist on the object.
							this.combatantComponent.PreventDestroyReset = true;
							UnityEngine.Object.Destroy(this.combatantComponent);
						}
						
						this.combatantComponent = this.prefabInstance.AddComponent<CombatantComponent>();
						this.combatantComponent.Combatant = this.owner;
						EquipmentViewer[] equipmentViewers = this.prefabInstance.GetComponentsInChildren<EquipmentViewer>();
						if (equipmentViewers != null)
						{
							for (var i = 0; i < equipmentViewers.Length; i++)
							{
								// Clearing the combatant before setting it makes each viewer react
								// to the assignment, even when it already showed this owner.
								equipmentViewers[i].Combatant = null;
								equipmentViewers[i].Combatant = this.owner;
							}
						}
						if (!this.owner.IsBodyPart)
						{
							this.movementComponent = this.owner.Setting.moveSettings.MovementComponent.Init(this.GameObject);
							AddCombatant addCombatant = null;
							// move ai
							CombatantMoveAISettings custom = this.owner.Setting.moveSettings.MoveAI;
							// A spawn origin that brings its own move AI wins over everything
							// else. Without one, an AddCombatant component on the instance can
							// block the move AI or supply its own. Only after that is the
							// combatant's default move AI used, unless the spawn origin blocks it.
							if (this.owner.Group.SpawnOrigin != null && this.owner.Group.SpawnOrigin.OwnMoveAI())
							{
								// custom one for summoned/spawned combatants
								MoveAISetting moveAISetting = this.owner.Group.SpawnOrigin.GetMoveAI();
								if (moveAISetting != null)
								{
									this.moveAIComponent = moveAISetting.AddAIMover(this.owner);
								}
							}
							else
							{
								addCombatant = this.prefabInstance.GetComponent<AddCombatant>();
								if (addCombatant != null && (addCombatant.settings.blockMoveAI || addCombatant.settings.ownMoveAI))
								{
									if (addCombatant.settings.ownMoveAI && addCombatant.settings.moveAI.StoredAsset != null)
									{
										this.moveAIComponent = addCombatant.settings.moveAI.StoredAsset.Settings.AddAIMover(this.owner);
									}
								}
								else if (custom.useMoveAI && custom.moveAI.StoredAsset != null && (this.owner.Group.SpawnOrigin == null || !this.owner.Group.SpawnOrigin.IsBlockMoveAI()))
								{
									this.moveAIComponent = custom.moveAI.StoredAsset.Settings.AddAIMover(this.owner);
								}
							}
							// The range comes from the spawn origin when one exists, otherwise
							// from the AddCombatant settings. If neither exists, the move AI keeps
							// its own range.
							if (this.moveAIComponent != null)
							{
								if (this.owner.Group.SpawnOrigin != null)
								{
									this.moveAIComponent.SetMoveAIRange(this.owner.Group.SpawnOrigin.GetMoveAIRange());
								}
								else if (addCombatant != null)
								{
									this.moveAIComponent.SetMoveAIRange(addCombatant.settings.moveAIRange);
								}
							}
							// Spawning during a battle switches straight to the battle move AI
							// when one is set up.
							if (this.moveAIComponent != null && this.owner.Battle.InBattle)
							{
								if (custom.useMoveAI && custom.useBattleMoveAI && custom.battleMoveAI.StoredAsset != null)
								{
									this.moveAIComponent.ChangeMoveAI(custom.battleMoveAI.StoredAsset.Settings);
								}
							}
							if (this.moveAIComponent != null)
							{
								this.moveAIComponent.UpdateFormation();
								// Move AI data that was loaded before any move AI existed is
								// applied here once, then dropped so a later respawn does not
								// apply it again.
								if (this.moveAIData != null)
								{
									this.moveAIComponent.LoadGame(this.moveAIData);
									this.moveAIData = null;
								}
							}
						}
						this.owner.Animations.UpdateGameObject();
						if (this.owner.Setting.ObjectVariables.useObjectVariables)
						{
							var component = this.owner.Setting.ObjectVariables.objectVariables.AddComponent(this.prefabInstance);
							if (component != null)
							{
								// A local component, or one with an empty object ID, shares the
								// combatant's existing variables and selected data. In every case
								// the combatant adopts the component's handler if it has none yet.
								if (component.settings.isLocal || component.settings.objectID == "")
								{
									if (this.owner.HasVariables)
									{
										component.Handler = owner.Variables;
									}
									if (this.owner.HasSelectedData)
									{
										component.SelectedData = owner.SelectedData;
									}
								}
								if (!this.owner.HasVariables)
								{
									this.owner.Variables = component.Handler;
								}
								if (!this.owner.HasSelectedData)
								{
									this.owner.SelectedData = component.SelectedData;
								}
							}
						}
						// Variable changes can select a different conditional prefab, so the
						// instance only subscribes when conditional prefabs exist. DestroyPrefab
						// unsubscribes under the same condition, and the two must stay matched.
						if (this.owner.Setting.conditionalPrefab.Length > 0)
						{
							ObjectVariablesComponent[] vars = this.prefabInstance.GetComponentsInChildren<ObjectVariablesComponent>();
							for (var i = 0; i < vars.Length; i++)
							{
								vars[i].Handler.Changed += this.owner.VariablesHaveChanged;
							}
							// This can respawn straight away when the current state selects a
							// prefab other than the one just placed.
							this.CheckSpawnedPrefab();
						}
						// The group leader's instance becomes the controlled player.
						if (this.owner == ORK.Game.ActiveGroup.Leader)
						{
							ORK.Control.ControlledPlayer = this.prefabInstance;
						}
						
						// search for trigger components
						this.SearchCombatantTriggers();
						
						// load component data
						this.LoadComponentData();
						
						// spawn body parts
						if (this.owner.HasBodyParts)
						{
							var list = this.owner.GetBodyParts();
							for (var i = 0; i < list.Count; i++)
							{
								if (list[i] != null)
								{
									list[i].Object.SpawnBodyPart();
								}
							}
						}
					}
					else
					{
						this.combatantComponent = null;
						this.radiusComponent = null;
					}
					// The UI is opened on every real change, including when the instance is
					// cleared to null.
					this.owner.UI.Open();
				}
			}
		}
		
		/// <summary>
		/// The spawn offset of the instance (prefab).
		/// </summary>
		public virtual Vector3 SpawnOffset
		{
			get
			{
				// A prefabIndex of -1, or any index outside conditionalPrefab, means the default
				// prefab settings are used. The same rule applies to the properties below.
				if (this.prefabIndex >= 0 && this.prefabIndex < this.owner.Setting.conditionalPrefab.Length)
				{
					return this.owner.Setting.conditionalPrefab[this.prefabIndex].prefab.spawnOffset;
				}
				else
				{
					return this.owner.Setting.prefab.spawnOffset;
				}
			}
		}
		
		/// <summary>
		/// The changes settings of the combatants.
		/// </summary>
		/// <value>The changes settings.</value>
		public virtual ObjectChanges.Settings ChangesSettings
		{
			get
			{
				if (this.prefabIndex >= 0 && this.prefabIndex < this.owner.Setting.conditionalPrefab.Length)
				{
					return this.owner.Setting.conditionalPrefab[this.prefabIndex].prefab.changesSettings;
				}
				else
				{
					return this.owner.Setting.prefab.changesSettings;
				}
			}
		}
		
		/// <summary>
		/// The animation system of the instance (prefab).
		/// </summary>
		public virtual CombatantAnimationSystem AnimationSystem
		{
			get
			{
				// A conditional prefab's animation system is used only if it is marked as its own.
				// Otherwise the combatant's own system is used, then the global one.
				if (this.prefabIndex >= 0 && this.prefabIndex < this.owner.Setting.conditionalPrefab.Length && this.owner.Setting.conditionalPrefab[this.prefabIndex].prefab.ownAnimationSystem)
				{
					return this.owner.Setting.conditionalPrefab[this.prefabIndex].prefab.animationSystem;
				}
				else if (this.owner.Setting.ownAnimationSystem)
				{
					return this.owner.Setting.animationSystem;
				}
				else
				{
					return ORK.Combatants.animationSystem;
				}
			}
		}
		
		/// <summary>
		/// Gets all animations.
		/// </summary>
		/// <param name="list">Animation list.</param>
		public virtual void GetAnimations(ref List<AnimationSetting> list)
		{
			if (this.prefabIndex >= 0 && this.prefabIndex < this.owner.Setting.conditionalPrefab.Length && this.owner.Setting.conditionalPrefab[this.prefabIndex].prefab.ownAnimationSystem)
			{
				this.owner.Setting.conditionalPrefab[this.prefabIndex].prefab.animations.GetAnimations(this.owner, ref list);
				// Unless the prefab replaces them, the default animations are appended after the
				// prefab's own.
				if (!this.owner.Setting.conditionalPrefab[this.prefabIndex].prefab.replaceDefaultAnimations)
				{
					ORK.Combatants.animations.GetAnimations(this.owner, ref list);
				}
			}
			else
			{
				this.owner.Setting.animations.GetAnimations(this.owner, ref list);
				if (!this.owner.Setting.replaceDefaultAnimations)
				{
					ORK.Combatants.animations.GetAnimations(this.owner, ref list);
				}
			}
		}
		
		/// <summary>
		/// The radius of the instance (prefab).
		/// </summary>
		public virtual float Radius
		{
			get
			{
				// Without a RadiusComponent on the instance, the configured fallback radius is
				// used.
				return this.radiusComponent != null ? this.radiusComponent.Radius : this.FallbackRadius;
			}
		}
		
		/// <summary>
		/// The fallback radius of the instance (prefab).
		/// </summary>
		public virtual float FallbackRadius
		{
			get
			{
				if (this.prefabIndex >= 0 && this.prefabIndex < this.owner.Setting.conditionalPrefab.Length)
				{
					return this.owner.Setting.conditionalPrefab[this.prefabIndex].prefab.fallbackRadius;
				}
				else
				{
					return this.owner.Setting.prefab.fallbackRadius;
				}
			}
		}
		
		/// <summary>
		/// The CombatantComponent of the instance (prefab).
		/// </summary>
		public virtual CombatantComponent Component
		{
			get
			{
				return this.combatantComponent;
			}
		}
		
		/// <summary>
		/// The movement component of the instance (prefab).
		/// </summary>
		public virtual IMovementComponent MovementComponent
		{
			get
			{
				return this.movementComponent;
			}
		}
		
		/// <summary>
		/// The move AI component.
		/// </summary>
		public virtual MoveAIComponent MoveAI
		{
			get
			{
				return this.moveAIComponent;
			}
		}
		
		/// <summary>
		/// The renderer of the instance (prefab).
		/// </summary>
		public virtual Renderer Renderer
		{
			get
			{
				return this.renderer;
			}
			set
			{
				this.renderer = value;
			}
		}
		
		/// <summary>
		/// Check for visibility of the instance (prefab).
		/// </summary>
		public virtual bool IsVisible
		{
			get
			{
				return VisibilityCheck.IsVisible(this.renderer);
			}
		}
		
		/// <summary>
		/// The BattleSpot gameobject of the instance (prefab) or
		/// the custom one set by game.
		/// </summary>
		public virtual GameObject BattleSpot
		{
			get
			{
				// With no dedicated spot, the instance itself serves as the battle spot.
				if (this.battleSpot == null && this.prefabInstance != null)
				{
					return this.prefabInstance;
				}
				return this.battleSpot;
			}
			set
			{
				this.battleSpot = value;
				this.UpdateFormationBattleSpot();
			}
		}
		
		/// <summary>
		/// Sets the battle spot position.
		/// </summary>
		/// <param name="position">Position to set.</param>
		public virtual void SetBattleSpotPosition(Vector3 position)
		{
			if (this.battleSpot != null)
			{
				this.battleSpot.transform.position = position;
			}
		}
		
		/// <summary>
		/// Sets the battle spot rotation.
		/// </summary>
		/// <param name="rotation">rotation to set.</param>
		public virtual void SetBattleSpotRotation(Vector3 rotation)
		{
			if (this.battleSpot != null)
			{
				this.battleSpot.transform.eulerAngles = rotation;
			}
		}
		
		/// <summary>
		/// Updates the Formation battle spot.
		/// </summary>
		public virtual void UpdateFormationBattleSpot()
		{
			if (this.battleSpot != null)
			{
				var position = Vector3.zero;
				if (this.owner.Group.GetFormationBattlePosition(this.owner, out position))
				{
					this.battleSpot.transform.position = position;
				}
			}
		}
		
		/// <summary>
		/// The custom BattleSpot, or null.
		/// </summary>
		public virtual BattleSpotSettings CustomBattleSpot
		{
			get
			{
				return this.customBattleSpot;
			}
			set
			{
				this.customBattleSpot = value;
			}
		}
		
		/// <summary>
		/// Check if the BattleSpot is the gameobject of the instance (prefab).
		/// </summary>
		public virtual bool OwnPositionSpot
		{
			get
			{
				return this.ownPositionSpot;
			}
			set
			{
				this.ownPositionSpot = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the respawn flag.
		/// </summary>
		/// <value><c>true</c> if this instance is flagged to respawn; otherwise, <c>false</c>.</value>
		public virtual bool RespawnFlag
		{
			get
			{
				return this.respawnFlag;
			}
			set
			{
				this.respawnFlag = value;
			}
		}
		
		/// <summary>
		/// Gets or sets if the conditional prefabs of this instance are
		/// blocked.
		/// </summary>
		/// <value><c>true</c> if the conditionals prefabs are blocked;
		/// otherwise, <c>false</c>.</value>
		public virtual bool BlockConditionalPrefabs
		{
			get
			{
				return this.blockConditionalPrefabs;
			}
			set
			{
				if (this.blockConditionalPrefabs != value)
				{
					this.blockConditionalPrefabs = value;
					// Toggling the block re-evaluates at once which prefab should be shown.
					this.CheckSpawnedPrefab();
				}
			}
		}
		
		/// <summary>
		/// Gets if this instance is member of the IDPlayerControls.
		/// </summary>
		/// <value><c>true</c> if member; otherwise, <c>false</c>.</value>
		public virtual bool IsInputIDPlayerControls
		{
			get
			{
				return this.isInputIDPlayerControls;
			}
		}
		
		
		/// <summary>
		/// Sets the gameobject (prefab) without any actions.
		/// </summary>
		/// <param name="gameObject">Gameobject (prefab) instance to set.</param>
		public virtual void SetGameObjectSimple(GameObject gameObject)
		{
			this.prefabInstance = gameObject;
			this.SetToFactionLayer();
		}
		
		/// <summary>
		/// Updates the name of the instance (prefab).
		/// </summary>
		public virtual void UpdateGameObjectName()
		{
			if (this.prefabInstance != null && this.owner.Setting.setObjectName)
			{
				this.prefabInstance.name = this.owner.Setting.useShortName ? this.owner.GetShortName() : this.owner.GetName();
			}
		}
		
		/// <summary>
		/// Sets the instance (prefab) to the faction's layer.
		/// </summary>
		public virtual void SetToFactionLayer()
		{
			if (this.prefabInstance != null && this.owner.Group.Faction != null && this.owner.Group.Faction.setLayer)
			{
				var layer = this.owner.Group.Faction.layer;
				if (this.owner.Group.Faction.layerSetChilObjects)
				{
					var transforms = this.prefabInstance.GetComponentsInChildren<Transform>(true);
					for (var i = 0; i < transforms.Length; i++)
					{
						if (transforms[i] != null)
						{
							transforms[i].gameObject.layer = layer;
						}
					}
				}
				else
				{
					this.prefabInstance.layer = layer;
				}
			}
		}
		
		/// <summary>
		/// Check if the instance (prefab) uses the player control - not to be used
		/// to check if the combatant is controlled by player.
		/// </summary>
		/// <returns><c>true</c>, if use player control, <c>false</c> otherwise.</returns>
		public virtual bool IsUseInputIDControls()
		{
			// The main player object is excluded, since it already has its own controls.
			return this.prefabInstance != null && this.prefabInstance != Maki.Game.Player.GameObject && this.owner.IsInputIDSet() && this.owner.IsPlayerControlled();
		}
		
		/// <summary>
		/// Adds the input ID controls.
		/// </summary>
		public virtual void AddInputIDControls()
		{
			if (this.IsUseInputIDControls())
			{
				// interactions
				if (ORK.GameControls.inputIDSettings.addInteractionControllers)
				{
					if (!Maki.GameControls.interaction.IsSelectedObject)
					{
						Maki.GameControls.interaction.interactionController.AddInteractionController(this.prefabInstance);
					}
					Maki.Game.Interactions.AddInteractionControllersFrom(this.prefabInstance);
				}
				// controls
				if (ORK.GameControls.inputIDSettings.addPlayerControls)
				{
					ORK.GameControls.playerControl.AddControlComponent(this.prefabInstance);
					Maki.GameControls.AddPlayerComponents(this.prefabInstance, false);
					Maki.Game.Player.AddOtherPlayer(this.prefabInstance);
					this.isInputIDPlayerControls = true;
				}
			}
		}
		
		/// <summary>
		/// Removes the input ID controls.
		/// </summary>
		public virtual void RemoveInputIDControls()
		{
			if (this.IsUseInputIDControls())
			{
				// interactions
				if (ORK.GameControls.inputIDSettings.addInteractionControllers)
				{
					Maki.Game.Interactions.RemoveInteractionControllersFrom(this.prefabInstance);
				}
				// controls
				if (ORK.GameControls.inputIDSettings.addPlayerControls)
				{
					Maki.Game.Player.RemoveOtherPlayer(this.prefabInstance);
					ORK.GameControls.playerControl.RemoveControlComponent(this.prefabInstance);
					Maki.GameControls.RemovePlayerComponents(this.prefabInstance);
				}
			}
			// The flag is cleared even when no controls were removed, so it never outlives the
			// instance.
			this.isInputIDPlayerControls = false;
		}
		
		/// <summary>
		/// Checks the spawned instance (prefab) for other instances (prefab)
		/// through changes.
		/// </summary>
		public virtual void CheckSpawnedPrefab()
		{
			if (this.prefabInstance != null)
			{
				var index = -1;
				this.owner.Setting.GetPrefab(this.owner, ref index);
				if (index != this.prefabIndex)
				{
					// The respawn happens at the current position and rotation. The current scale
					// is kept when moving to the default prefab, but for a conditional prefab only
					// if that prefab asks for the spawned scale.
					this.SpawnAccess(this.prefabInstance.transform.position, true, this.prefabInstance.transform.eulerAngles, index >= 0 && index < this.owner.Setting.conditionalPrefab.Length ? this.owner.Setting.conditionalPrefab[index].useSpawnedScale : true, this.prefabInstance.transform.localScale);
				}
			}
		}
		
		/// <summary>
		/// Gets the real root object of the instance (prefab) instance.
		/// </summary>
		/// <returns>The real root object.</returns>
		public virtual GameObject GetRealRootObject()
		{
			if (this.prefabInstance != null)
			{
				return this.prefabInstance.transform.root.gameObject;
			}
			return null;
		}
		
		/// <summary>
		/// Destroys the instance (prefab) with state changes.
		/// </summary>
		public virtual void DestroyPrefabAccess()
		{
			ORK.Access.Combatant.DestroyPrefab(this.owner);
		}
		
		/// <summary>
		/// Destroys the instance (prefab), if available.
		/// </summary>
		public virtual void DestroyPrefab()
		{
			// Clears all references to the instance, even if no instance exists, so nothing keeps
			// pointing at a destroyed object.
			this.renderer = null;
			
			this.owner.UI.Clear();
			
			if (this.prefabInstance != null)
			{
				this.RemoveInputIDControls();
				if (this.owner.Setting.conditionalPrefab.Length > 0)
				{
					ObjectVariablesComponent[] vars = this.prefabInstance.GetComponentsInChildren<ObjectVariablesComponent>();
					for (var i = 0; i < vars.Length; i++)
					{
						vars[i].Handler.Changed -= this.owner.VariablesHaveChanged;
					}
				}
				// The whole root is destroyed, because prefabInstance may only be a child of what
				// was spawned.
				UnityWrapper.Destroy(this.GetRealRootObject());
			}
			this.combatantComponent = null;
			this.prefabInstance = null;
			if (this.moveAIComponent != null)
			{
				// Detaching the combatant stops the move AI from acting for a body that no longer
				// exists.
				this.moveAIComponent.Combatant = null;
			}
			this.moveAIComponent = null;
			this.movementComponent = null;
			this.radiusComponent = null;
			
			if (this.highlightInstance != null)
			{
				this.highlightInstance.Clear();
			}
			if (this.combatantTriggers != null)
			{
				this.combatantTriggers.Clear();
			}
		}
		
		/// <summary>
		/// Get highlight gameobject instance.
		/// </summary>
		/// <returns>Highlight gameobject instance.</returns>
		/// <param name='highlight'>Highlight type.</param>
		public virtual GameObject GetHighlightInstance(BaseCombatantHighlightType highlight)
		{
			if (this.highlightInstance != null)
			{
				GameObject instance = null;
				if (this.highlightInstance.TryGetValue(highlight, out instance))
				{
					return instance;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Set highlight gameobject instance.
		/// </summary>
		/// <param name='highlight'>Highlight type.</param>
		/// <param name='instance'>Highlight instance.</param>
		public virtual void SetHighlightInstance(BaseCombatantHighlightType highlight, GameObject instance)
		{
			// The dictionary is created lazily on the first highlight. Setting a type again
			// replaces the earlier instance.
			if (this.highlightInstance == null)
			{
				this.highlightInstance = new Dictionary<BaseCombatantHighlightType, GameObject>();
			}
			this.highlightInstance[highlight] = instance;
		}
		
		/// <summary>
		/// Spawn the body part.
		/// </summary>
		public virtual void SpawnBodyPart()
		{
			// do nothing for the default combatants
		}
		
		/// <summary>
		/// Spawns the instance (prefab) at given SpawnPoint's position with
		/// state changes.
		/// </summary>
		/// <param name="spawnPoint">SpawnPoint component.</param>
		/// <param name="offset">Addtitional offset.</param>
		public virtual void SpawnAccess(SpawnPoint spawnPoint, Vector3 offset)
		{
			ORK.Access.Combatant.Spawn(this.owner, spawnPoint, offset);
		}
		
		/// <summary>
		/// Spawns the instance (prefab) at given SpawnPoint's position.
		/// </summary>
		/// <param name="spawnPoint">SpawnPoint component.</param>
		/// <param name="offset">Addtitional offset.</param>
		public virtual void Spawn(SpawnPoint spawnPoint, Vector3 offset)
		{
			if (this.combatantComponent != null)
			{
				// Flagging the component prevents destroying the old instance from resetting the
				// combatant.
				this.combatantComponent.PreventDestroyReset = true;
			}
			this.DestroyPrefabAccess();
			// GetPrefab writes the chosen index into prefabIndex. This must happen before
			// SpawnOffset is read, because the offset depends on that index.
			var gameObject = this.owner.Setting.GetPrefab(this.owner, ref this.prefabIndex);
			if (gameObject != null)
			{
				var position = gameObject.transform.position;
				var rotation = gameObject.transform.eulerAngles;
				var scale = gameObject.transform.localScale;
				// The spawn point may override the prefab's own transform. The prefab offset and
				// the extra offset are both added to the position afterwards.
				spawnPoint.GetVector3s(ref position, ref rotation, ref scale);
				position += this.SpawnOffset + offset;
				// The GameObject setter does all the wiring. Scale is applied only afterwards, so
				// it overrides the instantiated scale.
				this.GameObject = UnityWrapper.Instantiate(gameObject, position, Quaternion.Euler(rotation));
				if (this.prefabInstance != null)
				{
					this.prefabInstance.transform.localScale = scale;
				}
			}
			else
			{
				Debug.LogWarning("Warning! No prefab found for combatant " + this.owner.GetName() + " (GUID: " + this.owner.Setting.GUID + ").");
			}
			// start schematic
			this.owner.Setting.schematicSettings.SpawnSchematics.StartSchematic(this.owner, null);
		}
		
		/// <summary>
		/// Spawns the instance (prefab) at given position with state changes.
		/// </summary>
		/// <param name="position">Spawn position.</param>
		/// <param name="setRotation">If set to <c>true</c> sets the rotation.</param>
		/// <param name="rotation">Rotation to set.</param>
		/// <param name="setScale">If set to <c>true</c> sets the scale.</param>
		/// <param name="scale">Scale to set.</param>
		public virtual void SpawnAccess(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
		{
			ORK.Access.Combatant.Spawn(this.owner, position, setRotation, rotation, setScale, scale);
		}
		
		/// <summary>
		/// Spawns the instance (prefab) at given position.
		/// </summary>
		/// <param name="position">Spawn position.</param>
		/// <param name="setRotation">If set to <c>true</c> sets the rotation.</param>
		/// <param name="rotation">Rotation to set.</param>
		/// <param name="setScale">If set to <c>true</c> sets the scale.</param>
		/// <param name="scale">Scale to set.</param>
		public virtual void Spawn(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
		{
			if (this.combatantComponent != null)
			{
				this.combatantComponent.PreventDestroyReset = true;
			}
			this.DestroyPrefabAccess();
			var gameObject = this.owner.Setting.GetPrefab(this.owner, ref this.prefabIndex);
			if (gameObject != null)
			{
				// Without setRotation, the prefab's own rotation is kept.
				this.GameObject = UnityWrapper.Instantiate(gameObject, position + this.SpawnOffset, setRotation ?  Quaternion.Euler(rotation) : gameObject.transform.rotation);
				if (setScale)
				{
					this.prefabInstance.transform.localScale = scale;
				}
			}
			else if (this.prefabInstance != null)
			{
				this.PlaceAt(position, setRotation, rotation, setScale, scale);
			}
			else
			{
				Debug.LogWarning("Warning! No prefab found for combatant " + this.owner.GetName() + " (GUID: " + this.owner.Setting.GUID + ").");
			}
			// start schematic
			this.owner.Setting.schematicSettings.SpawnSchematics.StartSchematic(this.owner, null);
		}
		
		/// <summary>
		/// Spawns the instance (prefab) at last position with state changes.
		/// </summary>
		public virtual void SpawnAtLastPositionAccess()
		{
			ORK.Access.Combatant.SpawnAtLastPosition(this.owner);
		}
		
		/// <summary>
		/// Spawns the instance (prefab) at last position.
		/// </summary>
		public virtual void SpawnAtLastPosition()
		{
			// The current transform is captured first, so the respawn happens in place. With no
			// instance, the last stored values are used.
			this.StorePosition();
			this.SpawnAccess(this.storedPosition, true, this.storedRotation, true, this.storedScale);
		}
		
		/// <summary>
		/// Places the instance (prefab) at given position with state changes.
		/// </summary>
		/// <param name="position">Spawn position.</param>
		/// <param name="setRotation">If set to <c>true</c> sets the rotation.</param>
		/// <param name="rotation">Rotation to set.</param>
		/// <param name="setScale">If set to <c>true</c> sets the scale.</param>
		/// <param name="scale">Scale to set.</param>
		public virtual void PlaceAtAccess(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
		{
			ORK.Access.Combatant.PlaceAt(this.owner, position, setRotation, rotation, setScale, scale);
		}
		
		/// <summary>
		/// Places the instance (prefab) at given position.
		/// </summary>
		/// <param name="position">Spawn position.</param>
		/// <param name="setRotation">If set to <c>true</c> sets the rotation.</param>
		/// <param name="rotation">Rotation to set.</param>
		/// <param name="setScale">If set to <c>true</c> sets the scale.</param>
		/// <param name="scale">Scale to set.</param>
		public virtual void PlaceAt(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
		{
			if (this.prefabInstance != null)
			{
				if (setRotation)
				{
					// SpawnOffset is added here as well, so placing and spawning at the same
					// position give the same result.
					prefabInstance.transform.SetPositionAndRotation(position + this.SpawnOffset, Quaternion.Euler(rotation));
				}
				else
				{
					this.prefabInstance.transform.position = position + this.SpawnOffset;
				}
				if (setScale)
				{
					this.prefabInstance.transform.localScale = scale;
				}
			}
		}
		
		/// <summary>
		/// Get distance from combatant to other.
		/// </summary>
		/// <returns>Distance.</returns>
		/// <param name='combatant'>Combatant to check the distance.</param>
		/// <param name='ignoreHeightDistance'>For distance ignore the height distance.</param>
		/// <param name='ignoreRadius'>Ignores radius.</param>
		/// <param name='horizontalPlane'>Horizontal plane type.</param>
		public virtual float DistanceTo(Combatant combatant, bool ignoreHeightDistance, bool ignoreRadius, HorizontalPlaneType horizontalPlane)
		{
			if (this.prefabInstance != null && combatant.GameObject != null)
			{
				// With ignoreRadius, both radii are taken off the centre distance. For example, 5
				// between centres minus radii 1 and 0.5 gives 3.5, and overlapping bodies can give
				// a negative value. A missing object gives positive infinity, which fails any
				// range check.
				return VectorHelper.Distance(this.prefabInstance.transform.position, combatant.GameObject.transform.position, ignoreHeightDistance, horizontalPlane) - (ignoreRadius ? this.Radius + combatant.Object.Radius : 0f);
			}
			return float.PositiveInfinity;
		}
		
		/// <summary>
		/// Get distance from combatant to other.
		/// </summary>
		/// <returns>Distance.</returns>
		/// <param name='gameObject'>GameObject to check the distance.</param>
		/// <param name='ignoreHeightDistance'>For distance ignore the height distance.</param>
		/// <param name='ignoreRadius'>Ignores radius.</param>
		/// <param name='horizontalPlane'>Horizontal plane type.</param>
		public virtual float DistanceTo(GameObject gameObject, bool ignoreHeightDistance, bool ignoreRadius, HorizontalPlaneType horizontalPlane)
		{
			if (this.prefabInstance != null && gameObject != null)
			{
				return VectorHelper.Distance(this.prefabInstance.transform.position, gameObject.transform.position, ignoreHeightDistance, horizontalPlane) - (ignoreRadius ? this.Radius + RadiusComponent.GetRadius(gameObject) : 0f);
			}
			return float.PositiveInfinity;
		}
		
		/// <summary>
		/// Lookat the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant to look at.</param>
		public virtual void LookAt(Combatant combatant)
		{
			if (combatant != null && combatant.GameObject != null)
			{
				this.LookAt(combatant.GameObject.transform.position);
			}
		}
		
		/// <summary>
		/// Lookat the specified point.
		/// </summary>
		/// <param name="target">Target position.</param>
		public virtual void LookAt(Vector3 target)
		{
			if (this.prefabInstance != null)
			{
				// On an XY sidescroller the turn is around the z axis. Elsewhere the target is
				// brought to the instance's own height, so only the facing around the vertical
				// axis changes.
				if (HorizontalPlaneType.SidescrollerXY == Maki.GameSettings.horizontalPlane)
				{
					var angle = this.prefabInstance.transform.eulerAngles;
					angle.z = VectorHelper.HorizontalAngleGlobal(this.prefabInstance.transform, target, Maki.GameSettings.horizontalPlane);
					this.prefabInstance.transform.eulerAngles = angle;
				}
				else
				{
					target.y = this.prefabInstance.transform.position.y;
					this.prefabInstance.transform.LookAt(target);
				}
			}
		}
		
		/// <summary>
		/// Gets all combatant trigger components.
		/// </summary>
		/// <value>The trigger.</value>
		public virtual List<CombatantTriggerComponent> Triggers
		{
			get
			{
				// Searched lazily. The list stays null while no instance exists.
				if (this.combatantTriggers == null)
				{
					this.SearchCombatantTriggers();
				}
				return this.combatantTriggers;
			}
		}
		
		/// <summary>
		/// Search all combatant trigger components.
		/// </summary>
		public virtual void SearchCombatantTriggers()
		{
			if (this.prefabInstance != null)
			{
				ArrayHelper.GetBlank(ref this.combatantTriggers);
				// Inactive children are included, so triggers that are disabled at spawn are still
				// owned.
				this.prefabInstance.GetComponentsInChildren(true, this.combatantTriggers);
				for (var i = 0; i < this.combatantTriggers.Count; i++)
				{
					this.combatantTriggers[i].Owner = this.owner;
				}
			}
		}
		
		/// <summary>
		/// Gets the AudioSource component.
		/// </summary>
		/// <returns>AudioSource component.</returns>
		public virtual AudioSource GetAudioSource()
		{
			AudioSource audioSource = null;
			if (this.prefabInstance != null)
			{
				// An AudioSource is looked up on the instance first, then in its children, and is
				// added only if neither has one. Without an instance, the result is null.
				audioSource = this.prefabInstance.GetComponent<AudioSource>();
				if (audioSource == null)
				{
					audioSource = this.prefabInstance.GetComponentInChildren<AudioSource>();
				}
				if (audioSource == null)
				{
					audioSource = this.prefabInstance.AddComponent<AudioSource>();
				}
			}
			return audioSource;
		}

		/// <summary>
		/// Get the move speed.
		/// </summary>
		/// <param name="moveType">Move type.</param>
		/// <returns>Move speed.</returns>
		public virtual float GetMoveSpeed(MoveSpeedType moveType)
		{
			// Index 0 is walking, 1 running and 2 sprinting. Any other type gives 0, and all three
			// stay 0 until UpdateMoveSpeed has run.
			if (moveType == MoveSpeedType.Walking)
			{
				return moveSpeed[0];
			}
			else
			if (MoveSpeedType.Running == moveType)
			{
				return moveSpeed[1];
			}
			else
			if (MoveSpeedType.Sprinting == moveType)
			{
				return moveSpeed[2];
			}
			return 0f;
		}

		/// <summary>
		/// Updates the move speed.
		/// </summary>
		public virtual void UpdateMoveSpeed()
		{
			var custom = this.owner.Setting.moveSettings.MoveSpeed;
			this.moveSpeed = new float[]{custom.GetWalkSpeed(this.owner), custom.GetRunSpeed(this.owner), custom.GetSprintSpeed(this.owner)};
		}
		
		/// <summary>
		/// Notifies a status change.
		/// </summary>
		public virtual void NotifyStatusChanged()
		{
			this.CheckSpawnedPrefab();
		}
		
		/// <summary>
		/// Notifies a status change with id.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="id">Status id.</param>
		/// <param name="id2">Secondary id.</param>
		/// <param name="change">Value change (amount)</param>
		public virtual void NotifyStatusChanged(Combatant combatant, int id, int id2, float change)
		{
			this.CheckSpawnedPrefab();
		}
		
		/// <summary>
		/// Notifies a status change with id.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="id">Status id.</param>
		/// <param name="id2">Secondary id.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, int id, int id2)
		{
			this.CheckSpawnedPrefab();
		}
		
		/// <summary>
		/// Notifies a status change.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void NotifyStatusChanged(Combatant combatant)
		{
			this.CheckSpawnedPrefab();
		}
		
		/// <summary>
		/// Notifies a status change for class shortcut.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="change">Value change.</param>
		/// <param name="statusValue">Status value.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, StatusValue statusValue, int change)
		{
			this.CheckSpawnedPrefab();
		}
		
		/// <summary>
		/// Notifies a status change.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="effect">Status effect change.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, StatusEffect effect)
		{
			this.CheckSpawnedPrefab();
		}
		
		/// <summary>
		/// Notifies a status change.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="instance">Class shortcut.</param>
		public virtual void NotifyStatusChanged(Combatant combatant, ClassShortcut instance)
		{
			this.CheckSpawnedPrefab();
		}
		
		/// <summary>
		/// Stores the position.
		/// </summary>
		public virtual void StorePosition()
		{
			if (this.prefabInstance != null)
			{
				this.positionStored = true;
				this.storedPosition = this.prefabInstance.transform.position;
				this.storedRotation = this.prefabInstance.transform.eulerAngles;
				this.storedScale = this.prefabInstance.transform.localScale;
			}
		}
		
		/// <summary>
		/// Gets or sets the stored position.
		/// </summary>
		/// <value>The position.</value>
		public virtual Vector3 StoredPosition
		{
			get
			{
				return this.storedPosition;
			}
			set
			{
				this.storedPosition = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the stored rotation.
		/// </summary>
		/// <value>The rotation.</value>
		public virtual Vector3 StoredRotation
		{
			get
			{
				return this.storedRotation;
			}
			set
			{
				this.storedRotation = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the stored scale.
		/// </summary>
		/// <value>The scale.</value>
		public virtual Vector3 StoredScale
		{
			get
			{
				return this.storedScale;
			}
			set
			{
				this.storedScale = value;
			}
		}
		
		/// <summary>
		/// Gets or sets if the instance (prefab) rememeber its position.
		/// </summary>
		/// <value><c>true</c> if the position needs to be remembered, <c>false</c> otherwise.</value>
		public virtual bool RememberPosition
		{
			get
			{
				return this.rememberPosition;
			}
			set
			{
				this.rememberPosition = value;
			}
		}
		
		/// <summary>
		/// Stores the component data (IComponentSaveData).
		/// </summary>
		public virtual void StoreComponentData()
		{
			if (this.prefabInstance != null)
			{
				// A fresh object is used on every call, so data from components that have since
				// gone is not carried over. Components sharing a save key overwrite each other,
				// and the last one wins.
				this.componentData = new DataObject();
				IComponentSaveData[] components = this.prefabInstance.GetComponentsInChildren<IComponentSaveData>();
				if (components != null)
				{
					for (var i = 0; i < components.Length; i++)
					{
						if (components[i] != null)
						{
							this.componentData.Set(components[i].GetSaveKey(), components[i].SaveGame());
						}
					}
				}
			}
			if (this.moveAIComponent != null)
			{
				// Kept so that a move AI created on a later spawn can resume from it.
				this.moveAIData = moveAIComponent.SaveGame();
			}
		}
		
		/// <summary>
		/// Loads the component data (IComponentSaveData).
		/// </summary>
		public virtual void LoadComponentData()
		{
			if (this.prefabInstance != null && this.componentData != null)
			{
				IComponentSaveData[] components = this.prefabInstance.GetComponentsInChildren<IComponentSaveData>();
				if (components != null)
				{
					for (var i = 0; i < components.Length; i++)
					{
						if (components[i] != null)
						{
							var data = this.componentData.GetFile(components[i].GetSaveKey());
							if (data != null)
							{
								components[i].LoadGame(data);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Stores the data.
		/// </summary>
		/// <param name='data'>DataObject to store.</param>
		public virtual void StoreData(DataObject data)
		{
			if (data != null)
			{
				// The live transform takes precedence. Stored values are written only when the
				// position is remembered and has been stored, and scale is never saved.
				if (this.prefabInstance != null)
				{
					data.Set("pos", prefabInstance.transform.position.ToArray());
					data.Set("rot", prefabInstance.transform.eulerAngles.ToArray());
				}
				else if (this.rememberPosition && this.positionStored)
				{
					data.Set("pos", this.storedPosition.ToArray());
					data.Set("rot", this.storedRotation.ToArray());
				}
				// Component data is refreshed from the live instance before writing. With no
				// instance, the previously stored data is written again.
				this.StoreComponentData();
				if (this.componentData != null)
				{
					data.Set("componentData", this.componentData);
				}
				if (this.moveAIComponent != null)
				{
					data.Set("moveAI", this.moveAIComponent.SaveGame());
				}
				else if (this.moveAIData != null)
				{
					data.Set("moveAI", this.moveAIData);
				}
			}
		}
		
		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name='data'>DataObject to load.</param>
		public virtual void LoadData(DataObject data)
		{
			if (data != null)
			{
				// This replaces any held component data, and with a missing key it becomes null.
				this.componentData = data.GetFile("componentData");
				this.LoadComponentData();
				this.moveAIData = data.GetFile("moveAI");
				// If no move AI exists yet, the data is kept and applied by the GameObject setter
				// once one is created.
				if (this.moveAIData != null && this.moveAIComponent != null)
				{
					this.moveAIComponent.LoadGame(this.moveAIData);
					this.moveAIData = null;
				}
			}
		}
		
		/// <summary>
		/// Loads the position.
		/// </summary>
		/// <param name='data'>DataObject to load.</param>
		public virtual void LoadPosition(DataObject data)
		{
			// Saved positions of dead combatants are ignored unless they are player controlled.
			if (data != null && data.ContainsArray<float>("pos") && (!owner.Status.IsDead || owner.IsPlayerControlled()))
			{
				float[] pos = null;
				data.Get("pos", out pos);
				if (pos != null)
				{
					// A missing rotation falls back to zero angles.
					var rot = Vector3.zero;
					float[] rotation = null;
					data.Get("rot", out rotation);
					if (rotation != null)
					{
						rot = rotation.GetVector3();
					}
					if (this.prefabInstance != null)
					{
						// Scale is not restored, so the Vector3.one passed here is not applied.
						this.PlaceAtAccess(pos.GetVector3(), true, rot, false, Vector3.one);
					}
					else
					{
						this.SpawnAccess(pos.GetVector3(), true, rot, false, Vector3.one);
					}
				}
			}
		}
	}
}

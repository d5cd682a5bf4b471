using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.Components;
using UnityEngine;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// CombatantBodyPartObject.
	/// </summary>
	public class CombatantBodyPartObject : CombatantObject
	{
		protected CombatantBodyPart bodyPart;
		protected BodyPartObjectType spawnType = BodyPartObjectType.Parent;

		/// <summary>
		/// Initializes a new instance of the <see cref="ORKFramework.Combatants.CombatantBodyPartObject"/> class.
		/// </summary>
		public CombatantBodyPartObject(Combatant owner) 
			: base(owner)
		{
		    // Null when the owner is not a CombatantBodyPart; SpawnBodyPart and the parent lookups
		    // depend on this cast succeeding.
		    this.bodyPart = owner as CombatantBodyPart;
		}

		/// <summary>
		/// Updates the game object name.
		/// </summary>
		public override void UpdateGameObjectName()
		{
		}
		
		/// <summary>
		/// Sets to faction layer.
		/// </summary>
		public override void SetToFactionLayer()
		{
		}

		/// <summary>
		/// Is Input ID controls used?
		/// </summary>
		/// <returns><c>true</c>, if input ID controls are used, <c>false</c> otherwise.</returns>
		public override bool IsUseInputIDControls()
		{
			return false;
		}

		/// <summary>
		/// Adds the input ID controls.
		/// </summary>
		public override void AddInputIDControls()
		{
		}
		
		/// <summary>
		/// Removes the input ID controls.
		/// </summary>
		public override void RemoveInputIDControls()
		{
		}

		/// <summary>
		/// In Parent and Empty modes the base spawned-prefab check is skipped, because the game
		/// object is not a spawned prefab.
		/// </summary>
		public override void CheckSpawnedPrefab()
		{
			if (BodyPartObjectType.Prefab == this.spawnType)
			{
				base.CheckSpawnedPrefab();
			}
		}
		
		/// <summary>
		/// Destroy the prefab.
		/// </summary>
		public override void DestroyPrefab()
		{
			// The UI and renderer are reset even when there is no prefab instance.
			this.renderer = null;
			this.owner.UI.Clear();
			if (this.prefabInstance != null)
			{
				this.RemoveInputIDControls();
				if (this.owner.Setting.conditionalPrefab.Length != 0)
				{
					ObjectVariablesComponent[] comp = this.prefabInstance.GetComponentsInChildren<ObjectVariablesComponent>();
					int i;
					for (i = 0; i < comp.Length; ++i)
					{
						comp[i].Handler.Changed -= this.owner.VariablesHaveChanged;
					}
				}
				// In Parent mode the game object belongs to the parent combatant. Only the added
				// combatant component is destroyed, and the reference is dropped so the parent's
				// object survives.
				if (this.spawnType == BodyPartObjectType.Parent)
				{
					if(this.combatantComponent != null)
					{
						UnityEngine.Object.Destroy(this.combatantComponent);
					}
					this.prefabInstance = null;
				}
				else
				{
					UnityWrapper.Destroy(this.prefabInstance);
				}
			}
			this.combatantComponent = null;
			// Resetting to Parent means a later destroy never destroys a game object unless a new
			// spawn has set Prefab or Empty again.
			this.spawnType = BodyPartObjectType.Parent;
			if (this.highlightInstance != null)
			{
				this.highlightInstance.Clear();
			}
			if(this.combatantTriggers != null)
			{
				this.combatantTriggers.Clear();
			}
		}

		/// <summary>
		/// Does nothing while the parent has no game object. The spawn position and rotation passed
		/// to the Spawn overloads are ignored; placement comes from the body part settings relative
		/// to the parent or child object.
		/// </summary>
		public override void SpawnBodyPart()
		{
			if (this.bodyPart.Parent.GameObject != null)
			{
				GameObject parent = this.bodyPart.BodyPartSetting.childObject.GetChild(this.bodyPart.Parent.GameObject);
				if (BodyPartObjectType.Prefab == this.bodyPart.BodyPartSetting.objectType)
				{
					if (this.combatantComponent != null)
					{
						// Flagged before the old object is destroyed, so destroying its combatant
						// component does not reset this combatant.
						this.combatantComponent.PreventDestroyReset = true;
					}
					this.DestroyPrefabAccess();
					GameObject prefab = this.owner.Setting.GetPrefab(this.owner, ref this.prefabIndex);
					if (prefab != null)
					{
						// spawnType is set before GameObject is assigned, so CheckSpawnedPrefab,
						// which may run during that assignment, sees Prefab mode.
						this.spawnType = BodyPartObjectType.Prefab;
						this.GameObject = UnityWrapper.Instantiate(
							prefab,
							this.bodyPart.BodyPartSetting.localSpace.GetOffsetPosition(parent.transform, this.bodyPart.BodyPartSetting.spawnOffset) + this.SpawnOffset,
							this.bodyPart.BodyPartSetting.useParentRotation ? parent.transform.rotation : prefab.transform.rotation);
						// prefabInstance is expected to be filled by the GameObject setter.
						// Parenting keeps the part moving with the parent or child object.
						this.prefabInstance.transform.SetParent(parent.transform);
						
						this.owner.Setting.schematicSettings.SpawnSchematics.StartSchematic(this.owner, null);
					}
					else
					{
						Debug.LogWarning("Warning! No prefab found for body part " + this.owner.GetName() + " (GUID: " + this.owner.Setting.GUID + ") on parent combatant " + this.bodyPart.Parent.GetName() + " (GUID: " + this.bodyPart.Parent.Setting.GUID + ").");
					}
				}
				else if (BodyPartObjectType.Empty == this.bodyPart.BodyPartSetting.objectType)
				{
					if (this.combatantComponent != null)
					{
						this.combatantComponent.PreventDestroyReset = true;
					}
					this.DestroyPrefabAccess();
					// Set before assigning GameObject so the empty object is treated as owned and
					// is destroyed on DestroyPrefab.
					this.spawnType = BodyPartObjectType.Empty;
					GameObject go = new GameObject("_BodyPart");
					go.transform.SetPositionAndRotation(
						this.bodyPart.BodyPartSetting.localSpace.GetOffsetPosition(parent.transform, this.bodyPart.BodyPartSetting.spawnOffset) + this.SpawnOffset,
						this.bodyPart.BodyPartSetting.useParentRotation ? parent.transform.rotation : go.transform.rotation);
					this.GameObject = go;
					this.prefabInstance.transform.SetParent(parent.transform);

					this.owner.Setting.schematicSettings.SpawnSchematics.StartSchematic(this.owner, null);
				}
				else if (this.bodyPart.BodyPartSetting.objectType == BodyPartObjectType.Parent)
				{
					this.spawnType = BodyPartObjectType.Parent;
					// Without a child object, parent is the parent combatant's own root object, so
					// it is refused rather than shared.
					if(this.bodyPart.BodyPartSetting.childObject.UseChild == true)
					{
						this.GameObject = parent;
						
						this.owner.Setting.schematicSettings.SpawnSchematics.StartSchematic(this.owner, null);
					}
					else
					{
						Debug.LogWarning("Warning! Setting body part's game object without using a child object of the parent combatant." +
							"\nBody part will not be added.");
					}
				}
			}
		}

		/// <summary>
		/// Spawn the combatant at a specified spawn point.
		/// </summary>
		/// <param name="spawnPoint">Spawn point.</param>
		/// <param name="offset">Offset to spawn point position.</param>
		public override void Spawn(SpawnPoint spawnPoint, Vector3 offset)
		{
			this.SpawnBodyPart();
		}
		
		/// <summary>
		/// Spawn the combatant at the specified position and rotation
		/// </summary>
		/// <param name="position">Spawn position.</param>
		/// <param name="setRotation">If true also apply rotation.</param>
		/// <param name="rotation">Rotation.</param>
		/// <param name="setScale">If true also apply scale.</param>
		/// <param name="scale">Scale.</param>
		public override void Spawn(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
		{
			this.SpawnBodyPart();
		}
		
		/// <summary>
		/// Spawns at the last position.
		/// </summary>
		public override void SpawnAtLastPosition()
		{
			this.SpawnBodyPart();
		}
		
		/// <summary>
		/// Places the combatant at the specified position and rotation.
		/// </summary>
		/// <param name="position">Spawn position.</param>
		/// <param name="setRotation">If true also apply rotation.</param>
		/// <param name="rotation">Rotation.</param>
		/// <param name="setScale">If true also apply scale.</param>
		/// <param name="scale">Scale.</param>
		public override void PlaceAt(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
		{
		  // nothing to do here, the body part must not be placed
		}
	}
}

/*
 * Spawns prefab instances for the prefab view in separate slots and switches off behaviour on them
 * according to the settings. A list of flags records which slot indices are taken.
 * CreatePrefabInstance either claims the first free slot or keeps the index passed by ref, and
 * places the instance at position plus offset times that index. SetPrefabInstanceComponents
 * disables components and sets layers on the instance. DestroyPrefabInstance destroys the instance
 * and frees its slot, so callers must keep the index they got and pass it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Settings for prefab view prefabs.
	/// </summary>
	public class PrefabViewPrefabSettings:Makinom.BaseData
	{
		[EditorHelp("Spawn Position", "The position used for spawning prefabs.", "")]
		public Vector3 position = new Vector3(-1000, -1000, -1000);
		[EditorHelp("Spawn Offset", "The offset between spawned prefabs.", "")]
		public Vector3 offset = new Vector3(0, -10, 0);

		[EditorHelp("View Layer", "Select the layer the prefabs will be spawned on.\nMake sure the camera prefab is able to render this layer.", "")]
		[EditorSeparator]
		[EditorInfo(isLayerField = true)]
		public int viewLayer = 0;
		[EditorHelp("Set Child Layers", "Set the layers of child objects of the spawned prefab.\nThis is e.g. needed if the renderer is on one of the prefab's child objects.", "")]
		public bool setChildLayers = true;

		[EditorHelp("Disable Colliders", "Disable colliders on spawned prefabs.", "")]
		[EditorSeparator]
		public bool disableColliders = false;
		[EditorHelp("Disable Machines", "Disable machine components on spawned prefabs.", "")]
		public bool disableMachines = false;

		[EditorHelp("Set Rigidbodies Kinematic", "Set rigidbodies on spawned prefabs to kinematic.", "")]
		public bool rigidbodiesKinematic = false;
		[EditorArray("Add Disable Component", "Add a component that should be disabled on spawned prefabs for prefab view.", "", "Remove", "Remove this disable component.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Disable Component", "Define the component that should be disabled on spawned prefabs for prefab view.","" })]
		public DisableComponentSettings[] disableComponents = new DisableComponentSettings[]{};

		/// <summary>
		/// The spawn list.
		/// </summary>
		protected List<bool> spawnList = new List<bool>();

		/// <summary>
		/// Gets a free position in the spawn list.
		/// </summary>
		/// <returns>The free position.</returns>
		protected virtual int GetFreePosition()
		{
			// Linear scan for the first slot freed by DestroyPrefabInstance, which is marked taken
			// and returned; with flags [true, false, true] index 1 is returned, so freed positions
			// are reused before new ones are added.
			for(int i = 0; i < this.spawnList.Count; i++)
			{
				if(!this.spawnList[i])
				{
					spawnList[i] = true;
					return i;
				}
			}

			// No free slot was found, so the list grows by one and the new last index is returned,
			// e.g. 3 when three slots are all taken, or 0 for an empty list.
			this.spawnList.Add(true);

			return this.spawnList.Count-1;
		}

		/// <summary>
		/// Creates the prefab instance.
		/// </summary>
		/// <returns>The prefab instance.</returns>
		public virtual GameObject CreatePrefabInstance(GameObject prefab, Vector3 rotation, ref int spawnIndex)
		{
			if(prefab != null)
			{
				// -1 requests a new slot; any other value is kept as is, so a caller can respawn
				// into a slot it already holds without claiming another.
				if(spawnIndex == -1)
				{
					spawnIndex = this.GetFreePosition();
				}

				// The spawn point is derived from the slot index, so instances in different slots
				// never share a position unless offset is zero.
				GameObject instance = Makinom.UnityWrapper.Instantiate(prefab, this.position+this.offset*spawnIndex, Quaternion.Euler(rotation));

				instance.transform.SetParent(ORK.UISettings.prefabView.Parent);

				if(instance != null)
				{
					this.SetPrefabInstanceComponents(instance);

					return instance;
				}
			}

			return null;
		}

		/// <summary>
		/// Sets the prefab instance components based on prefab view settings.
		/// </summary>
		/// <returns>The prefab instance components.</returns>
		/// <param name="prefabInstance">Prefab Instance.</param>
		public virtual void SetPrefabInstanceComponents(GameObject prefabInstance)
		{
			if(prefabInstance != null)
			{
				// PlaceOnGround components are disabled on every instance, regardless of the
				// settings below.
				ComponentHelper.EnableComponents<PlaceOnGround>(prefabInstance, false);

				if(this.disableColliders)
				{
					// Both 3D colliders, through the helper, and 2D colliders are switched off.
					ComponentHelper.EnableColliders(prefabInstance, false);
					ComponentHelper.EnableComponents<Collider2D>(prefabInstance, false);
				}
				
				if(this.disableMachines)
				{
					ComponentHelper.EnableComponents<BaseMachineComponent>(prefabInstance, false);
				}
				if(this.rigidbodiesKinematic)
				{
					// GetComponentsInChildren includes the root object itself, so a body on the
					// instance root is made kinematic as well.
					Rigidbody[] bodies = prefabInstance.GetComponentsInChildren<Rigidbody>();
					if(bodies != null)
					{
						for(int i = 0; i < bodies.Length; i++)
						{
							bodies[i].isKinematic = true;
						}
					}

					Rigidbody2D[] bodies2d = prefabInstance.GetComponentsInChildren<Rigidbody2D>();
					if(bodies2d != null)
					{
						for(int i = 0; i < bodies2d.Length; i++)
						{
							bodies2d[i].isKinematic = true;
						}
					}
				}

				// Each configured entry disables its own component; with an empty array nothing
				// happens.
				for(int i = 0; i < this.disableComponents.Length; i++)
				{
					this.disableComponents[i].DisableComponent(prefabInstance);
				}

				// The root always gets the view layer; children only get it when setChildLayers is
				// on, and that list also contains the root's own Transform.
				prefabInstance.layer = this.viewLayer;

				if(this.setChildLayers)
				{
					Transform[] children = prefabInstance.GetComponentsInChildren<Transform>();
					for(int i = 0; i < children.Length; i++)
					{
						children[i].gameObject.layer = this.viewLayer;
					}
				}
			}
		}

		/// <summary>
		/// Destroies the prefab instance.
		/// </summary>
		/// <returns>The prefab instance.</returns>
		/// <param name="prefabInstance">Prefab instance.</param>
		/// <param name="spawnIndex">Spawn index.</param>
		public virtual void DestroyPrefabInstance(GameObject prefabInstance, int spawnIndex)
		{
			// DestroyImmediate removes the object at once instead of at the end of the frame.
			UnityEngine.Object.DestroyImmediate(prefabInstance);

			// An out-of-range index, such as -1 for an instance that never got a slot, only skips
			// freeing the slot; the object has already been destroyed.
			if(spawnIndex >= 0 && spawnIndex < this.spawnList.Count)
			{
				this.spawnList[spawnIndex] = false;
			}
		}
	}
}

using UnityEngine;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Instance of the prefab view used by a <see cref="TypePrefabViewPortrait">TypePrefabViewPortrait</see>.
	/// </summary>
	public class PrefabViewInstance
	{
		/// <summary>
		/// The prefab view setting.
		/// </summary>
		protected TypePrefabViewPortrait setting;
		
		/// <summary>
		/// The prefab.
		/// </summary>
		protected GameObject usedPrefab;
		
		/// <summary>
		/// The prefab instance.
		/// </summary>
		protected GameObject prefabInstance;
		
		/// <summary>
		/// The background instance.
		/// </summary>
		protected GameObject backgroundInstance;
		
		/// <summary>
		/// The camera instance.
		/// </summary>
		protected GameObject cameraInstance;
		
		/// <summary>
		/// The render texture instance.
		/// </summary>
		protected RenderTexture renderTexture;
		
		/// <summary>
		/// Called if clear is called, before the prefab view is returned.
		/// </summary>
		public Notify clearCall;
		
		/// <summary>
		/// Counts how often the portrait is used.
		/// </summary>
		protected int viewCounter = 0;
		
		/// <summary>
		/// Memorizes the spawn index of the prefab instance.
		/// </summary>
		protected int spawnIndex = -1;
		
		/// <summary>
		/// Creates a new instance of <see cref="PrefabViewInstance">PrefabViewInstance</see>.
		/// </summary>
		/// <param name="setting">The prefab view setting.</param>
		public PrefabViewInstance(TypePrefabViewPortrait setting)
		{
			// Nothing is spawned here; objects are only created in Init.
			this.setting = setting;
		}
		
		/// <summary>
		/// Gets the render texture.
		/// </summary>
		public virtual Texture Texture
		{
			get { return this.renderTexture; }
		}
		
		/// <summary>
		/// Sets the prefab.
		/// </summary>
		/// <param name="prefab">The prefab.</param>
		public virtual void SetPrefab(GameObject prefab)
		{
			// A null prefab or the prefab already in use leaves the instance unchanged.
			if (prefab != null && this.usedPrefab != prefab)
			{
				// Objects only exist while the counter is above zero, so the swap respawns them;
				// otherwise only the prefab is stored for the next Init.
				if (this.viewCounter > 0)
				{
					// The old instance is destroyed with index -1, and the new spawn then writes
					// its own index to spawnIndex.
					ORK.UISettings.prefabView.prefab.DestroyPrefabInstance(this.prefabInstance, -1);
					this.usedPrefab = prefab;
					this.prefabInstance = ORK.UISettings.prefabView.prefab.CreatePrefabInstance(
						this.usedPrefab != null ? this.usedPrefab : this.setting.prefab,
						this.setting.rotation, ref this.spawnIndex);
					// The existing background and camera are kept and only moved to the new
					// instance.
					if (this.backgroundInstance != null)
					{
						this.setting.Background.SetBackgroundPosition(this.backgroundInstance,
							this.prefabInstance.transform);
					}
					if (this.cameraInstance != null)
					{
						this.setting.Camera.SetCameraPosition(this.cameraInstance,
							this.setting.childObject.GetChild(this.prefabInstance.transform));
					}
				}
				else
				{
					this.usedPrefab = prefab;
				}
			}
		}
		
		/// <summary>
		/// Gets the prefab instance.
		/// </summary>
		public virtual GameObject PrefabInstance
		{
			get { return this.prefabInstance; }
		}
		
		/// <summary>
		/// Initializes this instance.
		/// Spawns the necessary objects.
		/// </summary>
		public virtual void Init()
		{
			// initialize only outside of editor
			if (Application.isPlaying == true)
			{
				// Each Init adds one use, and each Clear takes one away; objects are destroyed
				// only when the count reaches zero.
				this.viewCounter++;
				// spawn prefab
				if (this.prefabInstance == null)
				{
					// The instance falls back to the setting's prefab when no prefab has been set.
					this.prefabInstance = ORK.UISettings.prefabView.prefab.CreatePrefabInstance(
						this.usedPrefab != null ? this.usedPrefab : this.setting.prefab,
						this.setting.rotation, ref this.spawnIndex);
				}
				// The background and camera both need the spawned instance, so they are skipped if
				// spawning failed.
				if (this.prefabInstance != null)
				{
					// spawn background
					if (this.backgroundInstance == null)
					{
						this.backgroundInstance = this.setting.Background.CreateBackground(
							this.prefabInstance.transform);
					}
					// set texture
					if (this.renderTexture == null)
					{
						this.renderTexture = this.setting.Camera.CreateTexture();
					}
					if (this.renderTexture != null)
					{
						// Create is called on every Init so the GPU texture exists even when the
						// texture object is being reused.
						this.renderTexture.Create();
						// spawn camera
						if (this.cameraInstance == null)
						{
							// The camera is attached only when the texture exists, because it
							// renders into that texture.
							this.cameraInstance = this.setting.Camera.CreateCamera(
								this.prefabInstance.transform, this.renderTexture,
								this.setting.ownChildObject ? this.setting.childObject : null);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Clears this instance.
		/// Destroys the created objects.
		/// </summary>
		public virtual void Clear()
		{
			// destroy viewer only outside of editor
			if (this.viewCounter > 0)
			{
				// A Clear call without a matching Init does nothing, because the counter never
				// goes below zero.
				this.viewCounter--;
				if (this.viewCounter == 0)
				{
					// destroy prefab
					if (this.prefabInstance != null)
					{
						// The stored spawn index is passed to the destroy call and then reset to
						// -1 for the next spawn.
						ORK.UISettings.prefabView.prefab.DestroyPrefabInstance(this.prefabInstance, this.spawnIndex);
						this.spawnIndex = -1;
					}
					
					// destroy background
					if (this.backgroundInstance != null)
					{
						GameObject.DestroyImmediate(this.backgroundInstance);
					}
					
					// destroy camera
					if (this.cameraInstance != null)
					{
						GameObject.DestroyImmediate(this.cameraInstance);
					}
					
					// destroy texture
					if (this.renderTexture != null)
					{
						// The texture is handed back along with the camera's texture setting, and
						// the field is cleared so Init gets a new one.
						ORK.UISettings.prefabView.ReturnRenderTexture(this.setting.Camera.renderTexture,
							this.renderTexture);
						this.renderTexture = null;
					}
					
					// call clear
					if (this.clearCall != null)
					{
						// The callback runs only once, after everything else has been released,
						// and is cleared so a later Init and Clear cycle does not fire it again.
						this.clearCall();
						this.clearCall = null;
					}
				}
			}
		}
	}
}

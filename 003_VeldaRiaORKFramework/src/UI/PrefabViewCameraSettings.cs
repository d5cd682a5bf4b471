using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Prefab view camera settings.
	/// </summary>
	public class PrefabViewCameraSettings:Makinom.BaseData
	{
		[EditorHelp("Render Texture", "Select the render texture that will be used for viewing prefabs.\nA copy of the render texture will be created when the texture is being used.\nRequires a 'Render Texture' to be used.", "")]
		public RenderTexture renderTexture;
		[EditorHelp("Camera Prefab", "Select the prefab (with a camera) that will be used for showing prefabs.", "")]
		public Makinom.AssetSource<GameObject> prefab = new Makinom.AssetSource<GameObject>();
		[EditorHelp("Camera Offset", "The offset of the camera to the spawned prefab.", "")]
		public Vector3 offset = new Vector3(0, 0, 2);
		public LocalSpace localSpace = new LocalSpace();
		[EditorHelp("Look At Prefab", "The camera looks at the spawned prefab.", "")]
		public bool lookAt = true;
		[EditorHelp("Child Object", "The camera targets a child object of the prefab.", "")]
		[EditorCondition("lookAt", true)]
		[EditorEndCondition]
		public Makinom.ChildObjectSettings childObject = new Makinom.ChildObjectSettings();

		/// <summary>
		/// Upgrades the data based on the saved data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// Runs the base load first, then moves older saved "childName" data into childObject.
			base.SetData(data);

			this.childObject.Upgrade(data, "childName");
		}

		/// <summary>
		/// Creates the camera.
		/// </summary>
		/// <returns>The camera.</returns>
		/// <param name="target">Target.</param>
		/// <param name="texture">Texture.</param>
		/// <param name="ownChild">Own child.</param>
		public virtual GameObject CreateCamera(Transform target, RenderTexture texture, ChildObjectSettings ownChild)
		{
			GameObject prefab = this.prefab;

			if(prefab != null)
			{
				// A child setting passed by the caller overrides the camera's own, for both
				// placement and look-at target.
				target = ownChild != null?ownChild.GetChild(target):this.childObject.GetChild(target);

				GameObject instance = Makinom.UnityWrapper.Instantiate(prefab);
				
				// Positioned before LookAt so the rotation faces the target from the final offset
				// position.
				instance.transform.position = this.localSpace.GetOffsetPosition(target, this.offset);
				instance.transform.SetParent(ORK.UISettings.prefabView.Parent);

				if(this.lookAt)
				{
					instance.transform.LookAt(target);
				}

				Camera camera = instance.GetComponent<Camera>();
				// A prefab without a Camera on its root is still returned, but renders into
				// nothing.
				if(camera != null)
				{
					camera.targetTexture = texture;
				}

				return instance;
			}

			return null;
		}

		/// <summary>
		/// Sets the camera position.
		/// </summary>
		/// <returns>The camera position.</returns>
		/// <param name="prefabInstance">Prefab instance.</param>
		/// <param name="target">Target.</param>
		public virtual void SetCameraPosition(GameObject prefabInstance, Transform target)
		{ 
			// Only the position is updated; the rotation set by LookAt when the camera was created
			// is kept.
			prefabInstance.transform.position = this.localSpace.GetOffsetPosition(target, this.offset);
		}

		/// <summary>
		/// Creates a new render texture based on the settings.
		/// </summary>
		/// <returns>The texture.</returns>
		public virtual RenderTexture CreateTexture()
		{
			// Prefers a pooled copy of the configured texture; a new copy is made only when the
			// pool for it is empty.
			RenderTexture texture = ORK.UISettings.prefabView.GetRenderTexture(this.renderTexture);

			if(texture == null)
			{
				texture = new RenderTexture(this.renderTexture);
			}

			return texture;
		}
	}
}

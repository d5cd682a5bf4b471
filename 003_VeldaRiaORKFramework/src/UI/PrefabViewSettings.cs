/*
 * Groups the camera, prefab and background settings of the prefab view and holds the runtime state
 * they share. That state is a parent object for all spawned view objects, created on demand, and a
 * pool of render texture copies keyed by their source texture. A copy handed to
 * ReturnRenderTexture is released and queued, and GetRenderTexture later takes it out again; the
 * camera settings call it before creating a new copy.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Prefab view settings.
	/// </summary>
	public class PrefabViewSettings:Makinom.BaseData 
	{
		/// <summary>
		/// Filled on the first access of Parent; Unity's null check also treats a destroyed object
		/// as null, so a destroyed parent is created again on the next access.
		/// </summary>
		protected Transform parent;

		[EditorFoldout("Camera Settings", "Define the camera prefab and render texture that will be used for prefab view.")]
		[EditorEndFoldout]
		public PrefabViewCameraSettings camera = new PrefabViewCameraSettings();
		[EditorFoldout("Prefab Settings", "Define prefab-related settings, e.g. spawn position and offsets, components that should be disabled, etc.")]
		[EditorEndFoldout]
		public PrefabViewPrefabSettings prefab = new PrefabViewPrefabSettings();
		[EditorFoldout("Background Settings", "Optionally use a prefab to spawn as a background for the prefab view.")]
		[EditorEndFoldout]
		public PrefabViewBackgroundSettings background = new PrefabViewBackgroundSettings();

		/// <summary>
		/// The render textures.
		/// </summary>
		protected Dictionary<RenderTexture, Queue<RenderTexture>> renderTextures = new Dictionary<RenderTexture, Queue<RenderTexture>>();

		/// <summary>
		/// Gets the parent.
		/// </summary>
		/// <value>The parent.</value>
		public virtual Transform Parent
		{
			get
			{
				if(this.parent == null)
				{
					this.parent = new GameObject("_PrefabView").transform;
					// The new parent is nested under the transform of Maki.Handler.
					this.parent.SetParent(Maki.Handler.transform);
				}

				return this.parent;
			}
		}

		/// <summary>
		/// Gets the render texture.
		/// </summary>
		/// <returns>The render texture.</returns>
		/// <param name="texture">Texture.</param>
		public virtual RenderTexture GetRenderTexture(RenderTexture texture)
		{
			// Returns null when no texture is given, no pool exists for it yet, or its pool is
			// empty; the caller then has to create a new copy itself.
			if(texture != null && this.renderTextures.ContainsKey(texture) && this.renderTextures[texture].Count > 0)
			{
				return this.renderTextures[texture].Dequeue();
			}

			return null;
		}

		/// <summary>
		/// Returns a used render texture instance
		/// </summary>
		/// <returns>The render texture.</returns>
		/// <param name="texture">Texture.</param>
		/// <param name="instance">Instance.</param>
		public virtual void ReturnRenderTexture(RenderTexture texture, RenderTexture instance)
		{
			if(texture != null && instance != null)
			{
				// Release frees the copy's GPU memory before it is pooled; Unity creates that
				// memory again the next time the texture is used.
				instance.Release();

				// A queue is created for a source texture the first time one of its copies is
				// returned, so copies of different source textures never mix.
				if(!this.renderTextures.ContainsKey(texture))
				{
					this.renderTextures.Add(texture, new Queue<RenderTexture>());
				}

				this.renderTextures[texture].Enqueue(instance);
			}
		}
	}
}

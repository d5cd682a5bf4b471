/*
 * Spawns an optional background prefab for the prefab view and places it at an offset from a
 * target transform with a fixed Euler rotation. It then parents the background under the shared
 * prefab view parent and moves it onto the view layer defined in the shared prefab settings.
 * SetBackgroundPosition applies the same offset again, so a background can follow a target that
 * has moved since it was created.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Settings for prefab view backgrounds.
	/// </summary>
	public class PrefabViewBackgroundSettings:Makinom.BaseData
	{
		[EditorHelp("Background Prefab", "Select the prefab that will be used as background.", "")]
		public Makinom.AssetSource<GameObject> prefab = new Makinom.AssetSource<GameObject>();
		[EditorHelp("Background Offset", "The offset of the background prefab to the spawned prefab.", "")]
		[EditorCondition("prefab", null)]
		[EditorElseCondition]
		public Vector3 offset = new Vector3(0, 0, 0);
		/// <summary>
		/// Both CreateBackground and SetBackgroundPosition use this to turn offset into a position
		/// relative to the target, so the placement is the same at creation and on later updates.
		/// </summary>
		public LocalSpace localSpace = new LocalSpace();
		[EditorHelp("Rotation", "The rotation the background prefab will be spawned with.", "")]
		[EditorEndCondition]
		public Vector3 rotation = Vector3.zero;

		/// <summary>
		/// Creates the background.
		/// </summary>
		/// <returns>The instanciated prefab.</returns>
		/// <param name="target">Target.</param>
		public virtual GameObject CreateBackground(Transform target)
		{
			// The asset source is converted to a GameObject here; if no prefab is set the result
			// is null, no background is spawned and null is returned.
			GameObject prefab = this.prefab;

			if(prefab != null)
			{
				GameObject instance = Makinom.UnityWrapper.Instantiate(prefab);

				instance.transform.position = this.localSpace.GetOffsetPosition(target, this.offset);
				instance.transform.rotation = Quaternion.Euler(this.rotation);
				// SetParent without a second argument keeps the world position and rotation just
				// assigned, so the order of these steps does not move the background.
				instance.transform.SetParent(ORK.UISettings.prefabView.Parent);
				// The layer comes from the shared prefab settings rather than this class, so
				// backgrounds and spawned prefabs always end up on the same view layer.
				instance.layer = ORK.UISettings.prefabView.prefab.viewLayer;
				if(ORK.UISettings.prefabView.prefab.setChildLayers)
				{
					Transform[] children = instance.GetComponentsInChildren<Transform>();
					for(int i = 0; i < children.Length; i++)
					{
						children[i].gameObject.layer = ORK.UISettings.prefabView.prefab.viewLayer;
					}
				}

				return instance;
			}

			return null;
		}

		/// <summary>
		/// Sets the background position.
		/// </summary>
		/// <returns>The background position.</returns>
		/// <param name="prefabInstance">Prefab Instance.</param>
		/// <param name="target">Target.</param>
		public virtual void SetBackgroundPosition(GameObject prefabInstance, Transform target)
		{ 
			prefabInstance.transform.position = this.localSpace.GetOffsetPosition(target, this.offset);
		}
	}
}

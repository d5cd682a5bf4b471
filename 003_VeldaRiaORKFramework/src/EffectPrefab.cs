/*
 * Spawns a prefab and mounts it on a combatant's game object, and later destroys it in one of
 * three ways. Create returns null when the combatant has no game object or the prefab source
 * yields nothing. Auto destroy runs as a coroutine that waits autoDestroyAfter seconds and then
 * calls Destroy. Destroy either stops particle emission (handing destroyAfter to the particle
 * helper), destroys after a delay, or destroys immediately.
 */
using System.Collections;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Effect prefab.
	/// </summary>
	public class EffectPrefab : BaseData
	{
		[EditorHelp(
			"Prefab",
			"Select the selected prefab will be spawned.",
			""
		)]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
		
		public MountSettings mount = new MountSettings();

		[EditorHelp(
			"Auto Destroy",
			"Automatically destroy the prefab after a defined time.\n" +
			"If disabled, the prefab will be destroyed when the status effect is removed.\n" +
			"The 'Destroy After' time will still be used to wait before actually destroy the prefab, so total time is auto destroy time + destroy after time.",
			""
		)]
		[EditorSeparator]
		[EditorTitleLabel("Destroy Settings")]
		public bool autoDestroy = false;
		
		[EditorHelp(
			"Auto Destroy After (s)",
			"The time in seconds until the prefab will be destroyed automatically after spawning.\n" + 
			"This is used in combination with the 'Destroy After' time, " +
			"e.g. if you want to destroy the prefab automatically after 1 second but still want to fade out particles.",
			""
		)]
		[EditorCondition("autoDestroy", true)]
		[EditorEndCondition]
		[EditorIndent]
		[EditorLimit(0)]
		public float autoDestroyAfter = 1.0f;
		
		[EditorHelp(
			"Stop Particles",
			"Particles emitting from the prefab will stop emitting.\n" +
			"Use this option in combination with 'Destroy After' to fade out particle effects.",
			""
		)]
		public bool stopParticles = false;
		
		[EditorHelp(
			"Destroy After (s)",
			"The time in seconds until the prefab will be destroyed after the status effect ends or auto destroy time finished.",
			""
		)]
		[EditorLimit(0)]
		public float destroyAfter = 0;
		
		#region --- Functions ---
		
		/// <summary>
		/// Creates the prefab.
		/// </summary>
		/// <returns>Prefab Instance</returns>
		/// <param name="combatant">Combatant.</param>
		public GameObject Create(Combatant combatant)
		{
			GameObject prefabInstance = null;
			// Without a combatant game object there is nothing to mount to, so nothing is
			// instantiated and null is returned.
			if (combatant.GameObject != null)
			{
				GameObject source = (GameObject)this.prefab;
				if (source != null)
				{
					prefabInstance = UnityWrapper.Instantiate(source);
					if (prefabInstance != null)
					{
						// Mounting happens right after instantiation, so the returned instance is
						// already attached to the combatant's transform.
						this.mount.MountTo(combatant.GameObject.transform, prefabInstance.transform);
					}
				}
			}
			// The coroutine is started only for an instance that was actually created, so
			// AutoDestroy never receives null from this path.
			if (prefabInstance != null && this.autoDestroy == true)
			{
				Maki.StartCoroutine(this.AutoDestroy(prefabInstance));
			}
			return prefabInstance;
		}

		/// <summary>
		/// Auto Destroy
		/// </summary>
		/// <returns>Coroutine</returns>
		/// <param name="prefabInstance">Prefab instance.</param>
		public IEnumerator AutoDestroy(GameObject prefabInstance)
		{
			// Example: with autoDestroyAfter 1 and destroyAfter 0.5 and stopParticles off, the
			// instance is removed about 1.5 seconds after spawning.
			yield return new WaitForSeconds(this.autoDestroyAfter);
			this.Destroy(prefabInstance);
		}

		/// <summary>
		/// Destroy the specified prefab instance.
		/// </summary>
		/// <param name="prefabInstance">Prefab instance.</param>
		public void Destroy(GameObject prefabInstance)
		{
			if (prefabInstance != null)
			{
				// This branch takes priority over the delay checks below. When stopParticles is
				// on, only ComponentHelper.EmitParticles is called here, with destroyAfter, and
				// TransformHelper.Destroy is not called.
				if (this.stopParticles == true)
				{
					ComponentHelper.EmitParticles(
						prefabInstance, false, this.destroyAfter,
						ComponentScope.SELF_AND_CHILDREN);
				}
				else if (this.destroyAfter > 0)
				{
					TransformHelper.Destroy(prefabInstance, this.destroyAfter);
				}
				else
				{
					TransformHelper.Destroy(prefabInstance);
				}
			}
		}
		#endregion
	}
}

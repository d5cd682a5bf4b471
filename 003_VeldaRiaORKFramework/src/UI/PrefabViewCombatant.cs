using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Used by set portratis to display a <see cref="CombatantPrefabViewPortrait">prefab view</see>.
	/// </summary>
	public class PrefabViewCombatant : IPortrait
	{
		/// <summary>
		/// The <see cref="Combatant">combatant</see>.
		/// </summary>
		protected Combatant combatant;
		
		/// <summary>
		/// The setting of the prefab view.
		/// </summary>
		protected CombatantPrefabViewPortrait setting;
		
		/// <summary>
		/// The prefab view instance.
		/// </summary>
		protected CombatantPrefabViewInstance prefabViewInstance;
		
		/// <summary>
		/// Creates a new instance of <see cref="PrefabViewCombatant">PrefabViewCombatant</see>.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="setting">The <see cref="CombatantPrefabViewPortrait">PrefabViewPortrait setting</see>.</param>
		public PrefabViewCombatant(Combatant combatant, CombatantPrefabViewPortrait setting)
		{
			// Objects are only spawned when Init is called.
			this.combatant = combatant;
			this.setting = setting;
		}
		
		/// <summary>
		/// Gets the sprite.
		/// It is always <c>null</c> because a prefab view uses only textures.
		/// </summary>
		public virtual Sprite Sprite
		{
			// A prefab view shows its image only through Texture.
			get { return null; }
		}
		
		/// <summary>
		/// Gets the render texture.
		/// </summary>
		public virtual Texture Texture
		{
			// This reads the field rather than the PrefabView property, so it does not create an
			// instance and returns null before one exists.
			get { return this.prefabViewInstance != null ? this.prefabViewInstance.Texture : null; }
		}
		
		/// <summary>
		/// Gets the UI Elements Portrait.
		/// It's always <c>null</c> because the <see cref="CombatantPrefabViewPortrait">prefab view</see>
		/// is not supplied by the UI Elements System.
		/// </summary>
		public virtual BaseUIPortraitSettings UISystemPortrait
		{
			get { return null; }
		}
		
		/// <summary>
		/// Gets the prefab view.
		/// </summary>
		protected virtual CombatantPrefabViewInstance PrefabView
		{
			get
			{
				// The instance is created lazily the first time it is needed.
				if (this.prefabViewInstance == null)
				{
					this.prefabViewInstance = new CombatantPrefabViewInstance(this.setting);
				}
				return this.prefabViewInstance;
			}
		}
		
		/// <summary>
		/// Sets the prefab.
		/// </summary>
		/// <param name="prefab">The prefab.</param>
		public virtual void SetPrefab(GameObject prefab)
		{
			// A null prefab is ignored, so the current prefab stays in place.
			if (prefab != null)
			{
				this.PrefabView.SetPrefab(prefab);
				// The instance may be respawned when the prefab is set, so the viewers on the new
				// object have to be set up again.
				this.SetEquipmentViewers();
			}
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
				this.PrefabView.Init();
				// Viewers are set after Init because the instance is spawned there.
				this.SetEquipmentViewers();
			}
		}
		
		/// <summary>
		/// Sets the prefab things of the prefab instance.
		/// </summary>
		protected virtual void SetEquipmentViewers()
		{
			if (this.PrefabView.PrefabInstance != null)
			{
				// The search includes inactive children as well as the root itself.
				EquipmentViewer[] viewers = this.PrefabView.PrefabInstance.GetComponentsInChildren<EquipmentViewer>();
				if (viewers != null)
				{
					for (int i = 0; i < viewers.Length; i++)
					{
						if (viewers[i] != null)
						{
							viewers[i].IsPrefabViewPortrait = true;
							// The viewers are rooted at the portrait instance and bound to this
							// combatant, not to the combatant's scene object.
							viewers[i].Root = this.PrefabView.PrefabInstance.transform;
							viewers[i].IgnoreConditions = this.setting.ignoreEquipmentViewerConditions;
							viewers[i].Combatant = this.combatant;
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
			// destroy the viewer only outside of editor
			if (this.prefabViewInstance != null)
			{
				// The field check avoids creating an instance through the property just so it can
				// be cleared.
				this.PrefabView.Clear();
			}
		}
	}
}

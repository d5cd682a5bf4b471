using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Override the default portrait with a custom portrait type.
	/// </summary>
	public class TypePrefabViewPortrait : BaseData, IPortrait, IFoldoutInfo
	{
		#region variables
		/// <summary>
		/// The type of portrait.
		/// </summary>
		[EditorHelp("Portrait Type", "Select the portrait type of this portrait.\n" +
			"This portrait will be displayed when the selected portrait type is used in a dialogue.", "")]
		public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();
		/// <summary>
		/// Determins if a prefab view should be used.
		/// </summary>
		[EditorHelp("Use Prefab View", "View a spawned prefab as the portrait.", "")]
		public bool usePrefabView = false;
		/// <summary>
		/// The prefab that will be used.
		/// </summary>
		[EditorHelp("Prefab", "Select the prefab that will be used.", "")]
		[EditorCondition("setPrefab", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSource<GameObject> prefab;
		
		/// <summary>
		/// Override the default portrait with a custom prefab.
		/// </summary>
		[EditorHelp("Set Prefab", "Define a prefab that will be used instead of the actual prefab.", "")]
		[EditorCondition("usePrefabView", true)]
		[EditorDefaultValue(false)]
		public bool setPrefab = false;
		/// <summary>
		/// Set the rotation the prefab will be spawned with.
		/// </summary>
		[EditorHelp("Rotation", "The rotation the prefab will be spawned with.", "")]
		public Vector3 rotation = Vector3.zero;
		/// <summary>
		/// Determines if another child object will be used.
		/// </summary>
		[EditorHelp("Own Child Object", "Use a different child object than defined in the default prefab view portrait settings", "")]
		public bool ownChildObject = false;
		/// <summary>
		/// Specify a child object for the camera to target at.
		/// </summary>
		[EditorHelp("Child Object", "The camera targets a child object of the prefab.", "")]
		[EditorCondition("ownChildObject", true)]
		[EditorEndCondition()]
		public ChildObjectSettings childObject = new ChildObjectSettings();

		/// <summary>
		/// The own camera settings for this portrait.
		/// - ownCamera is enabled.
		/// </summary>
		[EditorCondition("ownCamera", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public PrefabViewCameraSettings camera;
		/// <summary>
		/// The own background settings for this portrait.
		/// - ownBackground is enabled.
		/// </summary>
		[EditorCondition("ownBackground", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public PrefabViewBackgroundSettings background;

		/// <summary>
		/// Determines if own camera settings will be used.
		/// </summary>
		[EditorHelp("Own Camera Settings", "This portrait overrides the default camera settings defined in the prefab view settings.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Camera Settings")]
		public bool ownCamera = false;
		/// <summary>
		/// Determines if own background settings will be used.
		/// </summary>
		[EditorHelp("Own Background", "This portrait overrides the default background settings defined in the prefab view settings.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Background Settings")]
		public bool ownBackground = false;
		
		/// <summary>
		/// The static portrait.
		/// - usePrefabView is disabled.
		/// </summary>
		[EditorElseCondition()]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public Portrait portrait;
		#endregion

		#region methods
		/// <summary>
		/// After the base load, older saved data holding a plain child name under "childName" is
		/// moved into the child object settings, so the base data must be loaded first.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			this.childObject.Upgrade(data, "childName");
		}

		/// <summary>
		/// The editor foldout shows the selected portrait type, so entries in a list can be told
		/// apart.
		/// </summary>
		public virtual string GetFoldoutInfo()
		{
			return this.portraitType.ToString();
		}
		#endregion

		#region variables
		/// <summary>
		/// Created on first use through PrefabView and kept until Clear; stays null while the
		/// prefab view is unused.
		/// </summary>
		protected PrefabViewInstance prefabViewInstance = null;
		#endregion

		#region properties

		/// <summary>
		/// A prefab view renders to a texture, so it never has a sprite.
		/// </summary>
		public virtual Sprite Sprite
		{
			get
			{
				if (this.usePrefabView == true)
				{
					return null;
				}
				return this.portrait.Sprite;
			}
		}
		/// <summary>
		/// Null until the prefab view instance has been created, e.g. before Init ran or outside
		/// play mode.
		/// </summary>
		public virtual Texture Texture
		{
			get
			{
				if (this.usePrefabView == true)
				{
					return (this.prefabViewInstance != null ? this.prefabViewInstance.Texture : null);
				}
				return this.portrait.Texture;
			}
		}
		/// <summary>
		/// A prefab view gives no UI system portrait; only the static portrait does.
		/// </summary>
		public virtual BaseUIPortraitSettings UISystemPortrait
		{
			get
			{
				if (this.usePrefabView == true)
				{
					return null;
				}
				return this.portrait.UISystemPortrait;
			}
		}

		/// <summary>
		/// Gets the camera settings.
		/// </summary>
		public PrefabViewCameraSettings Camera
		{
			get
			{
				// Falls back to the global prefab view settings unless this portrait overrides
				// them.
				return (this.ownCamera == true ? this.camera : ORK.UISettings.prefabView.camera);
			}
		}
		/// <summary>
		/// Gets the background settings.
		/// </summary>
		public PrefabViewBackgroundSettings Background
		{
			get
			{
				// Falls back to the global prefab view settings unless this portrait overrides
				// them.
				return (this.ownBackground == true ? this.background : ORK.UISettings.prefabView.background);
			}
		}

		/// <summary>
		/// Determines if the prefab can be set.
		/// </summary>
		public bool CanSetPrefab
		{
			get
			{
				// True only when a prefab view is used and no fixed prefab is set, so a prefab
				// given at runtime may replace it.
				return this.usePrefabView == true && this.setPrefab == false;
			}
		}

		/// <summary>
		/// Gets the prefab view instance;
		/// </summary>
		public PrefabViewInstance PrefabView
		{
			get
			{
				if (this.prefabViewInstance == null)
				{
					// Created lazily, so portraits that never show a prefab view never build one.
					this.prefabViewInstance = new PrefabViewInstance(this);
				}
				return this.prefabViewInstance;
			}
		}
		#endregion

		#region functions

		/// <summary>
		/// Sets the prefab.
		/// </summary>
		/// <param name="prefab">The prefab.</param>
		public void SetPrefab(GameObject prefab)
		{
			// A fixed prefab set in the settings wins, so runtime prefabs are ignored then; a null
			// prefab is ignored too.
			if (this.usePrefabView == true && this.setPrefab == false && prefab != null)
			{
				this.PrefabView.SetPrefab(prefab);
			}
		}
		#endregion

		#region overrides

		public virtual void Init()
		{
			// Only builds the view while the game is playing, so the editor never spawns prefabs.
			if (this.usePrefabView == true && Application.isPlaying == true)
			{
				this.PrefabView.Init();
			}
		}
		public virtual void Clear()
		{
			// Checks the field rather than the property, so clearing never creates an instance
			// just to clear it.
			if (this.usePrefabView == true && this.prefabViewInstance != null)
			{
				this.PrefabView.Clear();
			}
		}
		#endregion

		#region static functions

		/// <summary>
		/// Upgrades old portrait data into a list of type portraits.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="usePortraitName">The key of the setting enabling the portrait.</param>
		/// <param name="portraitName">The key of the portrait data.</param>
		/// <returns>The upgraded portraits.</returns>
		public static TypePrefabViewPortrait[] UpgradeData(DataObject data, string usePortraitName, string portraitName)
		{
			// Old data only had a bool switch and a single portrait; without the switch key there
			// is nothing to upgrade.
			if (data.Contains<bool>(usePortraitName))
			{
				bool usePortrait = false;
				data.Get(usePortraitName, ref usePortrait);
				if (usePortrait == true)
				{
					DataObject portraitData = data.GetFile(portraitName);
					if (data != null)
					{
						// The old single portrait becomes a list of one entry with the default
						// portrait type.
						var portraits = new TypePrefabViewPortrait[1];
						portraits[0] = new TypePrefabViewPortrait();
						portraits[0].SetData(portraitData);
						return portraits;
					}
				}
			}
			// An empty array, not null, so callers can always loop over the result.
			return new TypePrefabViewPortrait[0];
		}

		/// <summary>
		/// Gets the portrait matching a portrait type.
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		/// <param name="portrait">The available portraits.</param>
		/// <returns>The matching portrait, or null if none is found.</returns>
		public static TypePrefabViewPortrait GetPortrait(PortraitTypeAsset portraitType, TypePrefabViewPortrait[] portrait)
		{
			// The first entry whose type matches wins; later entries of the same type are never
			// returned.
			if (portrait != null)
			{
				for (int i = 0; i < portrait.Length; i++)
				{
					if (portrait[i].portraitType.Is(portraitType))
					{
						return portrait[i];
					}
				}
			}
			return null;
		}
		#endregion
	}
}

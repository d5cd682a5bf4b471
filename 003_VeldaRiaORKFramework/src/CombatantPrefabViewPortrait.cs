/*
 * Describes one dialogue portrait of a combatant, tied to a portrait type, that shows either a
 * fixed portrait or the rendered texture of a spawned prefab. In prefab view mode the sprite and
 * UI system portrait are null, and the texture comes from a CombatantPrefabViewInstance that
 * SetPrefab or Init creates on first use. Clear acts only once that instance exists. Camera and
 * background settings fall back to the shared ORK prefab view settings unless this portrait
 * overrides them. Static helpers pick a portrait by type and turn a stored flag-and-file entry
 * into an array.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	public class CombatantPrefabViewPortrait : BaseData, IPortrait, IFoldoutInfo
	{
		[EditorHelp("Portrait Type", "Select the portrait type of this portrait.\n" +
		                            "This portrait will be displayed when the selected portrait type is used in a dialogue.")]
		public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();

		[EditorHelp("Use Prefab View", "View a spawned prefab as the portrait.")]
		public bool usePrefabView = false;

		[EditorHelp("Set Prefab", "Define a prefab that will be used instead of the actual prefab.")]
		[EditorCondition("usePrefabView", true)]
		[EditorDefaultValue(false)]
		public bool setPrefab = false;

		[EditorHelp("Ignore Viewer Conditions", "Ignore the display conditions of equipment viewers on the portrait prefab, i.e. always display the equipment.")]
		public bool ignoreEquipmentViewerConditions = false;

		[EditorHelp("Prefab", "Select the prefab that will be used.")]
		[EditorCondition("setPrefab", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSource<GameObject> prefab;

		[EditorHelp("Rotation", "The rotation the prefab will be spawned with.")]
		public Vector3 rotation = Vector3.zero;

		[EditorHelp("Own Child Object", "Use a different child object than defined in the default prefab view portrait settings")]
		public bool ownChildObject = false;

		[EditorHelp("Child Object", "The camera targets a child object of the prefab.")]
		[EditorCondition("ownChildObject", true), EditorEndCondition]
		public ChildObjectSettings childObject = new ChildObjectSettings();

		[EditorHelp("Own Camera Settings", "This portrait overrides the default camera settings defined in the prefab view settings.")]
		[EditorSeparator]
		[EditorTitleLabel("Camera Settings")]
		public bool ownCamera = false;

		[EditorCondition("ownCamera", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public PrefabViewCameraSettings camera;

		[EditorHelp("Own Background", "This portrait overrides the default background settings defined in the prefab view settings.")]
		[EditorSeparator]
		[EditorTitleLabel("Background Settings")]
		public bool ownBackground = false;

		[EditorCondition("ownBackground", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public PrefabViewBackgroundSettings background;

		/// <summary>
		/// Supplies Sprite, Texture and UISystemPortrait whenever usePrefabView is false.
		/// </summary>
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public Portrait portrait;


		/// <summary>
		/// Created lazily through PrefabView and shared by SetPrefab, Init, Clear and Texture.
		/// </summary>
		protected CombatantPrefabViewInstance prefabViewInstance;

		public CombatantPrefabViewPortrait()
		{
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Runs after base.SetData so the regular fields are loaded first; childObject then
			// gets to read the 'childName' entry from the same data.
			childObject.Upgrade(data, "childName");
		}

		public virtual string GetFoldoutInfo()
		{
			return portraitType.ToString();
		}

		public virtual Sprite Sprite
		{
			get
			{
				return usePrefabView ? null : portrait.Sprite;
			}
		}

		public virtual Texture Texture
		{
			get
			{
				if (usePrefabView)
				{
					// Reads the field rather than PrefabView, so before SetPrefab or Init has
					// created the instance this yields null instead of creating one.
					return prefabViewInstance != null ? prefabViewInstance.Texture : null;
				}
				else
				{
					return portrait.Texture;
				}
			}
		}

		public virtual BaseUIPortraitSettings UISystemPortrait
		{
			get
			{
				return usePrefabView ? null : portrait.UISystemPortrait;
			}
		}

		public PrefabViewCameraSettings Camera
		{
			get
			{
				// Without an override, the camera settings come from ORK.UISettings.prefabView;
				// Background below follows the same rule.
				return ownCamera ? camera : ORK.UISettings.prefabView.camera;
			}
		}

		public PrefabViewBackgroundSettings Background
		{
			get
			{
				return ownBackground ? background : ORK.UISettings.prefabView.background;
			}
		}

		public bool CanSetPrefab
		{
			get
			{
				// True only when the prefab view should take a prefab from outside because no
				// fixed prefab is set; SetPrefab applies the same test.
				return usePrefabView && !setPrefab;
			}
		}

		private CombatantPrefabViewInstance PrefabView
		{
			get
			{
				if (prefabViewInstance == null)
				{
					prefabViewInstance = new CombatantPrefabViewInstance(this);
				}

				return prefabViewInstance;
			}
		}

		public void SetPrefab(GameObject prefab)
		{
			// A null prefab is ignored, which leaves any existing view untouched.
			if (this.usePrefabView
			    && !this.setPrefab
			    && prefab != null)
			{
				PrefabView.SetPrefab(prefab);
			}
		}

		public virtual void Init()
		{
			// Outside play mode nothing is initialised, so editor use never creates an instance
			// here.
			if (usePrefabView
			    && Application.isPlaying)
			{
				PrefabView.Init();
			}
		}

		public virtual void Clear()
		{
			// Checking the field first stops the lazy PrefabView from creating an instance only to
			// clear it.
			if (usePrefabView
			    && prefabViewInstance != null)
			{
				PrefabView.Clear();
			}
		}

		public static TypePrefabViewPortrait[] UpgradeData(DataObject data,
			string usePortraitName, string portraitName)
		{
			// If the stored flag is true and the file under portraitName exists, the result is a
			// one-element array loaded from that file. A missing flag, a false flag or a missing
			// file each give an empty array, never null.
			if (data.Contains<bool>(usePortraitName))
			{
				var use = false;
				data.Get(usePortraitName, ref use);

				if (use)
				{
					var so = data.GetFile(portraitName);

					if (so != null)
					{
						var result = new TypePrefabViewPortrait[] {new TypePrefabViewPortrait()};
						result[0].SetData(so);
						return result;
					}
				}
			}

			return new TypePrefabViewPortrait[] {};
		}

		public static CombatantPrefabViewPortrait GetPortrait(PortraitTypeAsset portraitType,
			CombatantPrefabViewPortrait[] portrait)
		{
			if (portrait != null)
			{
				for (var i = 0; i < portrait.Length; i++)
				{
					// The first entry whose type matches wins; a null array or no match returns
					// null.
					if (portrait[i].portraitType.Is(portraitType))
					{
						return portrait[i];
					}
				}
			}

			return null;
		}
	}
}

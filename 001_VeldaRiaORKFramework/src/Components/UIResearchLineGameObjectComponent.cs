using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Implementation of a research tree line using the active state of game objects to show the connection state.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/Research/UI Research Line (Game Object)")]
	public class UIResearchLineGameObjectComponent : BaseUIResearchLineComponent
	{
		/// <summary>
		/// Defines the settings of the <see cref="UIResearchLineGameObjectComponent"/> component.
		/// It is accessed via user scripts with <see cref="UIResearchLineGameObjectComponent.settings"/>.
		/// </summary>
		[Serializable]
		public class Settings : BaseData
		{
			/// <summary>
			/// Select the game object for the unresearched state.
			/// </summary>
			[EditorHelp("Unresearched Object", "The game object that will be enabled when the target button's research item is not yet researched.\nThe other game objects will be disabled.")]
			[EditorInfo(allowSceneObjects = true)]
			public GameObject gameObjectUnresearched;
			
			/// <summary>
			/// Select the game object for the researchable state.
			/// </summary>
			[EditorHelp("Researchable Object", "The game object that will be enabled when the target button's research item can be researched but hasn't been researched yet.\nThe other game objects will be disabled.")]
			[EditorInfo(allowSceneObjects = true)]
			public GameObject gameObjectResearchable;

			/// <summary>
			/// Select the game object for the in research state.
			/// </summary>
			[EditorHelp("In Research Object", "The game object that will be enabled when the target button's research item is currently in research.\nThe other game objects will be disabled.")]
			[EditorInfo(allowSceneObjects = true)]
			public GameObject gameObjectInResearch;
			
			/// <summary>
			/// Select the game object for the researched state.
			/// </summary>
			[EditorHelp("Researched Object", "The game object that will be enabled when the target button's research item has been researched at least once.\nThe other game objects will be disabled.")]
			[EditorInfo(allowSceneObjects = true)]
			public GameObject gameObjectResearched;
			
			/// <summary>
			/// Disables all game objects except the specified one.
			/// The others will be disabled if they are not null.
			/// </summary>
			/// <param name="active">Active.</param>
			public virtual void DisableAllExcept(GameObject active)
			{
				// The chosen object is enabled first; a null argument leaves all four objects
				// disabled.
				if(active != null)
				{
					active.SetActive(true);
				}
				// Each object is compared by reference, so the same object assigned to two states
				// stays enabled when either state is active.
				if(this.gameObjectUnresearched != active && this.gameObjectUnresearched != null)
				{
					this.gameObjectUnresearched.SetActive(false);
				}
				if(this.gameObjectResearchable != active && this.gameObjectResearchable != null)
				{
					this.gameObjectResearchable.SetActive(false);
				}
				if(this.gameObjectInResearch != active && this.gameObjectInResearch != null)
				{
					this.gameObjectInResearch.SetActive(false);
				}
				if(this.gameObjectResearched != active && this.gameObjectResearched != null)
				{
					this.gameObjectResearched.SetActive(false);
				}
			}
		}
		
		#region public members
		/// <summary>
		/// The used component settings.
		/// </summary>
		[NonSerialized]
		public Settings settings = new Settings();
		#endregion
		
		/// <summary>
		/// Updates the research tree line.
		/// </summary>
		public override void UpdateLine()
		{
			// Without a target button or research item the line keeps whatever objects were last
			// enabled; hiding it is handled by CheckButtons.
			if(this.baseSettings.buttonTarget != null && this.baseSettings.buttonTarget.ResearchItem != null)
			{
				// Researched takes priority over the display type, so an item researched at least
				// once always shows the researched object even if it can be researched again.
				if(this.baseSettings.buttonTarget.ResearchItem.HasBeenResearched())
				{
					settings.DisableAllExcept(settings.gameObjectResearched);
				}
				else
				{
					ResearchDisplayType displayType = this.baseSettings.buttonTarget.ResearchItem.GetResearchDisplayType();
					// Any display type other than InResearch or Show falls through to the
					// unresearched object.
					if(ResearchDisplayType.InResearch == displayType)
					{
						settings.DisableAllExcept(settings.gameObjectInResearch);
					}
					else if(ResearchDisplayType.Show == displayType)
					{
						settings.DisableAllExcept(settings.gameObjectResearchable);
					}
					else
					{
						settings.DisableAllExcept(settings.gameObjectUnresearched);
					}
				}
			}
		}

		#region ISerializationCallbackReceiver implementation
		/// <summary>
		/// Called before serialization by Unity.
		/// </summary>
		public override void OnBeforeSerialize()
		{
			base.OnBeforeSerialize();
			// Settings are stored in their own data file on the component, since the settings
			// field itself is not serialized by Unity.
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings");
		}

		/// <summary>
		/// Called after deserialization by Unity.
		/// </summary>
		public override void OnAfterDeserialize()
		{
			// The base settings are restored first so the shared button references are set before
			// this component's settings.
			base.OnAfterDeserialize();
			if(this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				// Cleared after loading so the stored data isn't held alongside the live settings.
				this.serialize_setting = null;
			}
		}
		#endregion
		
		#region serialization
		[SerializeField] [HideInInspector] protected ComponentDataFile serialize_setting;
		#endregion
	}
}

using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Base component for visual representations of a connection between two research tree nodes.
	/// </summary>
	public abstract class BaseUIResearchLineComponent : MonoBehaviour, ISerializationCallbackReceiver
	{
		/// <summary>
		/// The base settings shared by all research tree line implementations.
		/// </summary>
		[Serializable]
		public class BaseSettings : BaseData
		{
			/// <summary>
			/// Select the research item button the line points to.
			/// </summary>
			[EditorHelp("Target Research Item Button", "Select the 'UI Research Item Button Input' component that is the target of this line.\nThe button's research item define's the line's state.\nIf the button's game object is disabled (e.g. due to the research item not being displayed), the line will be disabled as well.")]
			[EditorInfo(allowSceneObjects = true)]
			[EditorSeparator]
			public UIResearchItemButtonInput buttonTarget;
			
			/// <summary>
			/// Select the research item button that points to the target.
			/// </summary>
			[EditorHelp("Source Research Item Button", "Select the 'UI Research Item Button Input' component that is the source of this line.\nIf the button's game object is disabled (e.g. due to the research item not being displayed), the line will be disabled as well.")]
			[EditorInfo(allowSceneObjects = true)]
			public UIResearchItemButtonInput buttonSource;
		}
		
		#region public members
		/// <summary>
		/// The base settings are used by all 'UI Research Line' component implementations.
		/// </summary>
		[NonSerialized]
		public BaseSettings baseSettings = new BaseSettings();
		#endregion
		
		/// <summary>
		/// Lines subscribe to both buttons so any content change on either end updates their
		/// visibility and state.
		/// </summary>
		protected virtual void Awake()
		{
			if(this.baseSettings.buttonTarget != null)
			{
				this.baseSettings.buttonTarget.StateChanged += CheckButtons;
			}
			if(this.baseSettings.buttonSource != null)
			{
				this.baseSettings.buttonSource.StateChanged += CheckButtons;
			}
			// Called once so the line matches the buttons' current state before any change event.
			CheckButtons();
		}
			
		/// <summary>
		/// Updates the research tree line.
		/// </summary>
		public abstract void UpdateLine();

		/// <summary>
		/// Creates the line in the editor.
		/// </summary>
		public virtual void EditorCreateLine()
		{
			//populate via class overrides
		}
		
		/// <summary>
		/// Determines whether the research line component is connected in the editor by returning whether the target and source buttons are correctly setup.
		/// </summary>
		/// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
		public virtual bool EditorIsValid()
		{
			// Only checks that both buttons are assigned, not that they hold research items.
			return this.baseSettings.buttonTarget != null && this.baseSettings.buttonSource != null;
		}

		/// <summary>
		/// Checks the buttons and hides this game object if one is inactive in the scene.
		/// Otherwise, calls <see cref="UpdateLine"/> and shows this game object.
		/// </summary>
		public virtual void CheckButtons()
		{
			// activeSelf is checked, so a button hidden through a disabled parent still counts as
			// shown.
			if(this.baseSettings.buttonTarget == null || !this.baseSettings.buttonTarget.gameObject.activeSelf ||
			   this.baseSettings.buttonTarget.ResearchItem == null || this.baseSettings.buttonSource == null ||
			   !this.baseSettings.buttonSource.gameObject.activeSelf)
			{
				// The state isn't updated while hidden; it refreshes when the line is shown again.
				base.gameObject.SetActive(false);
			}
			else
			{
				// The line is updated before it's enabled so it never shows a stale state.
				UpdateLine();
				base.gameObject.SetActive(true);
			}
		}

		#region ISerializationCallbackReceiver implementation
		/// <summary>
		/// Called before serialization by Unity.
		/// </summary>
		public virtual void OnBeforeSerialize()
		{
			// Base settings are written to their own data file; derived components store theirs
			// separately after calling this.
			this.serialize_baseSetting = this.baseSettings.GetData().GetComponentDataFile("settings");
		}

		/// <summary>
		/// Called after deserialization by Unity.
		/// </summary>
		public virtual void OnAfterDeserialize()
		{
			if(this.serialize_baseSetting != null)
			{
				this.baseSettings.SetData(this.serialize_baseSetting.ToDataObject());
				// Cleared after loading so the stored data is applied only once.
				this.serialize_baseSetting = null;
			}
		}
		#endregion
		
		#region serialization
		[SerializeField] [HideInInspector] protected ComponentDataFile serialize_baseSetting;
		#endregion
	}
}

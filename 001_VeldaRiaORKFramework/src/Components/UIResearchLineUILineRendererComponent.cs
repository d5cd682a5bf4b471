using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Implementation of a research tree line using the <see cref="UILineRendererComponent"/> component.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/Research/UI Research Line (UI Line Renderer)")]
	public class UIResearchLineUILineRendererComponent : BaseUIResearchLineComponent
	{
		/// <summary>
		/// Defines the settings of the <see cref="UIResearchLineUILineRendererComponent"/> component.
		/// It is accessed via user scripts with <see cref="UIResearchLineUILineRendererComponent.settings"/>.
		/// </summary>
		[Serializable]
		public class Settings : BaseData
		{
			/// <summary>
			/// Select to UI LineRenderer component that will display the line.
			/// </summary>
			[EditorHelp("UI Line Renderer", "Select the 'UI Line Renderer' component that displays the line.")]
			[EditorInfo(allowSceneObjects = true)]
			public UILineRendererComponent lineRenderer;

			/// <summary>
			/// The unresearched color.
			/// </summary>
			[EditorHelp("Unresearched Color", "The color used when the target button's research item is not yet researched.")]
			[EditorSeparator]
			public Color colorUnresearched = Color.black;

			/// <summary>
			/// The researchable color.
			/// </summary>
			[EditorHelp("Researchable Color", "The color used when the target button's research item can be researched but hasn't been researched yet.")]
			public Color colorResearchable = Color.grey;

			/// <summary>
			/// The in research color.
			/// </summary>
			[EditorHelp("In Research Color", "The color used when the target button's research item is currently in research.")]
			public Color colorInResearch = Color.magenta;

			/// <summary>
			/// The researched color.
			/// </summary>
			[EditorHelp("Researched Color", "The color used when the target button's research item has been researched at least once.")]
			public Color colorResearched = Color.yellow;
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
			// Nothing changes when any reference is missing; the line keeps its last colour.
			if(this.settings.lineRenderer != null && this.baseSettings.buttonTarget != null &&
			   this.baseSettings.buttonTarget.ResearchItem != null)
			{
				// Researched wins over the display type, same order as the game object line.
				if(this.baseSettings.buttonTarget.ResearchItem.HasBeenResearched())
				{
					this.settings.lineRenderer.color = this.settings.colorResearched;
				}
				else
				{
					ResearchDisplayType displayType = this.baseSettings.buttonTarget.ResearchItem.GetResearchDisplayType();
					if(ResearchDisplayType.InResearch == displayType)
					{
						this.settings.lineRenderer.color = this.settings.colorInResearch;
					}
					else if(ResearchDisplayType.Show == displayType)
					{
						this.settings.lineRenderer.color = this.settings.colorResearchable;
					}
					else
					{
						// Any display type other than InResearch or Show uses the unresearched
						// colour.
						this.settings.lineRenderer.color = this.settings.colorUnresearched;
					}
				}
			}
		}

		/// <summary>
		/// Creates the line in the editor.
		/// </summary>
		public override void EditorCreateLine()
		{
			if(this.settings.lineRenderer != null && this.baseSettings.buttonTarget != null &&
			   this.baseSettings.buttonSource != null)
			{
				// Places this object at the midpoint between the buttons; e.g. buttons 200 units
				// apart put it 100 units from each.
				transform.position = Vector3.MoveTowards(this.baseSettings.buttonTarget.transform.position,
				                                         this.baseSettings.buttonSource.transform.position,
				                                         Vector3.Distance(this.baseSettings.buttonTarget.transform.position, 
				                                                          this.baseSettings.buttonSource.transform.position) / 2f);
				// Points are given in this object's local units and as one continuous line,
				// matching the two local points set below.
				this.settings.lineRenderer.RelativeSize = false;
				this.settings.lineRenderer.LineList = false;
				// Both points are converted to local space after the move, so the line runs from
				// source to target centred on this object.
				this.settings.lineRenderer.Points = new Vector2[]
				{
					this.transform.InverseTransformPoint(this.baseSettings.buttonSource.transform.position),
					this.transform.InverseTransformPoint(this.baseSettings.buttonTarget.transform.position)
				};
			}
		}

		#region ISerializationCallbackReceiver implementation
		/// <summary>
		/// Called before serialization by Unity.
		/// </summary>
		public override void OnBeforeSerialize()
		{
			base.OnBeforeSerialize();
			// Settings are written to a separate data file because the settings field is excluded
			// from Unity serialization.
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings");
		}

		/// <summary>
		/// Called after deserialization by Unity.
		/// </summary>
		public override void OnAfterDeserialize()
		{
			base.OnAfterDeserialize();
			if(this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				// Cleared once applied so later loads only react to freshly written data.
				this.serialize_setting = null;
			}
		}
		#endregion
		
		#region serialization
		[SerializeField] [HideInInspector] protected ComponentDataFile serialize_setting;
		#endregion
	}
}

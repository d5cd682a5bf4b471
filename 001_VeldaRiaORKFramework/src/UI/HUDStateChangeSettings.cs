using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The HUD state change settings.
	/// </summary>
	[Serializable]
	public class HUDStateChangeSettings : BaseData
	{
		/// <summary>
		/// The normal state's game object.
		/// </summary>
		[EditorTitleLabelAttribute("Normal State"),
		EditorHelp("Game Object", "Select the game object that will be enabled when this state is active." +
			"\nIf the state is inactive, this game object will be disabled."),
		EditorInfo(allowSceneObjects = true)]
		public GameObject gameObject = null;
		/// <summary>
		/// The highlighted state's game object.
		/// </summary>
		[EditorTitleLabelAttribute("Highlighted State"),
		EditorHelp("Game Object", "Select the game object that will be enabled when this state is active." +
			"\nIf the state is inactive, this game object will be disabled."),
		EditorInfo(allowSceneObjects = true), EditorSeparator]
		public GameObject highlightedGameObject = null;
		/// <summary>
		/// Use color - Normal state.
		/// </summary>
		[EditorHelp("Use Color", "Change the color of the UI's game objects." +
			"\nRequires a 'UI Color Changer' component on the UI's game object or a child object (e.g. a spawned prefab).")]
		public bool useColor = false;
		/// <summary>
		/// The color - Normal state.
		/// </summary>
		[EditorHelp("Color", "The color used when this state is active.", ""),
		EditorCondition("useColor", true), EditorIndent, EditorEndCondition]
		public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		/// <summary>
		/// Use color - Highlighted state.
		/// </summary>
		[EditorHelp("Use Color", "Change the color of the UI's game objects." +
			"\nRequires a 'UI Color Changer' component on the UI's game object or a child object (e.g. a spawned prefab).")]
		public bool useHighlightedColor = false;
		/// <summary>
		/// The color - Highlighted state.
		/// </summary>
		[EditorHelp("Color", "The color used when this state is active.", ""),
		EditorCondition("useHighlightedColor", true), EditorIndent, EditorEndCondition]
		public Color highlightedColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		/// <summary>
		/// Set the state to enabled.
		/// </summary>
		/// <param name="isHighlighted">If set to <c>true</c> the object is highlighted.</param>
		/// <param name="colorChangers">The UI color changers.</param>
		public virtual void Enable(bool isHighlighted, List<UIColorChanger> colorChangers)
		{
			// Only one of the normal and highlighted objects is left active. The inactive one is
			// turned off before the other is turned on.
			if (isHighlighted == true)
			{
				// The activeSelf checks skip redundant SetActive calls. Either object may be null.
				if (this.gameObject != null && this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive(false);
				}
				if (this.highlightedGameObject != null && this.highlightedGameObject.activeSelf == false)
				{
					this.highlightedGameObject.SetActive(true);
				}

				if (this.useHighlightedColor == true)
				{
					// colorChangers must not be null when a color is used. Null entries in the
					// list are skipped.
					for (int i = 0; i < colorChangers.Count; i++)
					{
						if (colorChangers[i] != null)
						{
							colorChangers[i].SetHighlightColor(this.highlightedColor);
						}
					}
				}
			}
			else
			{
				if (this.highlightedGameObject != null && this.highlightedGameObject.activeSelf == true)
				{
					this.highlightedGameObject.SetActive(false);
				}
				if (this.gameObject != null && this.gameObject.activeSelf == false)
				{
					this.gameObject.SetActive(true);
				}

				if (this.useColor == true)
				{
					// The normal color also goes through SetHighlightColor, so both states feed
					// the same changer call.
					for (int i = 0; i < colorChangers.Count; i++)
					{
						if (colorChangers[i] != null)
						{
							colorChangers[i].SetHighlightColor(this.color);
						}
					}
				}
			}
		}

		/// <summary>
		/// Set the state to disabled.
		/// </summary>
		public virtual void Disable()
		{
			// Hides both state objects with no color change, so the last applied color stays on
			// the changers.
			if (this.gameObject != null && this.gameObject.activeSelf == true)
			{
				this.gameObject.SetActive(false);
			}
			if (this.highlightedGameObject != null && this.highlightedGameObject.activeSelf == true)
			{
				this.highlightedGameObject.SetActive(false);
			}
		}
	}
}

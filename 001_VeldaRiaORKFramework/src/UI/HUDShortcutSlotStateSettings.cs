namespace VeldaRia.ORKFramework.UI
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using VeldaRia.Makinom.Components;
	
	#region shortcut slot
	/// <summary>
	/// Shortcut slot state settings.
	/// </summary>
	public class HUDShortcutSlotStateSettings : BaseData
	{
		#region create & destroy
		/// <summary>
		/// Creates a new instance of <see cref="HUDShortcutSlotStateSettings"/>.
		/// </summary>
		public HUDShortcutSlotStateSettings()
		{
			
		}
		#endregion

		#region public methods
		/// <summary>
		/// Enable the game object.
		/// </summary>
		/// <param name="isHighlighted">Bool <c>true</c> if is highlighted otherwise <c>false</c>.</param>
		/// <param name="colorChangers">Color changers.</param>
		public virtual void Enable(bool isHighlighted, List<UIColorChanger> colorChangers)
		{
			// A highlighted slot shows only the highlighted object and hides the normal one; a
			// plain slot does the reverse. The activeSelf checks make SetActive run only when the
			// state actually changes.
			if(isHighlighted == true)
			{
				if(this.gameObject != null && this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive(false);
				}
				
				if(this.highlightedGameObject != null && this.highlightedGameObject.activeSelf == false)
				{
					this.highlightedGameObject.SetActive(true);
				}

				// set color
				if(this.useHighlightedColor == true)
				{
					// colorChangers must not be null when a color is used; null entries inside the
					// list are skipped. An empty list leaves all colors unchanged.
					for(int i = 0; i < colorChangers.Count; i++)
					{
						if(colorChangers[i] != null)
						{
							colorChangers[i].SetHighlightColor(this.highlightedColor);
						}
					}
				}
			}
			else
			{
				// Either object may be left unassigned. A null object is skipped, so a state made
				// of color alone still works.
				if(this.highlightedGameObject != null && this.highlightedGameObject.activeSelf == true)
				{
					this.highlightedGameObject.SetActive(false);
				}
				
				if(this.gameObject != null && this.gameObject.activeSelf == false)
				{
					this.gameObject.SetActive(true);
				}

				// set color
				if(this.useColor == true)
				{
					// Both the normal and highlighted colors go through SetHighlightColor. Only
					// the color passed in differs between the two states.
					for(int i = 0; i < colorChangers.Count; i++)
					{
						if(colorChangers[i] != null)
						{
							colorChangers[i].SetHighlightColor(this.color);
						}
					}
				}
			}
		}

		/// <summary>
		/// Disable the game object.
		/// </summary>
		public virtual void Disable()
		{
			// Disable hides both state objects whatever the current state is. Colors are not reset
			// here, so the next Enable call sets them again.
			if(this.gameObject != null && this.gameObject.activeSelf == true)
			{
				this.gameObject.SetActive(false);
			}
			
			if(this.highlightedGameObject != null && this.highlightedGameObject.activeSelf == true)
			{
				this.highlightedGameObject.SetActive(false);
			}
		}
		#endregion
		
		#region fields

		// normal
		/// The normal state game object.
		[EditorHelp("Game Object", "Select the game object that will be enabled when this state is active.\n" +
				"If the state is inactive, this game object will be disabled.")]
		[EditorInfo(allowSceneObjects = true)]
		[EditorTitleLabel("Normal State")]
		public GameObject gameObject = null;
		
		// highlighted
		/// The highlighted state game object.
		[EditorHelp("Game Object", "Select the game object that will be enabled when this state is active.\n" +
				"If the state is inactive, this game object will be disabled.")]
		[EditorInfo(allowSceneObjects = true)]
		[EditorSeparator]
		[EditorTitleLabel("Highlighted State")]
		public GameObject highlightedGameObject = null;
		
		// color
		/// <summary>
		/// Indicates if the color of the game object will be changed, using UI Color Changler.
		/// </summary>
		[EditorHelp("Use Color", "Change the color of the slot's game objects.\n" +
		            "Requires a 'UI Color Changer' component on the slot's game object or a child object (e.g. the spawned shortcut prefab).")]
		public bool useColor = false;
		/// <summary>
		/// The color used when this state is active.
		/// </summary>
		[EditorHelp("Color", "The color used when this state is active.", "")]
		[EditorIndent]
		[EditorCondition("useColor", true)]
		[EditorEndCondition]
		public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		// highlighted color
		/// <summary>
		/// Indicates if the highlighted color of the game object will be changed, using UI Color Changler.
		/// </summary>
		[EditorHelp("Use Color", "Change the color of the slot's game objects.\n" +
		            "Requires a 'UI Color Changer' component on the slot's game object or a child object (e.g. the spawned shortcut prefab).")]
		public bool useHighlightedColor = false;
		/// <summary>
		/// The highlighted color used when this state is active.
		/// </summary>
		[EditorHelp("Color", "The color used when this state is active.", "")]
		[EditorIndent]
		[EditorCondition("useHighlightedColor", true)]
		[EditorEndCondition]
		public Color highlightedColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		#endregion
	}
	#endregion
}

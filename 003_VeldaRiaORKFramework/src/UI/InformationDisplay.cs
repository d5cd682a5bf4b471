/*
 * Holds one or more information pages shown in a UI box and can refresh the shown page on a
 * real-time interval. CheckAutoUpdate is meant to be polled. It redraws the chosen page at most
 * once per updateEvery seconds, and loading new data through SetData resets the timer.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Information display.
	/// </summary>
	public class InformationDisplay : BaseData
	{
		#region runtimefields
		/// <summary>
		/// Real time at which the next auto update is due. Negative infinity makes the first check
		/// fire at once.
		/// </summary>
		protected float updateTimestamp = float.NegativeInfinity;
		#endregion
		
		#region editorfields
		#region information display
		// select box
		[EditorHelp("UI Box", "Select the UI box used to display the information.", "")]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		
		// auto update
		[EditorHelp("Auto Update", "Automatically update the text every X seconds.\n" +
			"E.g. use this option when displaying changing values or the game time via text codes.", ""),
		EditorSeparator]
		public bool autoUpdate = false;
		
		// update every
		[EditorHelp("Update Every (s)", "The time in seconds between updates to the text.\n" +
			"This is due to the text displaying game time or data text codes."),
		EditorIndent, EditorLimit(0), EditorCondition("autoUpdate", true), EditorEndCondition]
		public float updateEvery = 0.1f;
		
		// display settings
		public InformationUpdateSettings updateSettings =  new InformationUpdateSettings();
		
		// page change
		[EditorFoldout("Page Change Keys", "Optionally use input keys to change between pages."),
		EditorEndFoldout]
		public PageKeys pageKeys = new PageKeys();
		
		// page content
		[EditorArray("Add Page", "Adds an information page.", "",
			"Remove", "Removes this information page.", "",
			isMove = true, isCopy = true, noRemoveCount = 1, foldout = true,
        	foldoutText = new string[]{"Information Page", "Set the title and content of this information page.", ""})]
		public InformationPage[] page = new InformationPage[]{new InformationPage()};
		#endregion
		#endregion
		
		#region constructors
		/// <summary>
		/// Initializes a new instance of the InformationDisplay class.
		/// </summary>
		public InformationDisplay()
		{
		}
		#endregion
		
		#region methods
		#region standardmethods
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Clears the timer so new settings take effect on the next check.
			this.updateTimestamp = float.NegativeInfinity;
		}
		#endregion
		#region normalmethods
		/// <summary>
		/// Returns true whenever an update interval has elapsed. It still returns true when no page
		/// was drawn because the index is out of range or the box is inactive.
		/// </summary>
		public virtual bool CheckAutoUpdate(int index, IUIBox box, object hudUser = null)
		{
			if(this.autoUpdate)
			{
				if(this.updateTimestamp <= Time.realtimeSinceStartup)
				{
					// Worked example: with updateEvery 0.1 and a real time of 5.0, the next update
					// is due at 5.1. An interval of 0 refreshes on every call.
					this.updateTimestamp = Time.realtimeSinceStartup + this.updateEvery;
					if(index >= 0 && index < this.page.Length
						&& UIBoxSetting.IsActive(box))
					{
						// The typewriter is blocked during the redraw so the refreshed text
						// appears at once, then the box's own setting is restored.
						bool bc = box.BlockTypewriter;
						box.BlockTypewriter = true;
						this.page[index].SetContent(box, hudUser);
						box.BlockTypewriter = bc;
					}
					return true;
				}
			}
			return false;
		}
		#endregion
		#endregion
	}
}

/*
 * Holds the timing and reset options read by the status value changed state: how long a value
 * stays changed, how close together changes must be to combine, and whether the last values reset
 * when the state ends. The editor limits both times to 0 seconds or more.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Changed state settings of status values.
	/// </summary>
	public class StatusValueChangedStateSettings : BaseData
	{
		#region Fields
		[EditorHelp("Changed State Duration (s)", "Define the time in seconds for status values to remain in changed state after a change was done to them.\nThe changed state of a status value can be checked in combatant status conditions.")]
		[EditorLimit(0.0f)]
		public float changedStateDuration = 3.0f;
		/// <summary>
		/// The gap is measured between consecutive changes, so a steady stream of changes each less
		/// than 1 s apart keeps combining indefinitely.
		/// </summary>
		[EditorHelp("Combined Timeout (s)", "Define the time in seconds for status value changes to be considered as part of combined changes.\nCombined changes add multiple status value changes together to display the total changes.\nIf the time between two changes exceeds this timeout, the combined change will reset (to the new change value).")] 
		[EditorLimit(0.0f)] [EditorSeparator] [EditorTitleLabel("Last Change Values")]
		public float lastCombinedChangeTimeout = 1.0f;
		[EditorHelp("Auto Reset Combined", "Automatically reset the last combined change value when the changed state reset.\nI.e. the last combined change value is set to 0 after the 'Changed State Duration'.")]
		public bool autoResetCombined = false;
		[EditorHelp("Auto Reset Single", "Automatically reset the last change value (not combind) when the changed state reset.\nI.e. the last change value is set to 0 after the 'Changed State Duration'.")]
		public bool autoResetSingle = false;
		#endregion
		#region Constructors
		public StatusValueChangedStateSettings()
		{
		}
		#endregion
	}
}

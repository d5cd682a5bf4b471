/*
 * Unity input manager search: checks the configured input manager entries in order and reports the
 * first active one as a new setting built from that entry's data. Axis entries match on any
 * non-zero value, and the others match on a button press this frame.
 */
namespace VeldaRia.ORKFramework
{
	using Makinom;
	using UnityEngine;
	
	
	[EditorSettingInfo("Unity Input Manager", "Searches inputs from the Unity input manager.")]
	public class UnityInputManagerInputSearchType: BaseInputSearchType 
	{
		[EditorArray("Add Input", "Adds an input to check.", "", "Remove", "Removes this input.", "", foldout = true, foldoutText = new string[] { "Input", "Define the used input.", "" }, isMove = true, isCopy = true)]
		public UnityInputManagerInputIDKeySetting[] input = new UnityInputManagerInputIDKeySetting[0];

		public override string ToString()
		{
			return "Unity Input Manager";
		}

		public override BaseInputIDKeySetting FindInput()
		{
			// Axis entries are polled every frame when any are configured; otherwise the list is
			// only scanned on a key-down frame.
			if (Input.anyKeyDown || this.HasJoypadAxis())
			{
				for (int i = 0; i < this.input.Length; i++)
				{
					if (this.input[i].isJoypadAxis)
					{
						// Raw values are read while time is stopped (timeScale 0), and smoothed
						// values otherwise.
						float axis = (Time.timeScale == 0f) ? Input.GetAxisRaw(this.input[i].keyName)
							: Input.GetAxis(this.input[i].keyName);
						// Any non-zero value matches, negative as well as positive.
						if (axis != 0f)
						{
							// A new setting is filled from the entry's data, so the configured
							// entry itself is never returned.
							UnityInputManagerInputIDKeySetting setting = new UnityInputManagerInputIDKeySetting();
							setting.SetData(this.input[i].GetData());
							return setting;
						}
					}
					else if (Input.GetButtonDown(this.input[i].keyName))
					{
						UnityInputManagerInputIDKeySetting setting = new UnityInputManagerInputIDKeySetting();
						setting.SetData(this.input[i].GetData());
						return setting;
					}
				}
			}
			return null;
		}

		private bool HasJoypadAxis()
		{
			for (int i = 0; i < this.input.Length; i++)
			{
				if (this.input[i].isJoypadAxis)
				{
					return true;
				}
			}
			return false;
		}
	}
}

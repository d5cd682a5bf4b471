/*
 * Touch input search: counts touches that began this frame and reports that count as a touch
 * binding when it is within the finger limit.
 */
namespace VeldaRia.ORKFramework
{
	using Makinom;
	using UnityEngine;
	
	
	[EditorSettingInfo("Touch", "Searches inputs from touches.")]
	public class TouchInputSearchType: BaseInputSearchType
	{
		[EditorHelpAttribute("Max Finger Count", "Define the maximum number of fingers that will be checked.")]
		[EditorLimit(1)]
		public int maxFingerCount = 5;

		public override string ToString()
		{
			return "Touch";
		}

		public override BaseInputIDKeySetting FindInput()
		{
			if (Input.touches.Length > 0)
			{
				int touchCount = 0;
				for (int i = 0; i < Input.touches.Length; i++)
				{
					// Only touches in the Began phase count, so fingers already resting on the
					// screen are ignored.
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						touchCount++;
					}
				}
				// E.g. with maxFingerCount 2, three fingers landing together give a count of 3 and
				// return null, while two give a two-finger binding.
				if (touchCount > 0 && touchCount <= this.maxFingerCount)
				{
					TouchInputIDKeySetting setting = new TouchInputIDKeySetting();
					setting.touchCount = touchCount;
					return setting;
				}
			}
			return null;
		}
	}
}

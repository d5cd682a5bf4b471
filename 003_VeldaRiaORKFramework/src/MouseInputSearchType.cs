/*
 * Mouse input search: reports a press of an enabled mouse button as a mouse binding, checking left
 * (0), right (1) and middle (2) in that order.
 */
namespace VeldaRia.ORKFramework
{
	using Makinom;
	using UnityEngine;
	
	
	[EditorSettingInfo("Mouse", "Searches inputs from mouse buttons.")]
	public class MouseInputSearchType: BaseInputSearchType
	{
		[EditorHelpAttribute("Left Click", "Use clicking with the left mouse button.", "")]
		public bool leftClick = false;
		[EditorHelpAttribute("Middle Click", "Use clicking with the middle mouse button.", "")]
		public bool middleClick = false;
		[EditorHelpAttribute("Right Click", "Use clicking with the right mouse button.", "")]
		public bool rightClick = false;
		
		
		public override string ToString()
		{
			return "Mouse";
		}
		
		public override BaseInputIDKeySetting FindInput()
		{
			// With all three flags off, nothing is ever found; with left and right both enabled
			// and pressed in the same frame, left wins because it is checked first.
			if (Input.anyKeyDown)
			{
				if (this.leftClick && Input.GetMouseButtonDown(0))
				{
					MouseInputIDKeySetting setting = new MouseInputIDKeySetting();
					setting.mouseButton = 0;
					return setting;
				}
				else if (this.rightClick && Input.GetMouseButtonDown(1))
				{
					MouseInputIDKeySetting setting = new MouseInputIDKeySetting();
					setting.mouseButton = 1;
					return setting;
				}
				else if (this.middleClick && Input.GetMouseButtonDown(2))
				{
					MouseInputIDKeySetting setting = new MouseInputIDKeySetting();
					setting.mouseButton = 2;
					return setting;
				}
			}
			return null;
		}
	}
}

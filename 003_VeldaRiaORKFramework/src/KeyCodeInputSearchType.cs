/*
 * Key code input search: on a frame with a key pressed down, it reports the first pressed,
 * non-excluded KeyCode as a key code binding that uses it as the positive key.
 */
namespace VeldaRia.ORKFramework
{
	using Makinom;
	using UnityEngine;
	
	
	[EditorSettingInfo("Key Code", "Searches inputs by 'Key Code', e.g. for keyboard or joypad button input in the legacy input system.")]
	public class KeyCodeInputSearchType: BaseInputSearchType
	{
		[EditorHelp("Exlude Key Code", "Define the key code that will be excluded.", "")]
		[EditorArray("Add Excluded Key Code", "Adds a key code that will be excluded from being recognized.", "", "Remove", "Removes the key code.", "", isHorizontal = true)]
		public KeyCode[] excluded = new KeyCode[0];
		
		
		public override string ToString()
		{
			return "Key Code";
		}
		
		public override BaseInputIDKeySetting FindInput()
		{
			// Without a key-down this frame, the enum is not scanned at all.
			if (Input.anyKeyDown)
			{
				// Values are checked in enum value order, so when two keys are pressed together
				// the earlier value wins.
				foreach (KeyCode keyCode in System.Enum.GetValues(typeof(KeyCode)))
				{
					if (Input.GetKeyDown(keyCode) && IsAllowed(keyCode))
                    {
                        KeyCodeInputIDKeySetting keySetting = new KeyCodeInputIDKeySetting();
                        keySetting.positiveKey = keyCode;
                        return keySetting;
                    }
                }
			}
			return null;
		}

		/// <summary>
		/// Linear scan of the excluded list, where an empty list allows every key; e.g. excluding
		/// Escape makes an Escape press return null unless another allowed key is down too.
		/// </summary>
		public virtual bool IsAllowed(KeyCode keyCode)
		{
			for (int i = 0; i < this.excluded.Length; i++)
			{
				if (this.excluded[i] == keyCode)
				{
					return false;
				}
			}
			return true;
		}
	}
}

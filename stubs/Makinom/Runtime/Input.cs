// Stand-in for the base framework (VeldaRia.Makinom): input keys. An input key has a binding
// (key code, mouse button, touch, Unity input manager axis) and can be rebound per input ID;
// its button state is read from the Unity stand-in's Input.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// An input key, stored in an input key asset.
	/// </summary>
	public class InputKey : BaseLanguageData
	{
		/// <summary>
		/// The default binding.
		/// </summary>
		public BaseInputIDKeySetting binding = new NoneInputIDKeySetting();

		private Dictionary<int, BaseInputIDKeySetting> rebinds = new Dictionary<int, BaseInputIDKeySetting>();

		public InputKey()
		{
		}

		public InputKey(string name) : base(name)
		{
		}

		/// <summary>
		/// True when the key of an input key asset is pressed for an input ID.
		/// </summary>
		public static bool GetButton(InputKeyAsset asset, int inputID)
		{
			return asset != null && asset.Settings.GetButton(inputID);
		}

		/// <summary>
		/// True when the key of an input key asset is pressed.
		/// </summary>
		public static bool GetButton(InputKeyAsset asset)
		{
			return InputKey.GetButton(asset, Maki.Control.InputID);
		}

		/// <summary>
		/// True when the key is pressed for an input ID.
		/// </summary>
		public bool GetButton(int inputID)
		{
			BaseInputIDKeySetting current = this.GetBinding(inputID);
			return current != null && current.GetButton();
		}

		/// <summary>
		/// The binding used for an input ID (the rebind, or the default binding).
		/// </summary>
		public BaseInputIDKeySetting GetBinding(int inputID)
		{
			BaseInputIDKeySetting rebind;
			return this.rebinds.TryGetValue(inputID, out rebind) ? rebind : this.binding;
		}

		/// <summary>
		/// Rebinds the key for an input ID; a null binding removes the rebind.
		/// </summary>
		public void Rebind(int inputID, BaseInputIDKeySetting newBinding)
		{
			if(newBinding == null)
			{
				this.rebinds.Remove(inputID);
			}
			else
			{
				this.rebinds[inputID] = newBinding;
			}
		}

		/// <summary>
		/// True when a binding is the binding of this key for an input ID (-1: any input ID).
		/// </summary>
		public bool IsInput(int inputID, BaseInputIDKeySetting other)
		{
			if(inputID < 0)
			{
				if(this.binding != null && this.binding.IsInput(-1, other))
				{
					return true;
				}
				foreach(BaseInputIDKeySetting rebind in this.rebinds.Values)
				{
					if(rebind.IsInput(-1, other))
					{
						return true;
					}
				}
				return false;
			}
			BaseInputIDKeySetting current = this.GetBinding(inputID);
			return current != null && current.IsInput(-1, other);
		}

		/// <summary>
		/// The text of the key's binding for an input ID.
		/// </summary>
		public string GetInputInfo(int inputID)
		{
			BaseInputIDKeySetting current = this.GetBinding(inputID);
			return current != null ? current.GetInputInfo() : "";
		}

		/// <summary>
		/// Stores the rebinds.
		/// </summary>
		public DataObject SaveRebind()
		{
			DataObject data = new DataObject();
			foreach(KeyValuePair<int, BaseInputIDKeySetting> pair in this.rebinds)
			{
				data.Set(pair.Key.ToString(), pair.Value.SaveGame());
			}
			return data;
		}

		/// <summary>
		/// Loads stored rebinds.
		/// </summary>
		public void LoadRebind(DataObject data)
		{
			this.rebinds.Clear();
			if(data != null)
			{
				foreach(string key in data.Keys)
				{
					int inputID;
					BaseInputIDKeySetting rebind = BaseInputIDKeySetting.Load(data.GetFile(key));
					if(int.TryParse(key, out inputID) && rebind != null)
					{
						this.rebinds[inputID] = rebind;
					}
				}
			}
		}
	}

	/// <summary>
	/// The asset of an input key.
	/// </summary>
	public class InputKeyAsset : MakinomGenericAsset<InputKey>
	{
	}

	/// <summary>
	/// The input keys of the project.
	/// </summary>
	public class InputKeysHandler
	{
		private List<InputKey> keys = new List<InputKey>();

		/// <summary>
		/// The number of input keys.
		/// </summary>
		public int Count
		{
			get { return this.keys.Count; }
		}

		/// <summary>
		/// The input key at an index, or null.
		/// </summary>
		public InputKey Get(int index)
		{
			return index >= 0 && index < this.keys.Count ? this.keys[index] : null;
		}

		/// <summary>
		/// Adds an input key of the project.
		/// </summary>
		public void Add(InputKey key)
		{
			if(key != null && !this.keys.Contains(key))
			{
				this.keys.Add(key);
			}
		}

		/// <summary>
		/// Takes the input keys of a project.
		/// </summary>
		public void Load(MakinomProjectAsset project)
		{
			this.keys.Clear();
			if(project != null)
			{
				List<InputKeyAsset> assets = project.GetAssets<InputKeyAsset>();
				for(int i = 0; i < assets.Count; i++)
				{
					this.Add(assets[i].Settings);
				}
			}
		}

		/// <summary>
		/// Resets Unity's input axes.
		/// </summary>
		public void ResetInputAxes(bool resetUnityInput)
		{
			if(resetUnityInput)
			{
				Input.ResetInputAxes();
			}
		}
	}

	public static partial class Maki
	{
		private static InputKeysHandler inputKeys = new InputKeysHandler();

		/// <summary>
		/// The input keys of the project.
		/// </summary>
		public static InputKeysHandler InputKeys
		{
			get { return Maki.inputKeys; }
		}
	}

	/// <summary>
	/// Base of an input key's binding.
	/// </summary>
	public abstract class BaseInputIDKeySetting : BaseTypeData
	{
		/// <summary>
		/// True while the binding is pressed.
		/// </summary>
		public abstract bool GetButton();

		/// <summary>
		/// The text of the binding.
		/// </summary>
		public abstract string GetInputInfo();

		/// <summary>
		/// True when another binding is the same input (inputID is not used by bindings).
		/// </summary>
		public virtual bool IsInput(int inputID, BaseInputIDKeySetting other)
		{
			return other != null && other.GetType() == this.GetType() && other.GetInputInfo() == this.GetInputInfo();
		}

		/// <summary>
		/// Stores the binding with its type.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = this.GetData();
			data.Set(BaseData.TypeKey, this.GetType().FullName);
			return data;
		}

		/// <summary>
		/// Creates a binding from stored data, or null.
		/// </summary>
		public static BaseInputIDKeySetting Load(DataObject data)
		{
			string typeName = null;
			if(data != null && data.Get(BaseData.TypeKey, ref typeName))
			{
				Type type = typeof(BaseInputIDKeySetting).Assembly.GetType(typeName);
				if(type != null && typeof(BaseInputIDKeySetting).IsAssignableFrom(type))
				{
					BaseInputIDKeySetting setting = (BaseInputIDKeySetting)Activator.CreateInstance(type);
					setting.SetData(data);
					return setting;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// No binding, never pressed.
	/// </summary>
	public class NoneInputIDKeySetting : BaseInputIDKeySetting
	{
		public override bool GetButton()
		{
			return false;
		}

		public override string GetInputInfo()
		{
			return "";
		}
	}

	/// <summary>
	/// A key code binding.
	/// </summary>
	public class KeyCodeInputIDKeySetting : BaseInputIDKeySetting
	{
		/// <summary>
		/// The key.
		/// </summary>
		public KeyCode positiveKey = KeyCode.None;

		public override bool GetButton()
		{
			return this.positiveKey != KeyCode.None && Input.GetKey(this.positiveKey);
		}

		public override string GetInputInfo()
		{
			return this.positiveKey.ToString();
		}
	}

	/// <summary>
	/// A mouse button binding.
	/// </summary>
	public class MouseInputIDKeySetting : BaseInputIDKeySetting
	{
		/// <summary>
		/// The mouse button.
		/// </summary>
		public int mouseButton = 0;

		public override bool GetButton()
		{
			return Input.GetMouseButton(this.mouseButton);
		}

		public override string GetInputInfo()
		{
			return "Mouse " + this.mouseButton;
		}
	}

	/// <summary>
	/// A touch binding (a number of touches).
	/// </summary>
	public class TouchInputIDKeySetting : BaseInputIDKeySetting
	{
		/// <summary>
		/// The number of touches.
		/// </summary>
		public int touchCount = 1;

		public override bool GetButton()
		{
			return Input.touchCount == this.touchCount;
		}

		public override string GetInputInfo()
		{
			return "Touch " + this.touchCount;
		}
	}

	/// <summary>
	/// A binding to an axis or button of Unity's input manager.
	/// </summary>
	public class UnityInputManagerInputIDKeySetting : BaseInputIDKeySetting
	{
		/// <summary>
		/// The name of the input manager's axis or button.
		/// </summary>
		public string keyName = "";

		/// <summary>
		/// The input is a joypad axis (pressed while the axis is not 0).
		/// </summary>
		public bool isJoypadAxis = false;

		public override bool GetButton()
		{
			if(string.IsNullOrEmpty(this.keyName))
			{
				return false;
			}
			return this.isJoypadAxis ? Input.GetAxisRaw(this.keyName) != 0 : Input.GetButton(this.keyName);
		}

		public override string GetInputInfo()
		{
			return this.keyName;
		}
	}


	/// <summary>
	/// An input key with the UI sound played when it is used.
	/// </summary>
	public class AudioInputSelection : BaseData
	{
		/// <summary>
		/// The input key.
		/// </summary>
		public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// The UI sound played.
		/// </summary>
		public UIBoxAudioType audioType = UIBoxAudioType.None;

		private bool blocked = false;

		public AudioInputSelection()
		{
		}

		public AudioInputSelection(UIBoxAudioType audioType)
		{
			this.audioType = audioType;
		}

		/// <summary>
		/// True when the key is pressed (for the global input ID), plays the UI sound; a reset
		/// input waits for the key's release.
		/// </summary>
		public bool GetButton()
		{
			return this.GetButton(Maki.Control.InputID);
		}

		/// <summary>
		/// True when the key is pressed for an input ID, plays the UI sound.
		/// </summary>
		public bool GetButton(int inputID)
		{
			bool pressed = this.GetButtonSilent(inputID);
			if(pressed)
			{
				this.PlayClip();
			}
			return pressed;
		}

		/// <summary>
		/// True when the key is pressed for a box's input ID, plays the box's UI sound.
		/// </summary>
		public bool GetButton(IUIBox origin)
		{
			return this.GetButton(origin, origin != null ? origin.InputID : Maki.Control.InputID);
		}

		/// <summary>
		/// True when the key is pressed for an input ID, plays the box's UI sound.
		/// </summary>
		public bool GetButton(IUIBox origin, int inputID)
		{
			bool pressed = this.GetButtonSilent(inputID);
			if(pressed)
			{
				this.PlayClip(origin);
			}
			return pressed;
		}

		/// <summary>
		/// True when the key is pressed (for the global input ID), without a sound.
		/// </summary>
		public bool GetButtonSilent()
		{
			return this.GetButtonSilent(Maki.Control.InputID);
		}

		/// <summary>
		/// True when the key is pressed for an input ID, without a sound; a reset input waits for
		/// the key's release.
		/// </summary>
		public bool GetButtonSilent(int inputID)
		{
			bool pressed = InputKey.GetButton(this.inputKey.StoredAsset, inputID);
			if(this.blocked)
			{
				this.blocked = pressed;
				return false;
			}
			return pressed;
		}

		/// <summary>
		/// Ignores the key until it was released.
		/// </summary>
		public void ResetInput()
		{
			this.blocked = true;
		}

		/// <summary>
		/// Plays the UI sound.
		/// </summary>
		public void PlayClip()
		{
			UIAudioSelection.Play(this.audioType);
		}

		/// <summary>
		/// Plays the UI sound of a UI box (its own audio when it has one).
		/// </summary>
		public void PlayClip(IUIBox box)
		{
			if(box != null && box.BoxSettings != null)
			{
				box.BoxSettings.Audio.Play(this.audioType);
			}
			else
			{
				UIAudioSelection.Play(this.audioType);
			}
		}
	}

	/// <summary>
	/// A UI sound.
	/// </summary>
	public class UIAudioSelection : BaseData
	{
		/// <summary>
		/// The UI sound played.
		/// </summary>
		public UIBoxAudioType audioType = UIBoxAudioType.None;

		/// <summary>
		/// Plays the UI sound.
		/// </summary>
		public void PlayClip()
		{
			UIAudioSelection.Play(this.audioType);
		}

		/// <summary>
		/// Plays a UI sound of the UI boxes' audio.
		/// </summary>
		public static void Play(UIBoxAudioType type)
		{
			Maki.UIBoxes.audio.Play(type);
		}
	}

	/// <summary>
	/// An axis from two input keys or a Unity input manager axis.
	/// </summary>
	public class AxisControl : BaseData
	{
		/// <summary>
		/// The key of the positive direction.
		/// </summary>
		public AudioInputSelection nextKey = new AudioInputSelection();

		/// <summary>
		/// The key of the negative direction.
		/// </summary>
		public AudioInputSelection previousKey = new AudioInputSelection();

		/// <summary>
		/// The axis value: 1, -1 or 0; a reset waits for the keys' release.
		/// </summary>
		public float GetAxis(bool reset)
		{
			float value = this.nextKey.GetButton() ? 1 : (this.previousKey.GetButton() ? -1 : 0);
			if(reset && value != 0)
			{
				this.nextKey.ResetInput();
				this.previousKey.ResetInput();
			}
			return value;
		}

		/// <summary>
		/// True when a key of the axis is pressed.
		/// </summary>
		public bool HasInput()
		{
			return this.nextKey.GetButtonSilent() || this.previousKey.GetButtonSilent();
		}
	}

	/// <summary>
	/// Mouse or touch interaction: a click (mouse button) at a screen position.
	/// </summary>
	public class MouseTouchControl : BaseData
	{
		/// <summary>
		/// The control is used.
		/// </summary>
		public bool Active = true;

		/// <summary>
		/// The mouse button.
		/// </summary>
		public int mouseButton = 0;

		public MouseTouchControl()
		{
		}

		public MouseTouchControl(bool active)
		{
			this.Active = active;
		}

		/// <summary>
		/// True when the mouse button went down this frame; the position is set to the mouse position.
		/// </summary>
		public bool Interacted(ref Vector3 position)
		{
			if(this.Active && Input.GetMouseButtonDown(this.mouseButton))
			{
				position = Input.mousePosition;
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when the mouse button went down this frame; the position is set to the mouse position.
		/// </summary>
		public bool Interacted(ref Vector2 position)
		{
			Vector3 value = position;
			if(this.Interacted(ref value))
			{
				position = value;
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Which time is used in pause.
	/// </summary>
	public enum InPauseMode
	{
		Auto, Scaled, Unscaled
	}

	/// <summary>
	/// A rebinding's callback with the new binding (null when cancelled).
	/// </summary>
	public delegate void InputRebindCallback(BaseInputIDKeySetting newBinding);

	/// <summary>
	/// What happens when a new binding is already used by another key.
	/// </summary>
	public enum InputRebindSameType
	{
		Keep, Switch, NoneInput
	}
}

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The UI sound played with an input.
	/// </summary>
	public enum UIBoxAudioType
	{
		None, Cursor, Move, Input, Accept, Cancel, Select, Selection, ChoiceChar, Fail
	}
}

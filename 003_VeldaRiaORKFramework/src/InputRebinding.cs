/*
 * Runs an interactive input rebinding session, and also applies, resets, saves and loads rebound
 * inputs for the input keys. Start records the key, input ID, current binding and callback, saves
 * the UI focus state and optionally opens an info dialogue. Tick must then be called each frame:
 * it either cancels on the cancel key or asks the configured searches, in order, for a new input.
 * A found input is handed to the callback once, and then Stop closes the dialogue and restores
 * focus; on cancel, Stop hands the callback null instead. Rebind applies a chosen binding to a key
 * and settles clashes with other keys according to the same-input setting.
 */
namespace VeldaRia.ORKFramework
{
	using Makinom;
	using Makinom.UI;
	using UnityEngine;
	
	
	public class InputRebinding: BaseData, IUIBoxControl
	{
		[EditorHelp("Rebind Same Input", "Select what happens when rebinding an input key to an input already used by another input key:\n" +
            "- Keep: The other input key keeps it's current input.\n" +
            "- None Input: The other input key will be set to use a 'None' input origin.\n" +
            "- Switch: The other input key will use the current input of the changing input key.")]
		public InputRebindSameType rebindSameType = InputRebindSameType.Keep;
		[EditorFoldout("Cancel Key", "The input key used to cancel input rebinding.")]
		[EditorEndFoldout]
		public AudioInputSelection cancelInput = new AudioInputSelection();
		[EditorFoldout("Bind Audio", "Select which audio clip of the UI box will be played when binding an input key to an input.", "")]
		[EditorEndFoldout]
		public UIAudioSelection bindAudio = new UIAudioSelection();
		[EditorCondition("showRebindDialogue", true)]
		[EditorHelp("UI Box", "The UI box used to display the rebind info.", "")]
		[EditorAutoInit]
		public UIBoxLayoutSelection box;
		[EditorHelp("Show Rebind Dialogue", "Show an information dialogue while selecting an input for rebinding.")]
		[EditorFoldout("Rebind Info Dialogue", "Optionally display an information dialogue while selecting an input for rebinding.\nThe focus will be blocked during this.")]
		public bool showRebindDialogue = false;
		[EditorHelp("Show Title", "Display a title in the title content of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		[EditorCondition("useTitle", true)]
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Input Text Codes:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<input> = input information (e.g. 'Space' for space key)")]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("RebindTitle")]
		public Content title;
		[EditorFoldout("Message Content", "The content displayed in the dialogue.", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("Input Text Codes:\n" +
            "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
            "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
            "<input> = input information (e.g. 'Space' for space key)")]
		[EditorEndCondition]
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorAutoInit]
		[EditorLanguageExport("RebindMessage")]
		public Content message;
		/// <summary>
		/// Searched in array order by FindRebind; the first source that reports an input wins, and
		/// an empty array means nothing is ever found.
		/// </summary>
		[EditorArray("Add Input Search", "Add a source for inputs for input rebinding.\nRebinding will search for inputs in the order they are added.", "", "Remove", "Removes this input search.", "", foldout = true, foldoutText = new string[] { "Input Search", "Define the source for inputs that is being searched.\nInput search is used by input rebinding to find the currently used input.", "" }, isMove = true, isCopy = true)]
		public InputSearch[] inputSearch = new InputSearch[0];
        
		/// <summary>
		/// The key being rebound; it is non-null only while a session runs, which is what
		/// IsRebinding checks.
		/// </summary>
		protected InputKey inputKey;
		protected BaseInputIDKeySetting currentBinding;
		/// <summary>
		/// Input ID the session works on; it is also used to read the cancel key and to build the
		/// '&lt;input&gt;' text.
		/// </summary>
		protected int inputID = 0;
		protected IUIBox boxInstance;
		/// <summary>
		/// Focus and block state saved by Start and put back by Stop.
		/// </summary>
		protected IUIBox lastFocus;
		protected bool lastFocusBlock = false;
		/// <summary>
		/// Cleared before it is invoked, in both Tick and Stop, so each session calls it at most
		/// once.
		/// </summary>
		protected InputRebindCallback callback;
		
		
		public virtual bool IsRebinding
		{
			get
			{
				return null != this.inputKey;
			}
		}

		public virtual int InputID
		{
			get
			{
				return this.inputID;
			}
		}
		
		/// <summary>
		/// Passes null as the binding for the given input ID to every non-null input key.
		/// </summary>
		public virtual void ResetBindings(int inputID)
        {
			for (int i = 0; i < Maki.InputKeys.Count; i++)
			{
                InputKey input = Maki.InputKeys.Get(i);
                if (null != input)
				{
					input.Rebind(inputID, null);
				}
			}
		}
		
		/// <summary>
		/// Collects each key's rebind data under the key's GUID; keys that return null are left
		/// out, so the result may be empty.
		/// </summary>
		public virtual DataObject SaveRebind()
		{
			DataObject rebindData = new DataObject();
			for (int i = 0; i < Maki.InputKeys.Count; i++)
			{
				InputKey key = Maki.InputKeys.Get(i);
				if (null != key)
				{
					DataObject data = key.SaveRebind();
					if (null != data)
					{
						rebindData.Set(key.GUID, data);
					}
				}
			}
			return rebindData;
		}
		
		/// <summary>
		/// Matches stored data to keys by GUID; keys without an entry are not touched, and null
		/// data does nothing.
		/// </summary>
		public virtual void LoadRebind(DataObject data)
		{
			if (null != data)
			{
				for (int i = 0; i < Maki.InputKeys.Count; i++)
				{
					InputKey key = Maki.InputKeys.Get(i);
					if (null != key)
					{
						DataObject rebindData = data.GetFile(key.GUID);
						if (null != rebindData)
						{
							key.LoadRebind(rebindData);
						}
					}
				}
			}
		}

		public virtual void Start(int inputID, InputKey inputKey, BaseInputIDKeySetting currentBinding, InputRebindCallback callback)
		{
			// Axes are reset before capturing, and again on cancel and after a bind.
			Maki.InputKeys.ResetInputAxes(true);
			this.inputID = inputID;
			this.inputKey = inputKey;
			this.currentBinding = currentBinding;
			this.callback = callback;
			// Saved here so Stop can restore them after the dialogue has changed focus and
			// blocking.
			this.lastFocus = Maki.UI.Focus;
			this.lastFocusBlock = Maki.UI.FocusBlocked;
			this.ShowInfo();
		}
		
		public virtual void Stop()
		{
			this.inputKey = null;
			this.currentBinding = null;
			this.CloseInfo();
			// The block is lifted before Focus is reassigned, then set back to the state saved at
			// Start.
			Maki.UI.FocusBlocked = false;
			Maki.UI.Focus = this.lastFocus;
			Maki.UI.FocusBlocked = this.lastFocusBlock;
			this.lastFocus = null;
			// When Tick found a binding it already took the callback, so this null call only
			// happens on a cancel or on an external Stop.
			InputRebindCallback callback = this.callback;
			this.callback = null;
			if (null != callback)
			{
				callback(null);
			}
		}

		public virtual void Tick()
		{
			if (this.IsRebinding)
			{
				// Cancel is checked first, so pressing it ends the session without binding
				// anything.
				if (this.cancelInput.GetButton(this.inputID))
				{
					Maki.InputKeys.ResetInputAxes(true);
					this.Stop();
				}
				else
				{
					// A found input is rejected while it matches the cancel key's own setting, so
					// the cancel input can't be bound; if the cancel key has no stored asset, any
					// found input is accepted.
					BaseInputIDKeySetting foundInput = this.FindRebind();
					if (null != foundInput && (null == this.cancelInput.inputKey.StoredAsset
						|| !this.cancelInput.inputKey.StoredAsset.Settings.IsInput(this.inputID, foundInput)))
					{
						Maki.InputKeys.ResetInputAxes(true);
						this.bindAudio.PlayClip();
						// The callback is taken before Stop, so it receives the found input and
						// Stop doesn't call it a second time with null.
						InputRebindCallback callback = this.callback;
						this.callback = null;
						if (callback != null)
						{
							callback(foundInput);
						}
						this.Stop();
					}
				}
			}
		}
		
		public virtual BaseInputIDKeySetting FindRebind()
		{
			for (int i = 0; i < this.inputSearch.Length; i++)
			{
				BaseInputIDKeySetting foundInput = this.inputSearch[i].settings.FindInput();
				if (null != foundInput)
				{
					return foundInput;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns false and changes nothing when the new binding already equals the key's current
		/// one; otherwise it binds it and settles clashes. E.g. with A on Space and B on Enter,
		/// rebinding A to Enter gives B Space under Switch, gives B a None input under NoneInput,
		/// and leaves B on Enter under Keep.
		/// </summary>
		public virtual bool Rebind(int inputID, InputKey inputKey, BaseInputIDKeySetting binding)
		{
			// Read before rebinding so that Switch can hand this old binding, passed through
			// SaveGame and Load, to the clashing key.
			BaseInputIDKeySetting currentBind = inputKey.GetBinding(inputID);
			if (!binding.IsInput(-1, currentBind))
			{
				inputKey.Rebind(inputID, binding);
                if (InputRebindSameType.Switch == this.rebindSameType)
				{
					for (int i = 0; i < Maki.InputKeys.Count; i++)
					{
						InputKey key = Maki.InputKeys.Get(i);
						if (key != inputKey
							&& key.GetBinding(inputID).IsInput(-1, binding))
						{
							key.Rebind(inputID, BaseInputIDKeySetting.Load(currentBind.SaveGame()));
						}
					}
				}
				else if (InputRebindSameType.NoneInput == this.rebindSameType)
				{
					for (int i = 0; i < Maki.InputKeys.Count; i++)
					{
						InputKey key = Maki.InputKeys.Get(i);
						if (key != inputKey
							&& key.GetBinding(inputID).IsInput(-1, binding))
						{
							key.Rebind(inputID, new NoneInputIDKeySetting());
						}
					}
				}
				return true;
			}
			return false;
		}

        /// <summary>
        /// These IUIBoxControl callbacks keep the dialogue passive: ticks report true, the OK and
        /// Cancel buttons are hidden and inactive, and only BoxClosed acts.
        /// </summary>
        public virtual bool Tick(IUIBox origin)
        {
            return true;
        }

        public virtual bool UnfocusedTick(IUIBox origin)
        {
            return true;
        }

        public virtual bool NotControlableTick(IUIBox origin)
        {
            return true;
        }

        public virtual void BoxOpened(IUIBox origin)
        {
        }

        public virtual void BoxClosed(IUIBox origin)
        {
            // Forgets the dialogue only if it is the box that closed, so CloseInfo won't close it
            // a second time.
            if (this.boxInstance == origin)
            {
                this.boxInstance = null;
            }
        }

        public virtual void FocusGained(IUIBox origin)
        {
        }

        public virtual void FocusLost(IUIBox origin)
        {
        }

        public virtual void OutOfBoxClicked(IUIBox origin)
        {
        }

        public virtual bool IsOkButtonVisible(IUIBox origin)
        {
            return false;
        }

        public virtual bool IsOkButtonActive(IUIBox origin)
        {
            return false;
        }

        public virtual void Accepted(IUIBox origin)
        {
        }

        public virtual bool IsCancelButtonVisible(IUIBox origin)
        {
            return false;
        }

        public virtual bool IsCancelButtonActive(IUIBox origin)
        {
            return false;
        }

        public virtual void Canceled(IUIBox origin)
        {
        }
        
		
		/// <summary>
		/// Lifts the focus block to create and open the box and blocks again only once the box is
		/// open; if Create returns null, focus stays unblocked.
		/// </summary>
		protected virtual void ShowInfo()
		{
			if (this.showRebindDialogue)
			{
				Maki.UI.FocusBlocked = false;
				this.boxInstance = this.box.Create();
				if (null != this.boxInstance)
				{
					this.boxInstance.UseInPauseMode(InPauseMode.Unscaled);
					// Without a title, null is passed as the title content.
					UIContent titleContent = null;
					if (this.useTitle)
					{
						titleContent = this.title.GetContent();
						titleContent.ReplaceContent(this.inputKey);
						// '<input>' shows the binding passed to Start, or the key's current input
						// for this ID when none was passed.
						titleContent.Replace("<input>", (null != this.currentBinding) ? this.currentBinding.GetInputInfo() : this.inputKey.GetInputInfo(this.inputID));
					}
					UIContent messageContent = this.message.GetContent();
					messageContent.ReplaceContent(this.inputKey);
					messageContent.Replace("<input>", (null != this.currentBinding) ? this.currentBinding.GetInputInfo() : this.inputKey.GetInputInfo(this.inputID));
					this.boxInstance.SetContent(titleContent, messageContent);
					this.boxInstance.Open();
					Maki.UI.FocusBlocked = true;
				}
			}
		}
		
		protected virtual void CloseInfo()
		{
			// boxInstance may be null if creation failed or the box was already closed.
			if (this.showRebindDialogue && null != this.boxInstance && this.boxInstance.IsActive())
			{
				this.boxInstance.Close();
				// Focus is unblocked here only when a dialogue was actually closed.
				Maki.UI.FocusBlocked = false;
			}
		}
	}
}

// Stand-in for the base framework (VeldaRia.Makinom): UI settings: headers, question and
// information dialogues, choice buttons, notification queues, backgrounds, input filters and
// options, tooltip checks, fades and other small UI settings. Dialogues keep their state and call
// their callbacks when answered (Accept, Cancel); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Called when a question closes, with the answer.
	/// </summary>
	public delegate void QuestionClosed(bool accepted);

	/// <summary>
	/// The header texts of a UI box.
	/// </summary>
	public class Headers : BaseData
	{
		/// <summary>
		/// The header texts.
		/// </summary>
		public LanguageData<TextContent>[] header = new LanguageData<TextContent>[0];

		public Headers()
		{
		}

		/// <summary>
		/// Creates the header contents.
		/// </summary>
		public List<UIContent> GetContent()
		{
			List<UIContent> list = new List<UIContent>();
			for(int i = 0; i < this.header.Length; i++)
			{
				list.Add(new UIContent(new UIText(this.header[i].Current)));
			}
			return list;
		}
	}

	/// <summary>
	/// Checks the tooltip content shown in the UI.
	/// </summary>
	public abstract class BaseTooltipCheck : BaseTypeData
	{
		/// <summary>
		/// True when the content is one the check accepts.
		/// </summary>
		protected abstract bool CheckTooltip(object content);

		/// <summary>
		/// True when the shown tooltip is accepted.
		/// </summary>
		public virtual bool Check()
		{
			return this.CheckTooltip(Maki.UI.Tooltip.TooltipContent);
		}

		/// <summary>
		/// True when a content is accepted.
		/// </summary>
		public virtual bool CheckContent(object content)
		{
			return this.CheckTooltip(content);
		}
	}

	/// <summary>
	/// A check of a tooltip's content.
	/// </summary>
	public class TooltipCheck : BaseData
	{
		/// <summary>
		/// The check.
		/// </summary>
		public BaseTooltipCheck settings;

		public TooltipCheck()
		{
		}

		/// <summary>
		/// True when the check accepts a content.
		/// </summary>
		public bool Check(object content)
		{
			return this.settings != null && this.settings.CheckContent(content);
		}

		/// <summary>
		/// True when all or one of the checks accept a content (no checks: accepted).
		/// </summary>
		public static bool Check(object content, TooltipCheck[] checks, Needed needed)
		{
			if(checks == null || checks.Length == 0)
			{
				return true;
			}
			for(int i = 0; i < checks.Length; i++)
			{
				if(checks[i].Check(content))
				{
					if(Needed.One == needed)
					{
						return true;
					}
				}
				else if(Needed.All == needed)
				{
					return false;
				}
			}
			return Needed.All == needed;
		}
	}

	/// <summary>
	/// The yes and no buttons of a question.
	/// </summary>
	public class YesNoChoiceButtons : BaseData
	{
		/// <summary>
		/// The yes button.
		/// </summary>
		public ContentInputCustom yesButton = new ContentInputCustom("Yes");

		/// <summary>
		/// The no button.
		/// </summary>
		public ContentInputCustom noButton = new ContentInputCustom("No");

		public YesNoChoiceButtons()
		{
		}

		/// <summary>
		/// Adds the yes (index 0) and no (index 1) buttons to a box.
		/// </summary>
		public void AddButtons(IUIBox box)
		{
			if(box != null)
			{
				box.SetInputs(new List<UIButtonInputContent>()
				{
					this.yesButton.GetContent(),
					this.noButton.GetContent()
				});
			}
		}
	}

	/// <summary>
	/// Adds a cancel button to a list of buttons.
	/// </summary>
	public class AddCancelButton : BaseData
	{
		/// <summary>
		/// Where the button is added.
		/// </summary>
		public AddButtonType type = AddButtonType.None;

		/// <summary>
		/// The button.
		/// </summary>
		public ContentInputCustom button = new ContentInputCustom("Cancel");

		public AddCancelButton()
		{
		}

		/// <summary>
		/// True when the button is added first.
		/// </summary>
		public bool First
		{
			get { return AddButtonType.First == this.type; }
		}

		/// <summary>
		/// True when the button is added last.
		/// </summary>
		public bool Last
		{
			get { return AddButtonType.Last == this.type; }
		}

		/// <summary>
		/// Adds the button to a list of inputs (first or last).
		/// </summary>
		public void AddButton<T>(List<T> inputs) where T : UIInputContent
		{
			T cancel = this.button.GetContent() as T;
			if(inputs != null && cancel != null)
			{
				if(this.First)
				{
					inputs.Insert(0, cancel);
				}
				else if(this.Last)
				{
					inputs.Add(cancel);
				}
			}
		}

		/// <summary>
		/// Adds the button to a list of inputs and a null entry to a list of values at the same place.
		/// </summary>
		public void AddButton<T, V>(List<T> inputs, List<V> values) where T : UIInputContent where V : class
		{
			int count = inputs.Count;
			this.AddButton(inputs);
			if(inputs.Count > count && values != null)
			{
				if(this.First)
				{
					values.Insert(0, null);
				}
				else
				{
					values.Add(null);
				}
			}
		}
	}

	/// <summary>
	/// Base of the framework's box controls: the box handles its input itself (the ticks don't
	/// block it), the cancel button is shown and usable, the ok button is not.
	/// </summary>
	public abstract class BaseUIBoxControl : BaseData, IUIBoxInput
	{
		/// <summary>
		/// The box's own input is used (not blocked).
		/// </summary>
		public virtual bool Tick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Nothing blocks the box while it isn't focused.
		/// </summary>
		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Nothing blocks the box while it can't be controlled.
		/// </summary>
		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// The box was opened (nothing to do by default).
		/// </summary>
		public virtual void BoxOpened(IUIBox origin)
		{
		}

		/// <summary>
		/// The box was closed (nothing to do by default).
		/// </summary>
		public virtual void BoxClosed(IUIBox origin)
		{
		}

		/// <summary>
		/// The box got the focus (nothing to do by default).
		/// </summary>
		public virtual void FocusGained(IUIBox origin)
		{
		}

		/// <summary>
		/// The box lost the focus (nothing to do by default).
		/// </summary>
		public virtual void FocusLost(IUIBox origin)
		{
		}

		/// <summary>
		/// A click outside of the box (nothing to do by default).
		/// </summary>
		public virtual void OutOfBoxClicked(IUIBox origin)
		{
		}

		/// <summary>
		/// The ok button isn't shown by default (the box's inputs are used).
		/// </summary>
		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// The ok button can't be used by default.
		/// </summary>
		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// The ok button was used.
		/// </summary>
		public abstract void Accepted(IUIBox origin);

		/// <summary>
		/// The cancel button is shown.
		/// </summary>
		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// The cancel button can be used.
		/// </summary>
		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// The cancel button was used.
		/// </summary>
		public abstract void Canceled(IUIBox origin);

		/// <summary>
		/// An input was selected (nothing to do by default).
		/// </summary>
		public virtual void InputSelected(IUIBox origin, int index)
		{
		}

		/// <summary>
		/// An input was accepted.
		/// </summary>
		public abstract void InputAccepted(IUIBox origin, int index);
	}

	/// <summary>
	/// A question dialogue: shown, it waits for Accept or Cancel and calls its callback.
	/// </summary>
	public class QuestionControl : BaseUIBoxControl
	{
		/// <summary>
		/// The UI box.
		/// </summary>
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// The question's text.
		/// </summary>
		public ContentWithHUD message = new ContentWithHUD("");

		/// <summary>
		/// The buttons.
		/// </summary>
		public YesNoChoiceButtons choice = new YesNoChoiceButtons();

		private IUIBox box;

		private QuestionClosed closed;

		/// <summary>
		/// The shown box, or null.
		/// </summary>
		public IUIBox Box
		{
			get { return this.box; }
		}

		/// <summary>
		/// Shows the question with a text replacing &lt;name&gt; in the message.
		/// </summary>
		public virtual void Show(string name, int inputID, QuestionClosed closed)
		{
			this.closed = closed;
			this.box = this.uiBox.Create();
			UIContent content = this.message.GetContent();
			content.Replace("<name>", name);
			this.box.SetContent(null, content);
			this.box.InputID = inputID;
			this.choice.AddButtons(this.box);
			this.box.Control = this;
			this.box.Open();
		}

		/// <summary>
		/// Closes the question with an answer.
		/// </summary>
		public virtual void Answer(bool accepted)
		{
			QuestionClosed callback = this.closed;
			this.closed = null;
			if(this.box != null)
			{
				IUIBox closing = this.box;
				this.box = null;
				closing.Control = null;
				closing.Close();
			}
			if(callback != null)
			{
				callback(accepted);
			}
		}

		/// <summary>
		/// Accepting answers yes.
		/// </summary>
		public override void Accepted(IUIBox origin)
		{
			this.Answer(true);
		}

		/// <summary>
		/// Canceling answers no.
		/// </summary>
		public override void Canceled(IUIBox origin)
		{
			this.Answer(false);
		}

		/// <summary>
		/// The yes button (index 0) answers yes, the no button no.
		/// </summary>
		public override void InputAccepted(IUIBox origin, int index)
		{
			this.Answer(index == 0);
		}
	}

	/// <summary>
	/// An information dialogue: shown, it closes on accept or cancel and calls its callback.
	/// </summary>
	public class InformationControl : QuestionControl
	{
		private Notify finished;

		/// <summary>
		/// Shows the information; finished is called when it closes.
		/// </summary>
		public void Show(Notify finished, bool inPause, int inputID)
		{
			this.finished = finished;
			base.Show("", inputID, this.InformationClosed);
			if(this.Box != null)
			{
				this.Box.InPause = inPause;
			}
		}

		private void InformationClosed(bool accepted)
		{
			if(this.finished != null)
			{
				this.finished();
			}
		}
	}

	/// <summary>
	/// The choice of an auto save slot before a new game: selecting a slot sets Maki.Game.AutoSaveSlot.
	/// </summary>
	public class AutoSaveSlotControl : QuestionControl
	{
		private Notify canceled;

		private Notify selected;

		/// <summary>
		/// Shows the choice; canceled or selected is called when it closes.
		/// </summary>
		public void Show(Notify canceled, Notify selected, int inputID)
		{
			this.canceled = canceled;
			this.selected = selected;
			base.Show("", inputID, this.SlotClosed);
			if(this.Box != null)
			{
				List<UIButtonInputContent> slots = new List<UIButtonInputContent>();
				for(int i = 0; i < Maki.SaveGameSettings.autoSaveSlots; i++)
				{
					slots.Add(new UIButtonInputContent(Maki.SaveGameSettings.GetAutoName(i)));
				}
				this.Box.SetInputs(slots);
			}
		}

		public override void InputAccepted(IUIBox origin, int index)
		{
			Maki.Game.AutoSaveSlot = index;
			this.Answer(true);
		}

		private void SlotClosed(bool accepted)
		{
			Notify callback = accepted ? this.selected : this.canceled;
			if(callback != null)
			{
				callback();
			}
		}
	}

	/// <summary>
	/// A background box shown behind a menu.
	/// </summary>
	public class UIBackgroundSettings : BaseData
	{
		/// <summary>
		/// The background's UI box.
		/// </summary>
		public UIBoxSelection box = new UIBoxSelection();

		/// <summary>
		/// The opened boxes of backgrounds.
		/// </summary>
		public class Instances
		{
			private UIBackgroundSettings[] settings;

			private List<IUIBox> boxes = new List<IUIBox>();

			public Instances(UIBackgroundSettings[] settings)
			{
				this.settings = settings != null ? settings : new UIBackgroundSettings[0];
			}

			public Instances(UIBackgroundSettings settings) : this(settings != null ? new UIBackgroundSettings[] { settings } : null)
			{
			}

			/// <summary>
			/// Opens the backgrounds.
			/// </summary>
			public void Open()
			{
				this.Open(0);
			}

			/// <summary>
			/// Opens the backgrounds after a delay in seconds.
			/// </summary>
			public void Open(float delay)
			{
				if(this.boxes.Count == 0)
				{
					for(int i = 0; i < this.settings.Length; i++)
					{
						if(this.settings[i] != null)
						{
							IUIBox box = this.settings[i].box.Create();
							box.IsFocusable = false;
							box.Open(delay);
							this.boxes.Add(box);
						}
					}
				}
			}

			/// <summary>
			/// Closes the backgrounds (immediately: without closing time).
			/// </summary>
			public void Close(bool immediately)
			{
				for(int i = 0; i < this.boxes.Count; i++)
				{
					if(immediately)
					{
						this.boxes[i].CloseImmediately();
					}
					else
					{
						this.boxes[i].Close();
					}
				}
				this.boxes.Clear();
			}

			/// <summary>
			/// Closes the backgrounds.
			/// </summary>
			public void Close()
			{
				this.Close(false);
			}

			/// <summary>
			/// Stops a delayed opening, true when a background was still waiting to open.
			/// </summary>
			public bool CancelDelayedOpen()
			{
				bool cancelled = false;
				for(int i = this.boxes.Count - 1; i >= 0; i--)
				{
					if(this.boxes[i].CancelDelayedOpen())
					{
						this.boxes.RemoveAt(i);
						cancelled = true;
					}
				}
				return cancelled;
			}
		}
	}

	/// <summary>
	/// Placing multiple boxes with one layout.
	/// </summary>
	public class MultiBoxLayoutSettings : BaseData
	{
		/// <summary>
		/// The offset between the boxes.
		/// </summary>
		public Vector2 offset = Vector2.zero;

		/// <summary>
		/// The layout of the first box.
		/// </summary>
		public UILayoutSelection layout = new UILayoutSelection();

		/// <summary>
		/// The layout of the boxes.
		/// </summary>
		public UIBaseLayout GetLayout()
		{
			return this.layout.GetScreen();
		}

		/// <summary>
		/// Places a box (or HUD) by its index: the first at the layout, the others at the offset of
		/// the previous one.
		/// </summary>
		public void SetBoxOffset(int index, IUIBase current, IUIBase previous)
		{
			Vector2 offset = this.offset * index;
			if(current is IUIBox)
			{
				((IUIBox)current).ScreenOffset = offset;
				if(previous is IUIBox)
				{
					((IUIBox)current).SetRelativeTo((IUIBox)previous, TextAnchor.UpperLeft);
				}
			}
			else if(current is IHUD)
			{
				((IHUD)current).ScreenOffset = offset;
				if(previous is IHUD)
				{
					((IHUD)current).SetRelativeTo((IHUD)previous, TextAnchor.UpperLeft);
				}
			}
		}
	}

	/// <summary>
	/// Custom settings applied to an input's content (text, dragging).
	/// </summary>
	public class UICustomInputSettings : BaseData
	{
		/// <summary>
		/// Shows the custom input's text on an input.
		/// </summary>
		public bool useCustomText = false;

		/// <summary>
		/// The custom text, &lt;text&gt; is replaced by the input's text.
		/// </summary>
		public string text = "<text>";

		/// <summary>
		/// The input can be dragged.
		/// </summary>
		public bool isDragable = false;

		/// <summary>
		/// The input is highlighted.
		/// </summary>
		public bool highlightInput = false;

		/// <summary>
		/// The highlight color.
		/// </summary>
		public Color highlightColor = Color.white;

		/// <summary>
		/// Applies the custom settings to an input's content.
		/// </summary>
		public void Use(UIInputContent content)
		{
			if(content != null)
			{
				if(this.useCustomText)
				{
					UIText custom = new UIText(this.text);
					custom.Replace("<text>", content.mainContent.text);
					content.mainContent.text = custom.text;
				}
				content.IsDragable = content.IsDragable || this.isDragable;
				if(this.highlightInput)
				{
					content.HighlightColor = this.highlightColor;
				}
			}
		}
	}

	/// <summary>
	/// A filter of inputs: tells if an input is displayed for the selected filter.
	/// </summary>
	public abstract class BaseUIInputFilterType : BaseTypeData
	{
		/// <summary>
		/// The filter keeps a single selection.
		/// </summary>
		public virtual bool IsSingleFilter
		{
			get { return true; }
		}

		/// <summary>
		/// Unavailable inputs are checked.
		/// </summary>
		public virtual bool CheckUnavailable
		{
			get { return false; }
		}

		/// <summary>
		/// The filter's input (its name).
		/// </summary>
		public virtual UIInputContent GetContent()
		{
			return new UIInputContent(this.ToString());
		}

		/// <summary>
		/// True when an input is displayed with a filter input.
		/// </summary>
		public abstract bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent);
	}

	/// <summary>
	/// An option input: its input content, a new value and a reset.
	/// </summary>
	public abstract class BaseInputOption<T> : BaseTypeData where T : IObjectSelection, new()
	{
		/// <summary>
		/// The custom input settings used on the input's content.
		/// </summary>
		public UICustomInputSettings customInput = new UICustomInputSettings();

		/// <summary>
		/// The input's content (text, additional value content).
		/// </summary>
		public Content content = new Content("value", "<value>");

		/// <summary>
		/// The input shows a description.
		/// </summary>
		public bool addDescription = false;

		/// <summary>
		/// The input's description (used with addDescription).
		/// </summary>
		public LanguageData<TextImageContent> description;

		/// <summary>
		/// A new input content of a type, built from the content settings, with the description
		/// (when added) and the custom input settings applied.
		/// </summary>
		protected virtual V CreateContent<V>() where V : UIInputContent, new()
		{
			V input = this.content.GetContent<V>();
			if(this.addDescription && this.description != null)
			{
				input.Description = this.description.Current;
			}
			this.customInput.Use(input);
			return input;
		}

		/// <summary>
		/// The option's input.
		/// </summary>
		public abstract UIInputContent GetContent(IDataCall call);

		/// <summary>
		/// Uses the input's new value.
		/// </summary>
		public abstract void SetNewValue(IDataCall call, UIInputContent input);

		/// <summary>
		/// Resets the input to the option's value.
		/// </summary>
		public abstract void ResetValue(IDataCall call, UIInputContent input);

		/// <summary>
		/// The text shown on the option's foldout.
		/// </summary>
		public virtual string GetFoldoutInfo()
		{
			return this.ToString();
		}
	}

	/// <summary>
	/// A menu of value options: shown, it keeps the inputs of its options; accept uses the new
	/// values, cancel resets them.
	/// </summary>
	public class ValueOptionControl<T> : BaseUIBoxControl where T : IObjectSelection, new()
	{
		/// <summary>
		/// The UI box.
		/// </summary>
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// The options.
		/// </summary>
		public BaseInputOption<T>[] option = new BaseInputOption<T>[0];

		private IUIBox box;

		private IDataCall call;

		private List<UIInputContent> inputs = new List<UIInputContent>();

		private Notify accepted;

		private Notify canceled;

		private Notify selectionChanged;

		/// <summary>
		/// The shown box, or null.
		/// </summary>
		public IUIBox Box
		{
			get { return this.box; }
		}

		/// <summary>
		/// Shows the options.
		/// </summary>
		public void Show(IDataCall call, Notify accepted, Notify canceled, Notify selectionChanged, int inputID)
		{
			this.selectionChanged = selectionChanged;
			this.call = call;
			this.accepted = accepted;
			this.canceled = canceled;
			this.inputs.Clear();
			for(int i = 0; i < this.option.Length; i++)
			{
				this.inputs.Add(this.option[i].GetContent(call));
			}
			this.box = this.uiBox.Create();
			this.box.InputID = inputID;
			this.box.SetInputs(this.inputs);
			this.box.Control = this;
			this.box.Open();
		}

		/// <summary>
		/// Closes the options.
		/// </summary>
		public void Close()
		{
			this.Close(false);
		}

		/// <summary>
		/// Closes the options (immediately: without closing time).
		/// </summary>
		public void Close(bool closeImmediately)
		{
			if(this.box != null)
			{
				IUIBox closing = this.box;
				this.box = null;
				closing.Control = null;
				if(closeImmediately)
				{
					closing.CloseImmediately();
				}
				else
				{
					closing.Close();
				}
			}
		}

		/// <summary>
		/// The ok button is shown.
		/// </summary>
		public override bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// The ok button can be used.
		/// </summary>
		public override bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		/// <summary>
		/// A selected input calls the selection changed callback.
		/// </summary>
		public override void InputSelected(IUIBox origin, int index)
		{
			if(this.selectionChanged != null)
			{
				this.selectionChanged();
			}
		}

		/// <summary>
		/// An accepted input accepts the options.
		/// </summary>
		public override void InputAccepted(IUIBox origin, int index)
		{
			this.Accepted(origin);
		}

		/// <summary>
		/// Uses the new values and closes.
		/// </summary>
		public override void Accepted(IUIBox origin)
		{
			for(int i = 0; i < this.option.Length && i < this.inputs.Count; i++)
			{
				this.option[i].SetNewValue(this.call, this.inputs[i]);
			}
			this.Close();
			if(this.accepted != null)
			{
				this.accepted();
			}
		}

		/// <summary>
		/// Resets the values and closes.
		/// </summary>
		public override void Canceled(IUIBox origin)
		{
			for(int i = 0; i < this.option.Length && i < this.inputs.Count; i++)
			{
				this.option[i].ResetValue(this.call, this.inputs[i]);
			}
			this.Close();
			if(this.canceled != null)
			{
				this.canceled();
			}
		}
	}

	/// <summary>
	/// The portrait settings of a UI box.
	/// </summary>
	public abstract class BaseUIPortraitSettings : BaseTypeData
	{
		/// <summary>
		/// Shows the portrait.
		/// </summary>
		public bool showPortrait = true;
	}

	/// <summary>
	/// The range in which UI is displayed for a game object.
	/// </summary>
	public class UIDisplayRangeSettings : BaseData
	{
		/// <summary>
		/// Uses a range.
		/// </summary>
		public bool useRange = false;

		/// <summary>
		/// The range.
		/// </summary>
		public float range = 10;

		/// <summary>
		/// True when a game object is within the range of the camera or player.
		/// </summary>
		public bool CheckRange(GameObject gameObject)
		{
			return gameObject != null && this.InRange(gameObject.transform.position);
		}

		/// <summary>
		/// True when a position is within the range of the camera or player.
		/// </summary>
		public bool InRange(Vector3 position)
		{
			if(!this.useRange)
			{
				return true;
			}
			GameObject player = Maki.Game.Player.GameObject;
			Vector3 origin = player != null ? player.transform.position :
				(Maki.Game.Camera != null ? Maki.Game.Camera.transform.position : Vector3.zero);
			return Vector3.Distance(origin, position) <= this.range;
		}
	}

	/// <summary>
	/// A key that toggles a state.
	/// </summary>
	public class ToggleKeySetting : BaseData
	{
		/// <summary>
		/// The toggle key.
		/// </summary>
		public AudioInputSelection toggleKey = new AudioInputSelection();

		/// <summary>
		/// Toggles a state when the key is pressed, true when it was toggled.
		/// </summary>
		public bool GetToggleState(ref bool state)
		{
			if(this.toggleKey.GetButton())
			{
				this.toggleKey.ResetInput();
				state = !state;
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// The portrait of an actor of a schematic (of a portrait type).
	/// </summary>
	public class ActorPortraitSelection : PortraitSelection
	{
		/// <summary>
		/// The actor.
		/// </summary>
		public int actorID = 0;

		/// <summary>
		/// The portrait of the actor's first object with portraits (the call is a schematic),
		/// else of the call's user.
		/// </summary>
		public override IPortrait GetPortrait(IDataCall call)
		{
			Schematic schematic = call as Schematic;
			if(schematic != null)
			{
				SchematicRuntimeActor actor = schematic.GetActor(this.actorID);
				if(actor != null)
				{
					for(int i = 0; i < actor.Objects.Count; i++)
					{
						IPortraitContent content = actor.Objects[i] as IPortraitContent;
						if(content != null)
						{
							return this.GetPortrait(content);
						}
					}
				}
				return null;
			}
			return base.GetPortrait(call);
		}
	}

	/// <summary>
	/// A layer of the UI.
	/// </summary>
	public class UILayerAsset : ScriptableObject
	{
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A condition with general settings of a selection type.
	/// </summary>
	public abstract class BaseGeneralCondition<T> : BaseTypeData where T : IObjectSelection, new()
	{
		/// <summary>
		/// True when the condition is met for a call.
		/// </summary>
		public abstract bool Check(IDataCall call);

		/// <summary>
		/// Registers a notification called when the condition's values change.
		/// </summary>
		public virtual void Register(IDataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
		}

		/// <summary>
		/// Unregisters the notification.
		/// </summary>
		public virtual void Unregister(IDataCall call, Notify notify)
		{
		}
	}

	/// <summary>
	/// General conditions: all or one of its conditions must be met.
	/// </summary>
	public class GeneralConditionSetting<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// All or one condition is needed.
		/// </summary>
		public Needed needed = Needed.All;

		/// <summary>
		/// The conditions.
		/// </summary>
		public BaseGeneralCondition<T>[] condition = new BaseGeneralCondition<T>[0];

		public GeneralConditionSetting()
		{
		}

		/// <summary>
		/// True when there are conditions.
		/// </summary>
		public bool Has
		{
			get { return this.condition.Length > 0; }
		}

		/// <summary>
		/// True when the conditions are met (no conditions: met).
		/// </summary>
		public bool Check(IDataCall call)
		{
			if(this.condition.Length == 0)
			{
				return true;
			}
			for(int i = 0; i < this.condition.Length; i++)
			{
				if(this.condition[i].Check(call))
				{
					if(Needed.One == this.needed)
					{
						return true;
					}
				}
				else if(Needed.All == this.needed)
				{
					return false;
				}
			}
			return Needed.All == this.needed;
		}

		/// <summary>
		/// Registers a notification with all conditions.
		/// </summary>
		public void Register(IDataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			for(int i = 0; i < this.condition.Length; i++)
			{
				this.condition[i].Register(call, notify, ref unregisterHandlers);
			}
		}

		/// <summary>
		/// Unregisters a notification from all conditions (the handlers were listed by Register).
		/// </summary>
		public void Unregister(IDataCall call, Notify notify, List<VariableHandler> unregisterHandlers)
		{
			this.Unregister(call, notify);
			if(unregisterHandlers != null)
			{
				for(int i = 0; i < unregisterHandlers.Count; i++)
				{
					unregisterHandlers[i].Changed -= notify;
				}
			}
		}

		/// <summary>
		/// Unregisters a notification from all conditions.
		/// </summary>
		public void Unregister(IDataCall call, Notify notify)
		{
			for(int i = 0; i < this.condition.Length; i++)
			{
				this.condition[i].Unregister(call, notify);
			}
		}
	}

	/// <summary>
	/// A condition on the distance between two selected game objects.
	/// </summary>
	public class DistanceCondition<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// The first object.
		/// </summary>
		public T fromObject = new T();

		/// <summary>
		/// The second object.
		/// </summary>
		public T toObject = new T();

		/// <summary>
		/// The distance check.
		/// </summary>
		public ValueCheckType check = ValueCheckType.IsLessEqual;

		/// <summary>
		/// The distance checked against.
		/// </summary>
		public float distance = 1;

		/// <summary>
		/// True when the distance of the first objects is met for a user and target.
		/// </summary>
		public bool Check(IDataCall call, object user, object target)
		{
			return this.Check(new DataCall(user, target, call != null ? call.Variables : null,
				call != null ? call.SelectedData : null));
		}

		/// <summary>
		/// True when the distance of the first objects is met.
		/// </summary>
		public bool Check(IDataCall call)
		{
			List<GameObject> from = BaseObjectSelection.GetGameObjects(this.fromObject, call);
			List<GameObject> to = BaseObjectSelection.GetGameObjects(this.toObject, call);
			if(from.Count == 0 || to.Count == 0)
			{
				return false;
			}
			return BaseValueCheck.Check(this.check,
				Vector3.Distance(from[0].transform.position, to[0].transform.position), this.distance, 0);
		}
	}

	/// <summary>
	/// Reads and writes text files.
	/// </summary>
	public class TextFileSettings : BaseData
	{
		/// <summary>
		/// The file handling.
		/// </summary>
		public TextFileHandling fileSettings = new TextFileHandling();

		public override string ToString()
		{
			return this.fileSettings.ToString();
		}
	}

	/// <summary>
	/// Reads and writes text files in a folder (the persistent data path unless set).
	/// </summary>
	public class TextFileHandling : BaseData
	{
		/// <summary>
		/// The folder, empty for the persistent data path.
		/// </summary>
		public string folder = "";

		/// <summary>
		/// The file extension.
		/// </summary>
		public string extension = ".txt";

		private string GetPath(string fileName)
		{
			string path = string.IsNullOrEmpty(this.folder) ? Application.persistentDataPath : this.folder;
			return System.IO.Path.Combine(path, fileName + this.extension);
		}

		/// <summary>
		/// Writes a text file.
		/// </summary>
		public void SaveFile(string fileName, string contents)
		{
			string path = this.GetPath(fileName);
			string directory = System.IO.Path.GetDirectoryName(path);
			if(!string.IsNullOrEmpty(directory))
			{
				System.IO.Directory.CreateDirectory(directory);
			}
			System.IO.File.WriteAllText(path, contents);
		}

		/// <summary>
		/// Reads a text file, null when it doesn't exist.
		/// </summary>
		public string LoadFile(string fileName)
		{
			string path = this.GetPath(fileName);
			return System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null;
		}

		public override string ToString()
		{
			return "File";
		}
	}

	/// <summary>
	/// An object in a scene with its content (name, description).
	/// </summary>
	public class SceneObject : BaseLanguageData
	{
	}

	/// <summary>
	/// The asset of a scene object.
	/// </summary>
	public class SceneObjectAsset : MakinomGenericAsset<SceneObject>
	{
	}

	/// <summary>
	/// A plugin: its Call function gets a text.
	/// </summary>
	public class PluginSetting : BaseIndexData
	{
		/// <summary>
		/// The plugin's settings.
		/// </summary>
		public BasePlugin settings;
	}

	/// <summary>
	/// The base of plugins.
	/// </summary>
	public abstract class BasePlugin : BaseTypeData
	{
		/// <summary>
		/// Calls the plugin with a text.
		/// </summary>
		public abstract void Call(string info);
	}

	/// <summary>
	/// The asset of a plugin.
	/// </summary>
	public class PluginAsset : MakinomGenericAsset<PluginSetting>
	{
	}

	/// <summary>
	/// How a fade changes a color.
	/// </summary>
	public enum FadeType
	{
		Linear, Blink, Infinite, GUI, Custom
	}

	/// <summary>
	/// Sets a faded color.
	/// </summary>
	public delegate void SetColorCall(Color color);

	/// <summary>
	/// Gets the time of a frame.
	/// </summary>
	public delegate float GetDeltaTimeCall();

	/// <summary>
	/// Gets the time of a linked fade.
	/// </summary>
	public delegate void GetFadeTimeCall(ref float time, ref bool reverting);

	/// <summary>
	/// A color fade: from a color to a color over a time.
	/// </summary>
	public class FadeColorSettings : BaseData
	{
		/// <summary>
		/// The color faded to.
		/// </summary>
		public Color color = Color.white;

		/// <summary>
		/// The time of the fade in seconds.
		/// </summary>
		public float time = 0.5f;

		/// <summary>
		/// Creates a running fade from a start color.
		/// </summary>
		public FadeColor Create(FadeType type, Color start, SetColorCall setColor, GetDeltaTimeCall getDeltaTime)
		{
			return new FadeColor(type, start, this.color, this.time, setColor, getDeltaTime);
		}
	}

	/// <summary>
	/// A running color fade.
	/// </summary>
	public class FadeColor
	{
		private FadeType type;

		private Color start;

		private Color end;

		private float time;

		private float current = 0;

		private bool reverting = false;

		private SetColorCall setColor;

		private GetDeltaTimeCall getDeltaTime;

		public FadeColor(FadeType type, Color start, Color end, float time, SetColorCall setColor, GetDeltaTimeCall getDeltaTime)
		{
			this.type = type;
			this.start = start;
			this.end = end;
			this.time = time;
			this.setColor = setColor;
			this.getDeltaTime = getDeltaTime;
		}

		/// <summary>
		/// Fades for a frame, true when the fade finished (blink and infinite fades go back and forth).
		/// </summary>
		public bool Tick()
		{
			this.current += this.getDeltaTime != null ? this.getDeltaTime() : Time.deltaTime;
			float t = this.time > 0 ? Mathf.Clamp01(this.current / this.time) : 1;
			if(this.setColor != null)
			{
				this.setColor(this.reverting ? Color.Lerp(this.end, this.start, t) : Color.Lerp(this.start, this.end, t));
			}
			if(t >= 1)
			{
				if(FadeType.Blink == this.type || FadeType.Infinite == this.type)
				{
					this.current = 0;
					this.reverting = !this.reverting;
					return FadeType.Blink == this.type && !this.reverting;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the start color again.
		/// </summary>
		public void Reset()
		{
			this.current = 0;
			this.reverting = false;
			if(this.setColor != null)
			{
				this.setColor(this.start);
			}
		}
	}

	/// <summary>
	/// Something whose color can be tinted by a fade.
	/// </summary>
	public interface IColorFadeable
	{
		/// <summary>
		/// The tint color.
		/// </summary>
		Color TintColor
		{
			get;
			set;
		}
	}

	/// <summary>
	/// A color fade of the renderers of a game object (e.g. blinking).
	/// </summary>
	public class PropertyFadeColorSettings : FadeColorSettings
	{
		private Dictionary<GameObject, List<FadeColor>> fades = new Dictionary<GameObject, List<FadeColor>>();

		/// <summary>
		/// Starts fading the renderers of a game object (and its children); the linked time call
		/// gives the time of another fade to follow.
		/// </summary>
		public void StartFade(FadeType type, GameObject gameObject, bool children, GetFadeTimeCall linkedTime)
		{
			if(gameObject == null)
			{
				return;
			}
			this.StopFadeInstance(gameObject, children, false);
			List<FadeColor> list = new List<FadeColor>();
			Renderer[] renderers = children ? gameObject.GetComponentsInChildren<Renderer>() : gameObject.GetComponents<Renderer>();
			for(int i = 0; i < renderers.Length; i++)
			{
				Renderer renderer = renderers[i];
				Material material = renderer.material;
				if(material != null)
				{
					list.Add(this.Create(type, material.color, delegate(Color color)
					{
						material.color = color;
					}, null));
				}
			}
			this.fades[gameObject] = list;
		}

		/// <summary>
		/// Fades the running fades for a frame.
		/// </summary>
		public void Tick()
		{
			foreach(List<FadeColor> list in this.fades.Values)
			{
				for(int i = 0; i < list.Count; i++)
				{
					list[i].Tick();
				}
			}
		}

		/// <summary>
		/// Stops fading a game object, resetting its colors when asked.
		/// </summary>
		public void StopFadeInstance(GameObject gameObject, bool children, bool reset)
		{
			List<FadeColor> list;
			if(gameObject != null && this.fades.TryGetValue(gameObject, out list))
			{
				if(reset)
				{
					for(int i = 0; i < list.Count; i++)
					{
						list[i].Reset();
					}
				}
				this.fades.Remove(gameObject);
			}
		}
	}

	/// <summary>
	/// The screen fade of a scene change.
	/// </summary>
	public class ScreenFadeSettings : BaseData
	{
		/// <summary>
		/// Fades the screen out before the change.
		/// </summary>
		public bool fadeOut = true;

		/// <summary>
		/// Fades the screen in after the change.
		/// </summary>
		public bool fadeIn = true;

		/// <summary>
		/// The time of each fade in seconds.
		/// </summary>
		public float time = 0.5f;
	}

	/// <summary>
	/// Moves a game object by a movement type (e.g. a combatant's movement component).
	/// </summary>
	public abstract class BaseMoveComponentType : BaseTypeData
	{
		/// <summary>
		/// Prepares a mover.
		/// </summary>
		public abstract void InitMover(MoveComponentSettings.Instance mover);

		/// <summary>
		/// Moves by a change.
		/// </summary>
		public abstract void ChangePosition(MoveComponentSettings.Instance mover, Vector3 positionChange);

		/// <summary>
		/// Sets a position.
		/// </summary>
		public abstract void SetPosition(MoveComponentSettings.Instance mover, Vector3 position);
	}

	/// <summary>
	/// Moving a game object with a move component type.
	/// </summary>
	public class MoveComponentSettings : BaseData
	{
		/// <summary>
		/// The move component type.
		/// </summary>
		public BaseMoveComponentType type;

		/// <summary>
		/// A game object moved with the settings.
		/// </summary>
		public class Instance
		{
			/// <summary>
			/// The moved game object.
			/// </summary>
			public GameObject gameObject;

			/// <summary>
			/// Data kept by the move type (e.g. a combatant).
			/// </summary>
			public object custom;

			private MoveComponentSettings settings;

			public Instance(MoveComponentSettings settings, GameObject gameObject)
			{
				this.settings = settings;
				this.gameObject = gameObject;
				if(settings.type != null)
				{
					settings.type.InitMover(this);
				}
			}

			/// <summary>
			/// Moves by a change.
			/// </summary>
			public void ChangePosition(Vector3 change)
			{
				if(this.settings.type != null)
				{
					this.settings.type.ChangePosition(this, change);
				}
				else if(this.gameObject != null)
				{
					this.gameObject.transform.position += change;
				}
			}

			/// <summary>
			/// Sets a position.
			/// </summary>
			public void SetPosition(Vector3 position)
			{
				if(this.settings.type != null)
				{
					this.settings.type.SetPosition(this, position);
				}
				else if(this.gameObject != null)
				{
					this.gameObject.transform.position = position;
				}
			}
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Where a cancel button is added to a list of buttons.
	/// </summary>
	public enum AddButtonType
	{
		None, First, Last, Back, Cancel
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A notification queue: notifications of a key are shown one after another, up to a count at once.
	/// </summary>
	public class NotificationQueueSettings : BaseData
	{
		/// <summary>
		/// How notifications are queued.
		/// </summary>
		public NotificationQueueType queueType = NotificationQueueType.Queue;

		/// <summary>
		/// The most notifications shown at once.
		/// </summary>
		public int maxDisplayCount = 1;

		private Dictionary<string, List<IUIBox>> queues = new Dictionary<string, List<IUIBox>>();

		private Dictionary<string, List<IUIBox>> waiting = new Dictionary<string, List<IUIBox>>();

		public NotificationQueueSettings()
		{
		}

		/// <summary>
		/// How notifications are queued.
		/// </summary>
		public NotificationQueueType QueueType
		{
			get { return this.queueType; }
		}

		/// <summary>
		/// The most notifications shown at once.
		/// </summary>
		public int MaxDisplayCount
		{
			get { return this.maxDisplayCount; }
		}

		/// <summary>
		/// Adds a notification box: it opens when fewer than the most notifications of its key
		/// are shown, else it waits until one closes.
		/// </summary>
		public void AddNotification(string key, IUIBox box)
		{
			if(box == null)
			{
				return;
			}
			List<IUIBox> queue = NotificationQueueSettings.GetList(this.queues, key);
			List<IUIBox> waiting = NotificationQueueSettings.GetList(this.waiting, key);
			if(NotificationQueueType.Replace == this.queueType)
			{
				for(int i = 0; i < queue.Count; i++)
				{
					queue[i].Close();
				}
				queue.Clear();
				waiting.Clear();
			}
			waiting.Add(box);
			this.OpenWaiting(key);
		}

		private static List<IUIBox> GetList(Dictionary<string, List<IUIBox>> lists, string key)
		{
			List<IUIBox> list;
			if(!lists.TryGetValue(key, out list))
			{
				list = new List<IUIBox>();
				lists.Add(key, list);
			}
			return list;
		}

		/// <summary>
		/// Opens the waiting boxes of a key while fewer than the most notifications are shown;
		/// boxes still waiting are opened when a box closes.
		/// </summary>
		private void OpenWaiting(string key)
		{
			List<IUIBox> queue = this.queues[key];
			List<IUIBox> waiting = this.waiting[key];
			queue.RemoveAll(delegate(IUIBox entry)
			{
				return entry.IsClosingOrClosed;
			});
			while(waiting.Count > 0 && queue.Count < Math.Max(1, this.maxDisplayCount) && !Maki.UI.NotificationsPaused)
			{
				IUIBox box = waiting[0];
				waiting.RemoveAt(0);
				queue.Add(box);
				Maki.UI.AddNotification(key, box);
				box.Open();
			}
			if(waiting.Count > 0)
			{
				Maki.UI.UIClosed -= this.BoxClosed;
				Maki.UI.UIClosed += this.BoxClosed;
			}
		}

		private void BoxClosed(IUIBase closed)
		{
			Maki.UI.UIClosed -= this.BoxClosed;
			foreach(string key in new List<string>(this.waiting.Keys))
			{
				this.OpenWaiting(key);
			}
		}
	}

	/// <summary>
	/// How notifications are queued.
	/// </summary>
	public enum NotificationQueueType
	{
		Queue, Replace, Add
	}

	/// <summary>
	/// Which data is saved with a save game.
	/// </summary>
	public enum SaveOption
	{
		None, Game, Save, Current, Scene, All, AllScenes
	}

	/// <summary>
	/// Rotating a game object with a component (e.g. fading a rotation over time).
	/// </summary>
	public class RotateComponentSettings : BaseData
	{
	}
}

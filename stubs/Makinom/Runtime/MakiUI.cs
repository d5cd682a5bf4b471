// Stand-in for the base framework (VeldaRia.Makinom): Maki.UI, the UI state of the game: focus,
// cursor, notifications, drag and drop, tooltips and info boxes. Nothing is drawn; the state is
// kept and the events fire.
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	public static partial class Maki
	{
		/// <summary>
		/// The UI state: focus, cursor, notifications, drag and drop and tooltips.
		/// </summary>
		public static class UI
		{
			private static IUIBox focus;

			private static IUIBase cursorOverBox;

			private static IContent uiCursorContent;

			private static DragHandler drag = new DragHandler();

			private static TooltipHandler tooltip = new TooltipHandler();

			private static ScreenMatrix defaultScreenMatrix = new ScreenMatrix();

			private static Dictionary<string, List<IUIBox>> notifications = new Dictionary<string, List<IUIBox>>();

			private static List<IUIBox> boxes = new List<IUIBox>();

			private static List<IUIBox> focusHistory = new List<IUIBox>();

			/// <summary>
			/// True while the focus can't change.
			/// </summary>
			public static bool FocusBlocked = false;

			/// <summary>
			/// True while no notifications are shown.
			/// </summary>
			public static bool NotificationsBlocked = false;

			/// <summary>
			/// True while the notification queues wait.
			/// </summary>
			public static bool NotificationsPaused = false;

			/// <summary>
			/// The transform under the cursor, or null.
			/// </summary>
			public static Transform CursorTransform;

			/// <summary>
			/// Fired when the UI element under the cursor changes.
			/// </summary>
			public static event Notify CursorOverChanged;

			/// <summary>
			/// Fired when a UI box or HUD closes.
			/// </summary>
			public static event UIClosedCall UIClosed;

			/// <summary>
			/// Fired when the focus changes.
			/// </summary>
			public static event Notify FocusChanged;

			/// <summary>
			/// The UI box that has the focus.
			/// </summary>
			public static IUIBox Focus
			{
				get { return UI.focus; }
				set
				{
					if(UI.focus != value && (!UI.FocusBlocked || value == null))
					{
						UI.focus = value;
						if(value != null)
						{
							UI.focusHistory.Remove(value);
							UI.focusHistory.Add(value);
						}
						if(UI.FocusChanged != null)
						{
							UI.FocusChanged();
						}
					}
				}
			}

			/// <summary>
			/// The UI element under the cursor, or null.
			/// </summary>
			public static IUIBase CursorOverBox
			{
				get { return UI.cursorOverBox; }
				set
				{
					if(UI.cursorOverBox != value)
					{
						UI.cursorOverBox = value;
						if(UI.CursorOverChanged != null)
						{
							UI.CursorOverChanged();
						}
					}
				}
			}

			/// <summary>
			/// True while the cursor is over a UI element.
			/// </summary>
			public static bool IsCursorOver
			{
				get { return UI.cursorOverBox != null; }
			}

			/// <summary>
			/// The content shown at the cursor (e.g. a preview).
			/// </summary>
			public static IContent UICursorContent
			{
				get { return UI.uiCursorContent; }
				set { UI.uiCursorContent = value; }
			}

			/// <summary>
			/// The drag and drop state.
			/// </summary>
			public static DragHandler Drag
			{
				get { return UI.drag; }
			}

			/// <summary>
			/// The tooltip state.
			/// </summary>
			public static TooltipHandler Tooltip
			{
				get { return UI.tooltip; }
			}

			/// <summary>
			/// The matrix of the default screen size.
			/// </summary>
			public static ScreenMatrix DefaultScreenMatrix
			{
				get { return UI.defaultScreenMatrix; }
			}

			/// <summary>
			/// The open UI boxes.
			/// </summary>
			public static List<IUIBox> Boxes
			{
				get { return UI.boxes; }
			}

			/// <summary>
			/// Creates and shows an info box with a text for a time (0 or less: until closed).
			/// </summary>
			public static IUIBox CreateInfoBox(IContent title, UIText text, UIBoxSelection uiBox, float time,
				GameObject parentObject, Vector3 offset, bool inputControl)
			{
				UIBoxComponent box = UIBoxComponent.Create(uiBox != null ? uiBox.Settings : null, parentObject);
				box.Title = title;
				box.Text = text;
				box.VisibilityTime = time;
				box.Offset = offset;
				box.InControl = inputControl;
				box.Show();
				return box;
			}

			/// <summary>
			/// True when a UI box that has control is visible.
			/// </summary>
			public static bool IsControledBoxVisible()
			{
				for(int i = 0; i < UI.boxes.Count; i++)
				{
					if(UI.boxes[i].InControl && UI.boxes[i].IsVisible)
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Registers a box as notification under a key.
			/// </summary>
			public static void AddNotification(string key, IUIBox box)
			{
				List<IUIBox> list;
				if(!UI.notifications.TryGetValue(key, out list))
				{
					list = new List<IUIBox>();
					UI.notifications.Add(key, list);
				}
				list.Add(box);
			}

			/// <summary>
			/// Closes the notifications of a key.
			/// </summary>
			public static void CloseNotifications(string key)
			{
				List<IUIBox> list;
				if(UI.notifications.TryGetValue(key, out list))
				{
					UI.notifications.Remove(key);
					for(int i = 0; i < list.Count; i++)
					{
						list[i].Close();
					}
				}
			}

			/// <summary>
			/// Gives the focus to the latest open box that had it, while no box has it (called by a
			/// focused box that closed).
			/// </summary>
			public static void FocusLast()
			{
				if(UI.focus == null && UI.focusHistory.Count > 0)
				{
					UI.focusHistory[UI.focusHistory.Count - 1].RequestFocus();
				}
			}

			/// <summary>
			/// Registers an opened UI box (called by the box).
			/// </summary>
			public static void BoxOpened(IUIBox box)
			{
				if(!UI.boxes.Contains(box))
				{
					UI.boxes.Add(box);
				}
			}

			/// <summary>
			/// Unregisters a closed UI box or HUD, fires UIClosed (called by the box).
			/// </summary>
			public static void BoxClosed(IUIBase box)
			{
				UI.boxes.Remove(box as IUIBox);
				UI.focusHistory.Remove(box as IUIBox);
				foreach(List<IUIBox> list in UI.notifications.Values)
				{
					list.Remove(box as IUIBox);
				}
				if(UI.focus == box)
				{
					UI.focus = null;
				}
				if(UI.cursorOverBox == box)
				{
					UI.CursorOverBox = null;
				}
				if(UI.UIClosed != null)
				{
					UI.UIClosed(box);
				}
			}
		}
	}

	/// <summary>
	/// Notification of a closed UI box or HUD.
	/// </summary>
	public delegate void UIClosedCall(IUIBase box);

	/// <summary>
	/// The matrix that scales the default screen size to the real screen.
	/// </summary>
	public class ScreenMatrix
	{
		/// <summary>
		/// The scaling matrix.
		/// </summary>
		public Matrix4x4 Matrix
		{
			get
			{
				Vector2 screen = Maki.UISystem.defaultScreen;
				if(screen.x <= 0 || screen.y <= 0 || Screen.width <= 0 || Screen.height <= 0)
				{
					return Matrix4x4.identity;
				}
				return Matrix4x4.Scale(new Vector3(Screen.width / screen.x, Screen.height / screen.y, 1));
			}
		}
	}

	/// <summary>
	/// The drag and drop state of the UI.
	/// </summary>
	public class DragHandler
	{
		private DragInfo dragContent;

		private bool dragged = false;

		/// <summary>
		/// Fired when a drag starts.
		/// </summary>
		public event Notify DragStarted;

		/// <summary>
		/// Fired when a drag ends.
		/// </summary>
		public event Notify DragEnded;

		/// <summary>
		/// The dragged content, or null.
		/// </summary>
		public DragInfo DragContent
		{
			get { return this.dragContent; }
		}

		/// <summary>
		/// True while something is dragged.
		/// </summary>
		public bool IsDragging
		{
			get { return this.dragContent != null; }
		}

		/// <summary>
		/// True when the dragged content was moved since the drag started.
		/// </summary>
		public bool WasDragged
		{
			get { return this.dragged; }
		}

		/// <summary>
		/// Starts dragging; a running drag ends first unless replace is set.
		/// </summary>
		public void StartDrag(DragInfo info, bool replace = false)
		{
			if(this.dragContent != null && !replace)
			{
				this.EndDrag();
			}
			this.dragContent = info;
			this.dragged = false;
			if(this.DragStarted != null)
			{
				this.DragStarted();
			}
		}

		/// <summary>
		/// Marks the drag as moved.
		/// </summary>
		public void Dragged()
		{
			if(this.dragContent != null)
			{
				this.dragged = true;
			}
		}

		/// <summary>
		/// Ends the drag.
		/// </summary>
		public void EndDrag()
		{
			if(this.dragContent != null)
			{
				this.dragContent = null;
				this.dragged = false;
				if(this.DragEnded != null)
				{
					this.DragEnded();
				}
			}
		}
	}

	/// <summary>
	/// The tooltip state of the UI.
	/// </summary>
	public class TooltipHandler
	{
		private IContent content;

		/// <summary>
		/// Fired when the tooltip changes.
		/// </summary>
		public event Notify TooltipChanged;

		/// <summary>
		/// The tooltip content: the registered tooltip handlers' content, else the content set.
		/// </summary>
		public IContent TooltipContent
		{
			get
			{
				for(int i = 0; i < MakiExtensionCalls.UI_GetTooltip.Count; i++)
				{
					IContent hooked = MakiExtensionCalls.UI_GetTooltip[i]();
					if(hooked != null)
					{
						return hooked;
					}
				}
				return this.content;
			}
			set
			{
				if(this.content != value)
				{
					this.content = value;
					this.FireChanged();
				}
			}
		}

		/// <summary>
		/// Fires the tooltip changed event.
		/// </summary>
		public void FireChanged()
		{
			if(this.TooltipChanged != null)
			{
				this.TooltipChanged();
			}
		}
	}
}

using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Queues notification boxes (e.g. the battle info of a combatant): waiting boxes open when displayed ones close.
	/// </summary>
	public class NotificationHandler
	{
		/// <summary>
		/// The displayed boxes.
		/// </summary>
		protected List<IUIBox> displayed = new List<IUIBox>();

		/// <summary>
		/// The waiting boxes.
		/// </summary>
		protected List<IUIBox> waiting = new List<IUIBox>();

		/// <summary>
		/// The most boxes displayed at once.
		/// </summary>
		protected int maxDisplayCount = 1;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public NotificationHandler()
		{
		}

		/// <summary>
		/// Gets the latest displayed box (or <c>null</c>).
		/// </summary>
		public virtual IUIBox Current
		{
			get
			{
				this.Update();
				return this.displayed.Count > 0 ? this.displayed[this.displayed.Count - 1] : null;
			}
		}

		/// <summary>
		/// Adds a notification box.
		/// </summary>
		/// <param name="box">The box.</param>
		/// <param name="queueType">How the box is queued:
		/// Queue waits until fewer than the most boxes are displayed, Replace closes the displayed boxes,
		/// Add displays it at once.</param>
		/// <param name="maxDisplayCount">The most boxes displayed at once (queue).</param>
		public virtual void AddNotification(IUIBox box, NotificationQueueType queueType, int maxDisplayCount)
		{
			if (box != null)
			{
				this.maxDisplayCount = Math.Max(1, maxDisplayCount);
				this.Update();
				if (NotificationQueueType.Replace == queueType)
				{
					for (int i = 0; i < this.displayed.Count; i++)
					{
						this.displayed[i].Close();
					}
					this.displayed.Clear();
					for (int i = 0; i < this.waiting.Count; i++)
					{
						this.waiting[i].CloseImmediately();
					}
					this.waiting.Clear();
					this.Open(box);
				}
				else if (NotificationQueueType.Add == queueType ||
					this.displayed.Count < this.maxDisplayCount)
				{
					this.Open(box);
				}
				else
				{
					this.waiting.Add(box);
				}
			}
		}

		/// <summary>
		/// Removes closed boxes and opens waiting boxes while fewer than the most boxes are displayed.
		/// </summary>
		public virtual void Update()
		{
			this.displayed.RemoveAll(delegate(IUIBox box)
			{
				return box.IsClosingOrClosed;
			});
			while (this.waiting.Count > 0 && this.displayed.Count < this.maxDisplayCount)
			{
				IUIBox box = this.waiting[0];
				this.waiting.RemoveAt(0);
				this.Open(box);
			}
		}

		/// <summary>
		/// Opens and displays a box.
		/// </summary>
		/// <param name="box">The box.</param>
		protected virtual void Open(IUIBox box)
		{
			box.Open();
			this.displayed.Add(box);
		}
	}
}

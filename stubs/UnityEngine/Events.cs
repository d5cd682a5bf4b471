// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	/// <summary>Base of engine events: the listeners added at run time.</summary>
	[Serializable]
	public abstract class UnityEventBase
	{

		public abstract void RemoveAllListeners();
	}

	/// <summary>An event without arguments.</summary>
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		/// <summary>
		/// No AddListener exists in this stub, unlike Unity's UnityEvent, so nothing shown here
		/// adds to this list and Invoke calls no one.
		/// </summary>
		private List<UnityAction> listeners = new List<UnityAction>();

		public override void RemoveAllListeners() { this.listeners.Clear(); }

		public void Invoke()
		{
			foreach(UnityAction call in this.listeners.ToArray())
			{
				call();
			}
		}
	}

	/// <summary>An event with one argument.</summary>
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public override void RemoveAllListeners() { this.listeners.Clear(); }

		public void Invoke(T0 arg0)
		{
			foreach(UnityAction<T0> call in this.listeners.ToArray())
			{
				call(arg0);
			}
		}
	}

	/// <summary>An event with two arguments.</summary>
	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		private List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();

		public override void RemoveAllListeners() { this.listeners.Clear(); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach(UnityAction<T0, T1> call in this.listeners.ToArray())
			{
				call(arg0, arg1);
			}
		}
	}

	/// <summary>An event with three arguments.</summary>
	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		private List<UnityAction<T0, T1, T2>> listeners = new List<UnityAction<T0, T1, T2>>();

		public override void RemoveAllListeners() { this.listeners.Clear(); }

		public void Invoke(T0 arg0, T1 arg1, T2 arg2)
		{
			foreach(UnityAction<T0, T1, T2> call in this.listeners.ToArray())
			{
				call(arg0, arg1, arg2);
			}
		}
	}
}

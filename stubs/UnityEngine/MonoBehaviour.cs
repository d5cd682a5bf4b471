// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The base of scripts: the engine calls their messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy) and runs their coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override Component CloneFor(GameObject go)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CloneFor(go);
			copy.coroutines = new List<Coroutine>();
			return copy;
		}

		/// <summary>Starts a coroutine: it runs to its first yield now, then advances each frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			Coroutine co = new Coroutine(this, routine);
			this.coroutines.Add(co);
			co.Step();
			if(co.done)
			{
				this.coroutines.Remove(co);
			}
			return co;
		}

		/// <summary>Starts the named coroutine method.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return this.StartCoroutine(methodName, null);
		}

		/// <summary>Starts the named coroutine method with an argument.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = this.FindMethod(methodName);
			if(m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			Coroutine co = this.StartCoroutine(routine);
			co.methodName = methodName;
			return co;
		}

		/// <summary>Stops every coroutine of this script.</summary>
		public void StopAllCoroutines()
		{
			foreach(Coroutine co in this.coroutines)
			{
				co.done = true;
			}
			this.coroutines.Clear();
		}

		private MethodInfo FindMethod(string methodName)
		{
			for(Type t = this.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name == methodName && m.GetParameters().Length <= 1)
					{
						return m;
					}
				}
			}
			return null;
		}

		/// <summary>Calls the named method after the given seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			this.InvokeRepeating(methodName, time, -1);
		}

		/// <summary>Calls the named method after the given seconds, then every repeatRate seconds.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			MethodInfo m = this.FindMethod(methodName);
			if(m == null)
			{
				Debug.LogError("Trying to Invoke method: " + this.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			EngineHost.Invocation call = null;
			Action run = null;
			run = () =>
			{
				if(this.destroyed || !this.isActiveAndEnabled)
				{
					return;
				}
				m.Invoke(this, null);
				if(repeatRate > 0 && !call.cancelled)
				{
					call = EngineHost.Schedule(Time.time + repeatRate, false, run);
					call.owner = this;
					call.methodName = methodName;
				}
			};
			call = EngineHost.Schedule(Time.time + time, false, run);
			call.owner = this;
			call.methodName = methodName;
		}

		/// <summary>Writes to the console.</summary>
		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	/// <summary>Something a coroutine yields to wait.</summary>
	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine: a stack of enumerators advanced each frame.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		private Stack<IEnumerator> stack = new Stack<IEnumerator>();

		private object waitingOn;

		private float waitUntil;

		internal bool done;

		internal bool atEndOfFrame;

		internal int lastFrame = -1;

		internal string methodName;

		internal MonoBehaviour owner;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.stack.Push(routine);
		}

		internal bool Runs(IEnumerator routine)
		{
			return this.stack.Contains(routine);
		}

		/// <summary>Whether the current wait is over.</summary>
		private bool Ready(bool endOfFrame)
		{
			object w = this.waitingOn;
			if(w == null)
			{
				return !this.atEndOfFrame || endOfFrame;
			}
			if(w is WaitForSeconds)
			{
				return Time.time >= this.waitUntil;
			}
			if(w is WaitForSecondsRealtime)
			{
				return Time.realtimeSinceStartup >= this.waitUntil;
			}
			if(w is Coroutine other)
			{
				return other.done;
			}
			if(w is CustomYieldInstruction custom)
			{
				return !custom.keepWaiting;
			}
			if(w is AsyncOperation op)
			{
				return op.isDone;
			}
			return true;
		}

		/// <summary>Advances when its wait is over; returns false once finished.</summary>
		internal void Step(bool endOfFrame = false)
		{
			if(this.done || !this.Ready(endOfFrame))
			{
				return;
			}
			this.waitingOn = null;
			this.atEndOfFrame = false;
			this.lastFrame = Time.frameCount;
			while(this.stack.Count > 0)
			{
				IEnumerator top = this.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch(Exception ex)
				{
					Debug.LogException(ex);
					this.done = true;
					return;
				}
				if(this.done)
				{
					return;
				}
				if(!more)
				{
					this.stack.Pop();
					continue;
				}
				object y = top.Current;
				if(y is IEnumerator nested)
				{
					this.stack.Push(nested);
					continue;
				}
				if(y is WaitForSeconds wfs)
				{
					this.waitUntil = Time.time + wfs.seconds;
				}
				else if(y is WaitForSecondsRealtime wfr)
				{
					this.waitUntil = Time.realtimeSinceStartup + wfr.waitTime;
				}
				else if(y is WaitForEndOfFrame)
				{
					this.atEndOfFrame = true;
				}
				this.waitingOn = y is WaitForEndOfFrame || y is WaitForFixedUpdate ? null : y;
				if(y is CustomYieldInstruction || y is Coroutine || y is AsyncOperation)
				{
					if(this.Ready(false))
					{
						this.waitingOn = null;
					}
				}
				return;
			}
			this.done = true;
		}
	}

	/// <summary>Waits the given seconds of scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Waits the given seconds of unscaled time.</summary>
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		/// <summary>The seconds to wait.</summary>
		public float waitTime { get; set; }

		private float until = -1;

		public WaitForSecondsRealtime(float time)
		{
			this.waitTime = time;
		}

		public override bool keepWaiting
		{
			get
			{
				if(this.until < 0)
				{
					this.until = Time.realtimeSinceStartup + this.waitTime;
				}
				return Time.realtimeSinceStartup < this.until;
			}
		}
	}

	/// <summary>Waits until the end of the frame (after LateUpdate).</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Waits one frame (no physics here).</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>A yield instruction that waits while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		/// <summary>Whether to keep waiting.</summary>
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return this.keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	/// <summary>A background operation (scene loads here finish at once).</summary>
	public class AsyncOperation : YieldInstruction
	{
		private bool finished;

		private Action<AsyncOperation> completedHandlers;

		/// <summary>Whether the operation finished.</summary>
		public bool isDone
		{
			get { return this.finished; }
		}

		/// <summary>0 to 1; 1 when done.</summary>
		public float progress
		{
			get { return this.finished ? 1 : 0; }
		}

		/// <summary>Kept.</summary>
		public int priority { get; set; }

		/// <summary>Fired when the operation finishes (at once if it already has).</summary>
		public event Action<AsyncOperation> completed
		{
			add
			{
				if(this.finished)
				{
					value(this);
				}
				else
				{
					this.completedHandlers += value;
				}
			}
			remove { this.completedHandlers -= value; }
		}

		internal void Finish()
		{
			this.finished = true;
			if(this.completedHandlers != null)
			{
				this.completedHandlers(this);
			}
		}
	}
}

// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>Host-side: drives the stand-in engine from a host program or a test (time, input, frames, OnGUI, scene loads).</summary>
	public static class EngineHost
	{
		internal sealed class Invocation
		{
			public float at;

			public bool realtime;

			public Action action;

			public bool cancelled;

			public MonoBehaviour owner;

			public string methodName;
		}

		private static List<Invocation> pending = new List<Invocation>();

		/// <summary>Host-side: fired once a frame after the coroutines and before LateUpdate, with the scaled and unscaled delta time (tween engines hook in here).</summary>
		public static event Action<float, float> FrameUpdate;

		internal static Invocation Schedule(float at, bool realtime, Action action)
		{
			Invocation call = new Invocation { at = at, realtime = realtime, action = action };
			pending.Add(call);
			return call;
		}

		/// <summary>Host-side: advances Time by deltaTime (scaled by Time.timeScale for game time) without running scripts.</summary>
		public static void AdvanceTime(float deltaTime)
		{
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.unscaledTime += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.frameCount++;
		}

		/// <summary>Host-side: runs one frame of deltaTime seconds over all live game objects: advances Time, calls Start once
		/// (for new behaviours), then Update, advances coroutines and due Invokes/delayed destroys, fires FrameUpdate (tweens),
		/// then LateUpdate and the end-of-frame coroutines; the key Down/Up states of this frame end with it.</summary>
		public static void Frame(float deltaTime)
		{
			AdvanceTime(deltaTime);
			List<Behaviour> live = LiveBehaviours();
			foreach(Behaviour b in live)
			{
				if(b.isActiveAndEnabled && Lifecycle.started.Add(b))
				{
					Lifecycle.Call(b, Lifecycle.Start);
				}
			}
			foreach(Behaviour b in live)
			{
				if(b.isActiveAndEnabled && Lifecycle.started.Contains(b))
				{
					Lifecycle.Call(b, Lifecycle.Update);
				}
			}
			StepCoroutines(live, false);
			RunDue();
			if(FrameUpdate != null)
			{
				FrameUpdate(Time.deltaTime, Time.unscaledDeltaTime);
			}
			foreach(Behaviour b in live)
			{
				if(b.isActiveAndEnabled && Lifecycle.started.Contains(b))
				{
					Lifecycle.Call(b, Lifecycle.LateUpdate);
				}
			}
			StepCoroutines(LiveBehaviours(), true);
			Input.EndFrame();
		}

		/// <summary>Host-side: runs the given number of frames of deltaTime seconds each.</summary>
		public static void Frames(int count, float deltaTime)
		{
			for(int i = 0; i < count; i++)
			{
				Frame(deltaTime);
			}
		}

		/// <summary>Host-side: calls OnGUI on every active, enabled behaviour (Event.current is a Repaint event).</summary>
		public static void GUI()
		{
			Event.current = new Event { type = EventType.Repaint, mousePosition = Input.mousePosition };
			foreach(Behaviour b in LiveBehaviours())
			{
				if(b.isActiveAndEnabled)
				{
					Lifecycle.Call(b, Lifecycle.OnGUI);
				}
			}
		}

		/// <summary>Host-side: presses a key (held until released; GetKeyDown is true for the next frame).</summary>
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		/// <summary>Host-side: releases a key (GetKeyUp is true for the next frame).</summary>
		public static void ReleaseKey(KeyCode key)
		{
			Input.Release(key);
		}

		/// <summary>Host-side: sets the value GetAxis/GetAxisRaw return for a named axis (keys also drive Horizontal/Vertical).</summary>
		public static void SetAxis(string axisName, float value)
		{
			Input.axes[axisName] = value;
		}

		/// <summary>Host-side: sets the mouse position in screen pixels.</summary>
		public static void SetMousePosition(Vector3 position)
		{
			Input.mousePosition = position;
		}

		/// <summary>Host-side: loads a scene by name (see SceneManager.LoadScene): fires SceneManager.sceneLoaded.</summary>
		public static void LoadScene(string sceneName)
		{
			SceneManager.LoadScene(sceneName);
		}

		/// <summary>Host-side: sets the screen size in pixels.</summary>
		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>Host-side: destroys every game object and clears time, input and pending calls (for tests).</summary>
		public static void Reset()
		{
			foreach(GameObject go in GameObject.All.ToArray())
			{
				if(go.transform.parent == null)
				{
					Object.DestroyImmediate(go);
				}
			}
			pending.Clear();
			Input.Clear();
			Time.Reset();
		}

		private static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach(GameObject go in GameObject.All.ToArray())
			{
				if(go.activeInHierarchy)
				{
					foreach(Component c in go.components)
					{
						if(c is Behaviour b)
						{
							list.Add(b);
						}
					}
				}
			}
			return list;
		}

		private static void StepCoroutines(List<Behaviour> live, bool endOfFrame)
		{
			foreach(Behaviour b in live)
			{
				if(b is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					foreach(Coroutine co in mb.coroutines.ToArray())
					{
						if(endOfFrame == co.atEndOfFrame && (endOfFrame || co.lastFrame != Time.frameCount))
						{
							co.Step(endOfFrame);
						}
						if(co.done)
						{
							mb.coroutines.Remove(co);
						}
					}
				}
			}
		}

		private static void RunDue()
		{
			foreach(Invocation call in pending.ToArray())
			{
				if(call.cancelled)
				{
					pending.Remove(call);
				}
				else if((call.realtime ? Time.realtimeSinceStartup : Time.time) >= call.at)
				{
					pending.Remove(call);
					call.action();
				}
			}
		}
	}

	/// <summary>Game time, advanced by the host (EngineHost.Frame).</summary>
	public static class Time
	{
		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get; internal set; }

		/// <summary>Scaled seconds of the last frame.</summary>
		public static float deltaTime { get; internal set; }

		/// <summary>Unscaled seconds of the last frame.</summary>
		public static float unscaledDeltaTime { get; internal set; }

		/// <summary>Unscaled seconds since the start.</summary>
		public static float unscaledTime { get; internal set; }

		/// <summary>Unscaled seconds since the start (host time, not the wall clock).</summary>
		public static float realtimeSinceStartup { get; internal set; }

		/// <summary>Scaled seconds since the last scene load.</summary>
		public static float timeSinceLevelLoad { get; internal set; }

		/// <summary>Frames run so far.</summary>
		public static int frameCount { get; internal set; }

		/// <summary>The scale of game time (1 = real time, 0 = paused).</summary>
		public static float timeScale { get; set; } = 1;

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			unscaledDeltaTime = 0;
			unscaledTime = 0;
			realtimeSinceStartup = 0;
			timeSinceLevelLoad = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}
}

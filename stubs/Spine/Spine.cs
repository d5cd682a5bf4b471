// Stand-in for the Spine runtime: keeps skeletons, skins and animation tracks and runs track time; poses and draws nothing.
using System;
using System.Collections.Generic;

namespace Spine
{
	/// <summary>An animation of a skeleton: its name and duration.</summary>
	public class Animation
	{
		public Animation(string name, float duration)
		{
			this.Name = name;
			this.Duration = duration;
		}

		public string Name { get; private set; }

		public float Duration { get; set; }

		public override string ToString()
		{
			return this.Name;
		}
	}

	/// <summary>A skin: a named set of attachments.</summary>
	public class Skin
	{
		public Skin(string name)
		{
			this.Name = name;
		}

		public string Name { get; private set; }

		public override string ToString()
		{
			return this.Name;
		}
	}

	/// <summary>The data of a skeleton: its animations and skins. Without loaded art, names asked for are added as empty entries.</summary>
	public class SkeletonData
	{
		public string Name { get; set; } = "";

		public List<Animation> Animations { get; } = new List<Animation>();

		public List<Skin> Skins { get; } = new List<Skin>();

		public Skin DefaultSkin { get; set; }

		public Animation FindAnimation(string animationName)
		{
			return this.Animations.Find(a => a.Name == animationName);
		}

		public Skin FindSkin(string skinName)
		{
			return this.Skins.Find(s => s.Name == skinName);
		}
	}

	/// <summary>A skeleton: its data, skin and scale; setup poses are kept as a count of resets.</summary>
	public class Skeleton
	{
		/// <summary>How physics is updated with the world transform.</summary>
		public enum Physics
		{
			None = 0, Reset = 1, Update = 2, Pose = 3
		}

		public Skeleton(SkeletonData data)
		{
			this.Data = data ?? new SkeletonData();
			this.Skin = this.Data.DefaultSkin;
		}

		public SkeletonData Data { get; private set; }

		public Skin Skin { get; set; }

		public float ScaleX { get; set; } = 1;

		public float ScaleY { get; set; } = 1;

		public float X { get; set; }

		public float Y { get; set; }

		public float R { get; set; } = 1;

		public float G { get; set; } = 1;

		public float B { get; set; } = 1;

		public float A { get; set; } = 1;

		/// <summary>Times the bones were reset to the setup pose.</summary>
		public int BonesSetupCount { get; private set; }

		/// <summary>Times the slots were reset to the setup pose.</summary>
		public int SlotsSetupCount { get; private set; }

		/// <summary>Sets the skin by name (added to the data when not there).</summary>
		public void SetSkin(string skinName)
		{
			Skin skin = this.Data.FindSkin(skinName);
			if(skin == null)
			{
				skin = new Skin(skinName);
				this.Data.Skins.Add(skin);
			}
			this.Skin = skin;
		}

		public void SetSkin(Skin newSkin)
		{
			this.Skin = newSkin;
		}

		public void SetToSetupPose()
		{
			this.SetBonesToSetupPose();
			this.SetSlotsToSetupPose();
		}

		public void SetBonesToSetupPose()
		{
			this.BonesSetupCount++;
		}

		public void SetSlotsToSetupPose()
		{
			this.SlotsSetupCount++;
		}

		public void UpdateWorldTransform(Physics physics)
		{
		}

		public void UpdateWorldTransform()
		{
		}
	}

	/// <summary>An animation playing on a track: its time, loop and events.</summary>
	public class TrackEntry
	{
		internal bool completeFired;

		internal int loopsDone;

		public Animation Animation { get; internal set; }

		public int TrackIndex { get; internal set; }

		public bool Loop { get; set; }

		/// <summary>Seconds since the entry began.</summary>
		public float TrackTime { get; set; }

		public float TimeScale { get; set; } = 1;

		public float Delay { get; set; }

		public TrackEntry Next { get; internal set; }

		/// <summary>The time within the animation (wrapped when looping, held at the end otherwise).</summary>
		public float AnimationTime
		{
			get
			{
				float d = this.Animation != null ? this.Animation.Duration : 0;
				if(d <= 0)
				{
					return 0;
				}
				return this.Loop ? this.TrackTime % d : Math.Min(this.TrackTime, d);
			}
		}

		public bool IsComplete
		{
			get { return this.Animation == null || this.TrackTime >= this.Animation.Duration; }
		}

		public event AnimationState.TrackEntryDelegate Start;

		public event AnimationState.TrackEntryDelegate Interrupt;

		public event AnimationState.TrackEntryDelegate End;

		public event AnimationState.TrackEntryDelegate Dispose;

		public event AnimationState.TrackEntryDelegate Complete;

		internal void OnStart() { if(this.Start != null) { this.Start(this); } }

		internal void OnInterrupt() { if(this.Interrupt != null) { this.Interrupt(this); } }

		internal void OnEnd() { if(this.End != null) { this.End(this); } }

		internal void OnDispose() { if(this.Dispose != null) { this.Dispose(this); } }

		internal void OnComplete() { if(this.Complete != null) { this.Complete(this); } }

		public override string ToString()
		{
			return this.Animation != null ? this.Animation.Name : "<none>";
		}
	}

	/// <summary>The animation tracks of a skeleton; Update runs their time and fires Complete at each end of an animation.</summary>
	public class AnimationState
	{
		/// <summary>A track entry event.</summary>
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		private List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(AnimationStateData data)
		{
			this.Data = data ?? new AnimationStateData(new SkeletonData());
		}

		public AnimationStateData Data { get; private set; }

		public float TimeScale { get; set; } = 1;

		public event TrackEntryDelegate Start;

		public event TrackEntryDelegate Interrupt;

		public event TrackEntryDelegate End;

		public event TrackEntryDelegate Complete;

		/// <summary>The entry on a track, or null.</summary>
		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex >= 0 && trackIndex < this.tracks.Count ? this.tracks[trackIndex] : null;
		}

		/// <summary>The animation of that name (added with no length when the data has no such animation: no art is loaded here).</summary>
		private Animation Find(string animationName)
		{
			SkeletonData data = this.Data.SkeletonData;
			Animation a = data.FindAnimation(animationName);
			if(a == null)
			{
				a = new Animation(animationName, 0);
				data.Animations.Add(a);
			}
			return a;
		}

		/// <summary>Plays an animation on a track now, replacing the current entry.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return this.SetAnimation(trackIndex, this.Find(animationName), loop);
		}

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			while(this.tracks.Count <= trackIndex)
			{
				this.tracks.Add(null);
			}
			TrackEntry old = this.tracks[trackIndex];
			if(old != null)
			{
				old.OnInterrupt();
				if(this.Interrupt != null)
				{
					this.Interrupt(old);
				}
				this.EndEntry(old);
			}
			TrackEntry entry = new TrackEntry { Animation = animation, Loop = loop, TrackIndex = trackIndex };
			this.tracks[trackIndex] = entry;
			entry.OnStart();
			if(this.Start != null)
			{
				this.Start(entry);
			}
			return entry;
		}

		private void EndEntry(TrackEntry entry)
		{
			entry.OnEnd();
			if(this.End != null)
			{
				this.End(entry);
			}
			entry.OnDispose();
		}

		public void ClearTracks()
		{
			for(int i = 0; i < this.tracks.Count; i++)
			{
				this.ClearTrack(i);
			}
			this.tracks.Clear();
		}

		public void ClearTrack(int trackIndex)
		{
			TrackEntry entry = this.GetCurrent(trackIndex);
			if(entry != null)
			{
				this.tracks[trackIndex] = null;
				this.EndEntry(entry);
			}
		}

		/// <summary>Runs the track time; fires Complete each time an animation reaches its end, then starts a queued entry.</summary>
		public void Update(float delta)
		{
			delta *= this.TimeScale;
			for(int i = 0; i < this.tracks.Count; i++)
			{
				TrackEntry entry = this.tracks[i];
				if(entry == null)
				{
					continue;
				}
				entry.TrackTime += delta * entry.TimeScale;
				float d = entry.Animation != null ? entry.Animation.Duration : 0;
				if(entry.Loop)
				{
					int loops = d > 0 ? (int)(entry.TrackTime / d) : 1;
					while(entry.loopsDone < loops && this.tracks[i] == entry)
					{
						entry.loopsDone++;
						this.FireComplete(entry);
					}
				}
				else if(!entry.completeFired && entry.TrackTime >= d)
				{
					entry.completeFired = true;
					this.FireComplete(entry);
				}
				if(this.tracks[i] == entry && entry.Next != null && (entry.completeFired || entry.loopsDone > 0) && entry.TrackTime >= d + entry.Next.Delay)
				{
					TrackEntry next = entry.Next;
					this.tracks[i] = next;
					this.EndEntry(entry);
					next.OnStart();
					if(this.Start != null)
					{
						this.Start(next);
					}
				}
			}
		}

		private void FireComplete(TrackEntry entry)
		{
			entry.OnComplete();
			if(this.Complete != null)
			{
				this.Complete(entry);
			}
		}

		/// <summary>Poses the skeleton from the tracks: nothing to pose here.</summary>
		public bool Apply(Skeleton skeleton)
		{
			return this.tracks.Exists(t => t != null);
		}
	}

	/// <summary>The mix settings of an animation state.</summary>
	public class AnimationStateData
	{
		public AnimationStateData(SkeletonData skeletonData)
		{
			this.SkeletonData = skeletonData;
		}

		public SkeletonData SkeletonData { get; private set; }
	}
}

namespace Spine.Unity
{
	using UnityEngine;

	/// <summary>Called around the skeleton's update.</summary>
	public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

	/// <summary>Something that animates a skeleton.</summary>
	public interface ISkeletonAnimation
	{
		event UpdateBonesDelegate UpdateLocal;

		event UpdateBonesDelegate UpdateWorld;

		event UpdateBonesDelegate UpdateComplete;

		Skeleton Skeleton { get; }
	}

	/// <summary>Something with an animation state.</summary>
	public interface IAnimationStateComponent
	{
		Spine.AnimationState AnimationState { get; }
	}

	/// <summary>The skeleton data of a skeleton component.</summary>
	public class SkeletonDataAsset : ScriptableObject
	{
		private SkeletonData data;

		public float scale = 0.01f;

		public SkeletonData GetSkeletonData(bool quiet)
		{
			if(this.data == null)
			{
				this.data = new SkeletonData { Name = this.name };
			}
			return this.data;
		}

		public AnimationStateData GetAnimationStateData()
		{
			return new AnimationStateData(this.GetSkeletonData(true));
		}
	}

	/// <summary>Holds a skeleton built from its data asset.</summary>
	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;

		public string initialSkinName;

		public bool initialFlipX;

		public bool initialFlipY;

		protected Skeleton skeleton;

		/// <summary>Whether the skeleton was built.</summary>
		public bool valid;

		public Skeleton Skeleton
		{
			get
			{
				this.Initialize(false);
				return this.skeleton;
			}
		}

		/// <summary>Builds the skeleton (again, with overwrite).</summary>
		public virtual void Initialize(bool overwrite, bool quiet = false)
		{
			if(this.valid && !overwrite)
			{
				return;
			}
			if(this.skeletonDataAsset == null)
			{
				this.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
			}
			this.skeleton = new Skeleton(this.skeletonDataAsset.GetSkeletonData(quiet));
			if(!string.IsNullOrEmpty(this.initialSkinName))
			{
				this.skeleton.SetSkin(this.initialSkinName);
			}
			this.skeleton.ScaleX = this.initialFlipX ? -1 : 1;
			this.skeleton.ScaleY = this.initialFlipY ? -1 : 1;
			this.valid = true;
		}

		public virtual void Awake()
		{
			this.Initialize(false);
		}
	}

	/// <summary>A skeleton with an animation state, advanced each frame: BeforeApply, Apply, UpdateLocal, UpdateWorld, UpdateComplete.</summary>
	public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation, IAnimationStateComponent
	{
		private Spine.AnimationState state;

		public string startingAnimation;

		public bool startingLoop;

		public float timeScale = 1;

		public bool loop;

		public event UpdateBonesDelegate BeforeApply;

		public event UpdateBonesDelegate UpdateLocal;

		public event UpdateBonesDelegate UpdateWorld;

		public event UpdateBonesDelegate UpdateComplete;

		public Spine.AnimationState AnimationState
		{
			get
			{
				this.Initialize(false);
				return this.state;
			}
		}

		/// <summary>Builds the skeleton and a new animation state (playing the starting animation).</summary>
		public override void Initialize(bool overwrite, bool quiet = false)
		{
			if(this.valid && !overwrite)
			{
				return;
			}
			base.Initialize(overwrite, quiet);
			this.state = new Spine.AnimationState(this.skeletonDataAsset.GetAnimationStateData());
			if(!string.IsNullOrEmpty(this.startingAnimation))
			{
				this.state.SetAnimation(0, this.startingAnimation, this.startingLoop);
			}
		}

		/// <summary>Advances the animation state by the frame's time.</summary>
		public virtual void Update()
		{
			this.Update(Time.deltaTime);
		}

		/// <summary>Advances the animation state by deltaTime and fires the update events.</summary>
		public virtual void Update(float deltaTime)
		{
			if(!this.valid)
			{
				return;
			}
			this.state.Update(deltaTime * this.timeScale);
			if(this.BeforeApply != null)
			{
				this.BeforeApply(this);
			}
			this.state.Apply(this.skeleton);
			if(this.UpdateLocal != null)
			{
				this.UpdateLocal(this);
			}
			this.skeleton.UpdateWorldTransform(Skeleton.Physics.Update);
			if(this.UpdateWorld != null)
			{
				this.UpdateWorld(this);
			}
			if(this.UpdateComplete != null)
			{
				this.UpdateComplete(this);
			}
		}
	}
}

// Stand-in for the base framework (VeldaRia.Makinom): HUDs. A HUD setting creates a HUD instance
// that ticks with Maki.Instance, opens its HUD while it is visible and closes it when not (the
// project's HUDs set to display automatically get their instance on the first frame after the
// project loaded); HUDs keep their user, position and open state and hand the user to their
// prefab's content provider. A navigation bar HUD's instance keeps the points of its point kinds
// while it is open (registered with each kind for added and removed objects) and places them
// around the player's forward direction each frame. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A HUD: shows content of a user.
	/// </summary>
	public interface IHUD : IUIBase
	{
		/// <summary>
		/// The tint color of the HUD.
		/// </summary>
		Color TintColor
		{
			get;
			set;
		}

		/// <summary>
		/// The layout the HUD is placed with.
		/// </summary>
		UIBaseLayout Layout
		{
			get;
			set;
		}

		/// <summary>
		/// The user the HUD shows (e.g. a combatant).
		/// </summary>
		object User
		{
			get;
			set;
		}

		/// <summary>
		/// The offset on the screen.
		/// </summary>
		Vector2 ScreenOffset
		{
			get;
			set;
		}

		/// <summary>
		/// The base offset of the HUD.
		/// </summary>
		Vector2 BaseOffset
		{
			get;
			set;
		}

		/// <summary>
		/// The game object the HUD is placed at, or null.
		/// </summary>
		GameObject AtGameObject
		{
			get;
			set;
		}

		/// <summary>
		/// True while the cursor is over the HUD.
		/// </summary>
		bool IsCursorOver
		{
			get;
		}

		/// <summary>
		/// Sets the user and input ID.
		/// </summary>
		void Init(object user, int inputID);

		/// <summary>
		/// Opens the HUD.
		/// </summary>
		void Open();

		/// <summary>
		/// The open state of the HUD (Remove: it is removed after closing).
		/// </summary>
		UIBoxState State
		{
			get;
		}

		/// <summary>
		/// The HUD is removed after closing.
		/// </summary>
		void SetRemoveAfterClose(bool remove = true);

		/// <summary>
		/// Places the HUD relative to another HUD.
		/// </summary>
		void SetRelativeTo(IHUD other, TextAnchor anchor);
	}

	/// <summary>
	/// A HUD setting: the HUD type and how it's displayed.
	/// </summary>
	public class HUDSetting : BaseIndexData
	{
		/// <summary>
		/// The HUD is displayed automatically (e.g. for each combatant).
		/// </summary>
		public bool autoDisplay = false;

		/// <summary>
		/// The input ID of the HUD.
		/// </summary>
		public SchematicInputID inputID = new SchematicInputID();

		/// <summary>
		/// The HUD type's settings.
		/// </summary>
		public BaseHUDSetting settings;

		public HUDSetting()
		{
		}

		/// <summary>
		/// Creates the HUD's instance, null without a HUD type.
		/// </summary>
		public HUDInstance CreateInstance()
		{
			return this.settings != null ? this.settings.CreateInstance(this) : null;
		}
	}

	/// <summary>
	/// The HUDs of the project.
	/// </summary>
	public class HUDsHandler
	{
		private List<HUDSetting> huds = new List<HUDSetting>();

		private List<HUDInstance> instances = new List<HUDInstance>();

		/// <summary>
		/// The number of HUDs.
		/// </summary>
		public int Count
		{
			get { return this.huds.Count; }
		}

		/// <summary>
		/// The HUD at an index, or null.
		/// </summary>
		public HUDSetting Get(int index)
		{
			return index >= 0 && index < this.huds.Count ? this.huds[index] : null;
		}

		/// <summary>
		/// Adds a HUD of the project.
		/// </summary>
		public void Add(HUDSetting hud)
		{
			if(hud != null && !this.huds.Contains(hud))
			{
				this.huds.Add(hud);
			}
		}

		/// <summary>
		/// Takes the HUDs of a project (removing the instances of the HUDs before); the HUDs set to
		/// display automatically get their instances on the next frame, when the game is initialized.
		/// </summary>
		public void Load(MakinomProjectAsset project)
		{
			this.huds.Clear();
			for(int i = 0; i < this.instances.Count; i++)
			{
				this.instances[i].Remove();
			}
			this.instances.Clear();
			if(project != null)
			{
				List<HUDAsset> assets = project.GetAssets<HUDAsset>();
				for(int i = 0; i < assets.Count; i++)
				{
					this.Add(assets[i].Settings);
				}
			}
			Maki.Instance.Tick -= this.CreateInstances;
			Maki.Instance.Tick += this.CreateInstances;
		}

		/// <summary>
		/// Creates the instances of the HUDs set to display automatically.
		/// </summary>
		private void CreateInstances()
		{
			Maki.Instance.Tick -= this.CreateInstances;
			for(int i = 0; i < this.huds.Count; i++)
			{
				if(this.huds[i].autoDisplay && this.huds[i].settings != null && this.huds[i].settings.UseAutoCreate)
				{
					HUDInstance instance = this.huds[i].CreateInstance();
					if(instance != null)
					{
						this.instances.Add(instance);
					}
				}
			}
		}
	}

	/// <summary>
	/// A HUD type's settings: creates the HUD and its instance.
	/// </summary>
	public abstract class BaseHUDSetting : BaseTypeData
	{
		/// <summary>
		/// Creates the HUD.
		/// </summary>
		public abstract IUIBase CreateHUD(HUDSetting settings);

		/// <summary>
		/// Creates the HUD's instance.
		/// </summary>
		public abstract HUDInstance CreateInstance(HUDSetting settings);

		/// <summary>
		/// Creates the HUD under a parent (e.g. a transform), null when the HUD type has no such HUD.
		/// </summary>
		public virtual object CreateHUD(object parent)
		{
			return null;
		}

		/// <summary>
		/// True when the HUD's instance is created automatically.
		/// </summary>
		public virtual bool UseAutoCreate
		{
			get { return true; }
		}
	}

	/// <summary>
	/// The running instance of a HUD: ticks each frame, opens its HUD while visible.
	/// </summary>
	public abstract class HUDInstance
	{
		/// <summary>
		/// The HUD's settings.
		/// </summary>
		protected HUDSetting settings;

		/// <summary>
		/// The instance's notifications are registered.
		/// </summary>
		protected bool isRegistered = false;

		/// <summary>
		/// The HUD is open.
		/// </summary>
		protected bool isOpen = false;

		/// <summary>
		/// The instance is called (shows its HUD while visible).
		/// </summary>
		protected bool isCalled = false;

		/// <summary>
		/// The HUD may be shown (set by the instance's owner, e.g. from its conditions); with
		/// false the HUD is closed whatever IsVisible says.
		/// </summary>
		public bool visible = true;

		/// <summary>
		/// The call of the HUD's checks.
		/// </summary>
		protected DataCall call = new DataCall();

		public HUDInstance()
		{
			Maki.Instance.Tick += this.Tick;
		}

		/// <summary>
		/// The HUD's settings.
		/// </summary>
		public HUDSetting Settings
		{
			get { return this.settings; }
		}

		/// <summary>
		/// The instance is called (its HUD shown while visible); an instance not called closes its HUD.
		/// </summary>
		public bool IsCalled
		{
			get { return this.isCalled; }
			set { this.isCalled = value; }
		}

		/// <summary>
		/// Registers the instance's notifications.
		/// </summary>
		public virtual void Register()
		{
			this.isRegistered = true;
		}

		/// <summary>
		/// Unregisters the instance's notifications.
		/// </summary>
		public virtual void Unregister()
		{
			this.isRegistered = false;
		}

		/// <summary>
		/// The HUDs of the instance.
		/// </summary>
		public virtual List<IUIBase> GetHUDs()
		{
			List<IUIBase> list = new List<IUIBase>();
			IUIBase hud = this.GetHUD();
			if(hud != null)
			{
				list.Add(hud);
			}
			return list;
		}

		/// <summary>
		/// True when an object is a user of the instance's HUDs.
		/// </summary>
		public virtual bool IsUser(object check)
		{
			List<IUIBase> huds = this.GetHUDs();
			for(int i = 0; i < huds.Count; i++)
			{
				IHUD hud = huds[i] as IHUD;
				if(hud != null && hud.User == check)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Changes the user of the instance's HUD (add or set: the user, remove: no user).
		/// </summary>
		public virtual void ChangeUsers(object user, ListChangeType changeType)
		{
			IHUD hud = this.GetHUD() as IHUD;
			if(hud != null)
			{
				if(ListChangeType.Remove == changeType)
				{
					if(hud.User == user)
					{
						hud.User = null;
					}
				}
				else
				{
					hud.User = user;
				}
			}
		}

		/// <summary>
		/// Changes the users of the instance's HUDs.
		/// </summary>
		public virtual void ChangeUsers(List<object> users, ListChangeType changeType)
		{
			if(users != null)
			{
				for(int i = 0; i < users.Count; i++)
				{
					this.ChangeUsers(users[i], changeType);
				}
			}
		}

		/// <summary>
		/// The HUD under the cursor, or null.
		/// </summary>
		public abstract IUIBase GetCursorOver();

		/// <summary>
		/// The HUD.
		/// </summary>
		public abstract IUIBase GetHUD();

		/// <summary>
		/// True when the HUD is shown.
		/// </summary>
		protected abstract bool IsVisible();

		/// <summary>
		/// Opens the HUD.
		/// </summary>
		protected abstract void Open();

		/// <summary>
		/// Closes the HUD.
		/// </summary>
		protected abstract void Close();

		/// <summary>
		/// Called each frame while the HUD is visible.
		/// </summary>
		protected virtual void TickVisible()
		{
		}

		/// <summary>
		/// Opens or closes the HUD by its visibility (closes it while not called); ticks it while visible.
		/// </summary>
		public virtual void Tick()
		{
			if(this.isCalled && this.visible && this.IsVisible())
			{
				if(!this.isOpen)
				{
					this.isOpen = true;
					this.Open();
				}
				this.TickVisible();
			}
			else if(this.isOpen)
			{
				this.isOpen = false;
				this.Close();
			}
		}

		/// <summary>
		/// Removes the instance: closes its HUD and stops ticking.
		/// </summary>
		public virtual void Remove()
		{
			Maki.Instance.Tick -= this.Tick;
			this.Unregister();
			if(this.isOpen)
			{
				this.isOpen = false;
				this.Close();
			}
		}
	}

	/// <summary>
	/// A navigation bar HUD: shows points of objects (e.g. nearby combatants) around the player's
	/// forward direction.
	/// </summary>
	public class NavigationBarHUDSetting : BaseHUDSetting
	{
		/// <summary>
		/// The navigation bar's settings (of the UI system's type).
		/// </summary>
		public BaseUINavigationBarHUDSettings settings = Maki.UISystem.settings.Create<BaseUINavigationBarHUDSettings>();

		public NavigationBarHUDSetting()
		{
		}

		public override IUIBase CreateHUD(HUDSetting settings)
		{
			return new UIHUD(settings, null);
		}

		public override HUDInstance CreateInstance(HUDSetting settings)
		{
			return new NavigationBarHUDInstance(settings, this);
		}
	}

	/// <summary>
	/// The running navigation bar: while open, each point kind's points are kept (got on opening,
	/// added and removed by the kind's notifications, a kind that isn't fixed gets them anew each
	/// frame) and placed each frame; closing unregisters them.
	/// </summary>
	public class NavigationBarHUDInstance : HUDInstance
	{
		private BaseUINavigationBarHUDSettings typeSettings;

		private IHUD hud;

		private List<NavigationBarPoint>[] points;

		public NavigationBarHUDInstance(HUDSetting settings, NavigationBarHUDSetting typeSettings)
		{
			this.settings = settings;
			this.typeSettings = typeSettings.settings;
			this.points = new List<NavigationBarPoint>[this.typeSettings.point.Length];
			for(int i = 0; i < this.points.Length; i++)
			{
				this.points[i] = new List<NavigationBarPoint>();
			}
			this.hud = typeSettings.CreateHUD(settings) as IHUD;
			this.isCalled = true;
		}

		/// <summary>
		/// The points of a point kind (by its index), shown or not.
		/// </summary>
		public List<NavigationBarPoint> GetPoints(int index)
		{
			return this.points[index];
		}

		/// <summary>
		/// Registers with each point kind and gets its points.
		/// </summary>
		public override void Register()
		{
			if(!this.isRegistered)
			{
				this.isRegistered = true;
				for(int i = 0; i < this.points.Length; i++)
				{
					this.typeSettings.point[i].Register(i, this.PointAdded, this.PointRemoved, this.ResetPoints);
					this.ResetPoints(i);
				}
			}
		}

		/// <summary>
		/// Unregisters from each point kind and drops its points.
		/// </summary>
		public override void Unregister()
		{
			if(this.isRegistered)
			{
				this.isRegistered = false;
				for(int i = 0; i < this.points.Length; i++)
				{
					this.typeSettings.point[i].Unregister(i, this.PointAdded, this.PointRemoved, this.ResetPoints);
					this.points[i].Clear();
				}
			}
		}

		/// <summary>
		/// Gets a point kind's points anew.
		/// </summary>
		private void ResetPoints(int index)
		{
			this.points[index].Clear();
			this.typeSettings.point[index].GetObjectPoints(this.points[index]);
		}

		/// <summary>
		/// Adds the point of an object added to a point kind.
		/// </summary>
		private void PointAdded(int index, object pointObject)
		{
			NavigationBarPoint point = this.typeSettings.point[index].CreateObjectPoint<NavigationBarPoint>(pointObject);
			if(point != null)
			{
				this.points[index].Add(point);
			}
		}

		/// <summary>
		/// Removes the points of an object removed from a point kind.
		/// </summary>
		private void PointRemoved(int index, object pointObject)
		{
			for(int i = this.points[index].Count - 1; i >= 0; i--)
			{
				if(this.points[index][i].PointObject == pointObject)
				{
					this.points[index].RemoveAt(i);
				}
			}
		}

		public override IUIBase GetCursorOver()
		{
			return this.hud != null && this.hud.IsCursorOver ? this.hud : null;
		}

		public override IUIBase GetHUD()
		{
			return this.hud;
		}

		/// <summary>
		/// Shown while there is a player.
		/// </summary>
		protected override bool IsVisible()
		{
			return Maki.Game.Player.GameObject != null;
		}

		protected override void Open()
		{
			this.Register();
			this.hud.Open();
		}

		protected override void Close()
		{
			this.Unregister();
			this.hud.Close();
		}

		/// <summary>
		/// Gets the points of the kinds that aren't fixed anew (their objects move in and out of range)
		/// and places the points for the player's forward direction (its heading in the horizontal plane).
		/// </summary>
		protected override void TickVisible()
		{
			HorizontalPlaneType plane = Maki.GameSettings.horizontalPlane;
			Transform player = Maki.Game.Player.GameObject.transform;
			float forward = VectorHelper.HorizontalAngleGlobal(player,
				player.position + (HorizontalPlaneType.XZ == plane ? player.forward : player.up), plane);
			for(int i = 0; i < this.points.Length; i++)
			{
				if(!this.typeSettings.point[i].IsFixed)
				{
					this.ResetPoints(i);
				}
				for(int j = 0; j < this.points[i].Count; j++)
				{
					this.typeSettings.point[i].CheckObjectPoint(this.points[i][j], forward, plane);
				}
			}
		}
	}

	/// <summary>
	/// A condition of a HUD.
	/// </summary>
	public abstract class BaseHUDCondition : BaseTypeData
	{
		/// <summary>
		/// True when the condition is met for a call.
		/// </summary>
		public abstract bool Check(DataCall call);

		/// <summary>
		/// Registers a notification called when the condition's values change.
		/// </summary>
		public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
		}

		/// <summary>
		/// Unregisters the notification.
		/// </summary>
		public virtual void Unregister(DataCall call, Notify notify)
		{
		}
	}

	/// <summary>
	/// The game state in which something is shown: while the game runs, paused, in a menu.
	/// </summary>
	public class GameStateCondition : BaseData
	{
		/// <summary>
		/// Only while the game runs.
		/// </summary>
		public bool running = true;

		/// <summary>
		/// Also while the game is paused.
		/// </summary>
		public bool inPause = true;

		/// <summary>
		/// Also while player control is blocked.
		/// </summary>
		public bool controlBlocked = true;

		public GameStateCondition()
		{
		}

		/// <summary>
		/// True when the game's state is met.
		/// </summary>
		public bool Check()
		{
			return (!this.running || Maki.Game.Running) &&
				(this.inPause || !Maki.Game.Paused) &&
				(this.controlBlocked || !Maki.Control.Blocked);
		}
	}

	/// <summary>
	/// An action done when a HUD is clicked.
	/// </summary>
	public abstract class BaseHUDClickAction : BaseTypeData
	{
		/// <summary>
		/// Does the action, true when it was done.
		/// </summary>
		public abstract bool Click(IUIBase origin, DataCall call);
	}

	/// <summary>
	/// A HUD element that receives dropped content.
	/// </summary>
	public interface IHUDDrop
	{
		/// <summary>
		/// Content was dropped, true when it was used.
		/// </summary>
		bool DropReceived(IHUD origin, DragInfo drag);
	}

	/// <summary>
	/// A value bar of a HUD.
	/// </summary>
	public interface IHUDValueBar
	{
		/// <summary>
		/// Shows values on the bar.
		/// </summary>
		void UpdateContent(DataCall call, float value, float displayedValue, float minValue, float maxValue);
	}

	/// <summary>
	/// The value settings of a HUD's value bar.
	/// </summary>
	public interface IHUDValueBarSettings
	{
		/// <summary>
		/// Gets the bar's values for a call, true when there are values.
		/// </summary>
		bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue);

		/// <summary>
		/// Registers a notification with the bar's values.
		/// </summary>
		void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers);

		/// <summary>
		/// Unregisters a notification.
		/// </summary>
		void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers);
	}

	/// <summary>
	/// How the unused part of a value bar is filled.
	/// </summary>
	public enum ValueBarUnusedFillType
	{
		Auto, Empty, Full
	}
}

namespace VeldaRia.Makinom
{
	public static partial class Maki
	{
		private static HUDsHandler huds = new HUDsHandler();

		/// <summary>
		/// The HUDs of the project.
		/// </summary>
		public static HUDsHandler HUDs
		{
			get { return Maki.huds; }
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The text settings of a HUD: registers the notifications of the values it shows.
	/// </summary>
	public interface IHUDTextSettings
	{
		/// <summary>
		/// The time between updates (0: no time updates).
		/// </summary>
		float UpdateEvery
		{
			get;
		}

		/// <summary>
		/// Registers a notification with the values shown.
		/// </summary>
		void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate);

		/// <summary>
		/// Unregisters the notification.
		/// </summary>
		void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers);

		/// <summary>
		/// The text for a call.
		/// </summary>
		UIText GetContent(DataCall call);
	}

	/// <summary>
	/// The asset of a HUD setting.
	/// </summary>
	public class HUDAsset : MakinomGenericAsset<HUDSetting>
	{
	}

	/// <summary>
	/// A HUD: keeps its user, position and open state.
	/// </summary>
	public class UIHUD : IHUD, IColorFadeable
	{
		private HUDSetting settings;

		private bool isOpen = false;

		private bool removeAfterClose = false;

		/// <summary>
		/// The HUD the position is relative to, or null.
		/// </summary>
		public IHUD RelativeTo;

		/// <summary>
		/// The anchor at the relative HUD.
		/// </summary>
		public TextAnchor RelativeAnchor;

		/// <summary>
		/// The input ID of the HUD.
		/// </summary>
		public int InputID;

		/// <summary>
		/// The HUD's game object (the prefab's instance), or null.
		/// </summary>
		public GameObject Prefab;

		public UIHUD(HUDSetting settings, object user)
		{
			this.settings = settings;
			this.User = user;
			this.TintColor = Color.white;
		}

		public UIHUD(HUDAsset asset, object user) : this(asset != null ? asset.Settings : null, user)
		{
		}

		/// <summary>
		/// A HUD of a setting, a HUD asset or a prefab (its instance is the HUD's game object).
		/// </summary>
		public UIHUD(object settings, object user) : this(settings as HUDSetting, user)
		{
			if(settings is HUDAsset)
			{
				this.settings = ((HUDAsset)settings).Settings;
			}
			else if(settings is GameObject)
			{
				this.Prefab = UnityEngine.Object.Instantiate((GameObject)settings);
			}
		}

		/// <summary>
		/// The HUD's settings.
		/// </summary>
		public HUDSetting Settings
		{
			get { return this.settings; }
		}

		public UIBaseLayout Layout { get; set; }

		private object user;

		/// <summary>
		/// The user; the content provider of the HUD's game object gets it (with the input ID).
		/// </summary>
		public object User
		{
			get { return this.user; }
			set
			{
				this.user = value;
				VeldaRia.Makinom.Components.HUDContentProviderComponent provider = this.Prefab != null ?
					this.Prefab.GetComponent<VeldaRia.Makinom.Components.HUDContentProviderComponent>() : null;
				if(provider != null)
				{
					provider.Init(value, this.InputID);
				}
			}
		}

		public Vector2 ScreenOffset { get; set; }

		public Vector2 BaseOffset { get; set; }

		public GameObject AtGameObject { get; set; }

		public Color TintColor { get; set; }

		public bool IsOpen
		{
			get { return this.isOpen; }
		}

		/// <summary>
		/// True when the HUD is removed after closing.
		/// </summary>
		public bool RemoveAfterClose
		{
			get { return this.removeAfterClose; }
		}

		public bool IsCursorOver
		{
			get { return Maki.UI.CursorOverBox == this; }
		}

		public void Init(object user, int inputID)
		{
			this.InputID = inputID;
			this.User = user;
		}

		public void Open()
		{
			this.isOpen = true;
			if(this.Prefab != null)
			{
				this.Prefab.SetActive(true);
			}
		}

		public void Close()
		{
			if(this.isOpen)
			{
				this.isOpen = false;
				Maki.UI.BoxClosed(this);
				if(this.removeAfterClose && this.Prefab != null)
				{
					UnityEngine.Object.Destroy(this.Prefab);
					this.Prefab = null;
				}
				else if(this.Prefab != null)
				{
					this.Prefab.SetActive(false);
				}
			}
		}

		public UIBoxState State
		{
			get
			{
				if(this.isOpen)
				{
					return UIBoxState.Opened;
				}
				return this.removeAfterClose ? UIBoxState.Remove : UIBoxState.Closed;
			}
		}

		public void SetRemoveAfterClose(bool remove = true)
		{
			this.removeAfterClose = remove;
		}

		public void SetRelativeTo(IHUD other, TextAnchor anchor)
		{
			this.RelativeTo = other;
			this.RelativeAnchor = anchor;
		}
	}
}

using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Game controls: player and camera control, group member switching and the input ID settings
	/// of other players.
	/// </summary>
	public class ORKGameControlsSettings : BaseData
	{
		[EditorFoldout("Player Control", "The control used for the player.", "")]
		[EditorEndFoldout]
		public PlayerControlSettings playerControl = new PlayerControlSettings();

		[EditorFoldout("Camera Control", "The control used for the camera.", "")]
		[EditorEndFoldout]
		public CameraControlSettings cameraControl = new CameraControlSettings();

		[EditorFoldout("Input ID Settings", "Settings for combatants controlled by other input IDs.", "")]
		[EditorEndFoldout]
		public InputIDControlSettings inputIDSettings = new InputIDControlSettings();

		// member switching
		[EditorHelp("Switch Player", "The player can switch the controlled group member.", "")]
		[EditorFoldout("Group Member Switching", "Switch the player controlled member of the group.", "")]
		public bool switchPlayer = false;

		[EditorHelp("In Field", "Members can be switched in the field.", "")]
		[EditorCondition("switchPlayer", true)]
		public bool switchField = true;

		[EditorHelp("Only Battle Group", "Only members of the battle group can be switched to.", "")]
		public bool switchOnlyBattle = true;

		[EditorHelp("Not Dead", "Dead members can't be switched to.", "")]
		public bool switchNotDead = true;

		[EditorHelp("Keep Scale", "The new player keeps the scale of its game object.", "")]
		public bool switchKeepScale = false;

		[EditorFoldout("In Battle Systems", "Members can be switched in the selected battle systems.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public BattleSystemCheck switchBattleSystem = new BattleSystemCheck(false);

		[EditorFoldout("Member Click", "Clicking a member switches to it.", "")]
		[EditorEndFoldout]
		public ClickControlSettings memberClick = new ClickControlSettings();

		[EditorHelp("Switch Menu User", "The battle menu user can be switched in active time and real time battles.", "")]
		[EditorSeparator]
		public bool switchMenuUser = false;

		[EditorHelp("Active Time", "Switch the menu user in active time battles.", "")]
		[EditorCondition("switchMenuUser", true)]
		public bool switchMenuActiveTime = true;

		[EditorHelp("Real Time", "Switch the menu user in real time battles.", "")]
		[EditorEndCondition]
		public bool switchMenuRealTime = true;

		[EditorFoldout("Next Member Key", "The key to switch to the next member.", "")]
		[EditorEndFoldout]
		public AudioInputSelection nextMemberKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		[EditorFoldout("Previous Member Key", "The key to switch to the previous member.", "")]
		[EditorEndFoldout(2)]
		public AudioInputSelection previousMemberKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		// ability levels
		[EditorFoldout("Next Level Key", "The key to raise the used level of an ability in the battle menu.", "")]
		[EditorEndFoldout]
		public AudioInputSelection nextLevelKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		[EditorFoldout("Previous Level Key", "The key to lower the used level of an ability in the battle menu.", "")]
		[EditorEndFoldout]
		public AudioInputSelection previousLevelKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ORKGameControlsSettings"/> class.
		/// </summary>
		public ORKGameControlsSettings()
		{

		}

		/// <summary>
		/// Adds the player control components to a player's game object.
		/// </summary>
		/// <param name="player">The player's game object.</param>
		public void AddPlayerComponents(GameObject player)
		{
			this.playerControl.AddControlComponent(player);
		}

		/// <summary>
		/// Removes the player control components from a player's game object.
		/// </summary>
		/// <param name="player">The player's game object.</param>
		public void RemovePlayerComponents(GameObject player)
		{
			this.playerControl.RemoveControlComponent(player);
		}
	}

	/// <summary>
	/// A control that adds a component to a game object, e.g. the player or camera control.
	/// The component is the class named in the settings; no name adds nothing.
	/// </summary>
	public abstract class BaseControlComponentSettings : BaseData
	{
		[EditorHelp("Component Type", "The name of the component class added for the control, " +
			"including its namespace.\nLeave empty to add no component.", "")]
		public string componentType = "";

		/// <summary>
		/// Gets a value indicating whether the control is active; an inactive control adds no component.
		/// </summary>
		protected abstract bool IsActive
		{
			get;
		}

		/// <summary>
		/// Gets the component's type, or null if none is named or the name is unknown.
		/// </summary>
		protected Type GetComponentType()
		{
			if (string.IsNullOrEmpty(this.componentType))
			{
				return null;
			}
			Type type = Type.GetType(this.componentType);
			if (type == null)
			{
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType(this.componentType);
					if (type != null)
					{
						break;
					}
				}
			}
			return type;
		}

		/// <summary>
		/// Adds the control component to a game object, unless it already has one.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		public void AddControlComponent(GameObject gameObject)
		{
			Type type = this.GetComponentType();
			if (gameObject != null && type != null && this.IsActive &&
				gameObject.GetComponent(type) == null)
			{
				gameObject.AddComponent(type);
			}
		}

		/// <summary>
		/// Removes the control component from a game object.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		public void RemoveControlComponent(GameObject gameObject)
		{
			Type type = this.GetComponentType();
			if (gameObject != null && type != null)
			{
				Component component = gameObject.GetComponent(type);
				if (component != null)
				{
					UnityEngine.Object.Destroy(component);
				}
			}
		}
	}

	/// <summary>
	/// The player control.
	/// </summary>
	public class PlayerControlSettings : BaseControlComponentSettings
	{
		[EditorHelp("Type", "Select the player control type.", "")]
		public PlayerControlType type = PlayerControlType.None;

		/// <summary>
		/// The control is active when the control handler's current player control type isn't None.
		/// </summary>
		protected override bool IsActive
		{
			get { return PlayerControlType.None != ORK.Control.PlayerControlType; }
		}
	}

	/// <summary>
	/// The camera control.
	/// </summary>
	public class CameraControlSettings : BaseControlComponentSettings
	{
		[EditorHelp("Type", "Select the camera control type.", "")]
		public CameraControlType type = CameraControlType.None;

		/// <summary>
		/// The control is active when the control handler's current camera control type isn't None.
		/// </summary>
		protected override bool IsActive
		{
			get { return CameraControlType.None != ORK.Control.CameraControlType; }
		}
	}

	/// <summary>
	/// What combatants controlled by other input IDs get.
	/// </summary>
	public class InputIDControlSettings : BaseData
	{
		[EditorHelp("Add Interaction Controllers", "Group members with an input ID get interaction controllers.", "")]
		public bool addInteractionControllers = false;

		[EditorHelp("Add Player Controls", "Combatants with an input ID get the player control components.", "")]
		public bool addPlayerControls = false;
	}

	/// <summary>
	/// A mouse or touch click check.
	/// </summary>
	public class ClickControlSettings : BaseData
	{
		[EditorHelp("Enabled", "The click is checked.", "")]
		public bool enabled = false;

		[EditorCondition("enabled", true)]
		[EditorEndCondition]
		public MouseTouchControl mouseTouch = new MouseTouchControl();

		/// <summary>
		/// Checks if the click happened this frame.
		/// </summary>
		/// <returns><c>true</c> if enabled and clicked.</returns>
		public bool Check()
		{
			Vector3 position = Vector3.zero;
			return this.enabled && this.mouseTouch.Interacted(ref position);
		}
	}
}

/*
 * Holds the settings of a HUD drawn at a game object's position. These cover cursor-over rules, a
 * child object and offset for positioning, a range limit measured to the player or camera, and
 * display conditions. Like the other UI-system-backed HUD settings, it keeps a settings object
 * from the current UI system, rebuilt by UISystemChanged when CheckUIData finds its type
 * unsuitable after loading, and passes all HUD and instance creation to that object. SetData also
 * hands the raw data to childObject.Upgrade.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// ORK: Object HUD setting.
	/// This class is here for settings purposes only.
	/// </summary>
	[EditorSettingInfo("Object",
		"Displays information at the position of a game object.")]
	public class ObjectHUDSetting : BaseHUDSetting, IUISystemChanged
	{
		#region Settings
		
		#region Cursor Over

		[EditorHelp("Cursor Over", "The HUD is only displayed when the cursor is over " +
			"the game object.", "")]
		[EditorFoldout("Object Settings", "Define the settings for this 'Object' HUD.", "")]
		public bool cursorOver = false;

		/// <summary>
		/// Inverts cursorOver, so the HUD shows only while the cursor is not over the object.
		/// </summary>
		[EditorHelp("Reverse Cursor Over", "Reverses the cursor over behaviour, i.e. the HUD is " +
			"only displayed when the cursor is not over the game object.", "")]
		[EditorCondition("cursorOver", true)]
		public bool cursorOverReverse = false;

		/// <summary>
		/// A UI box lying between the cursor and the object counts as not over the object.
		/// </summary>
		[EditorHelp("UI Blocks Cursor", "If a UI box is between cursor and game object, " +
			"it'll be treated as not cursor over.", "")]
		public bool cursorOverUIBlocks = false;
		
		/// <summary>
		/// Counting the HUD's own box as over the object is offered only while reverse mode is off.
		/// EditorEndCondition(2) closes both cursor conditions.
		/// </summary>
		[EditorHelp("Cursor Over HUD", "The cursor being within the HUD's UI box " +
			"also counts as being over the game object.", "")]
		[EditorCondition("cursorOverReverse", false)]
		[EditorEndCondition(2)]
		public bool cursorOverHUD = false;

		#endregion
		
		#region Position
		
		[EditorHelp("Child Object", "Use a child object of the game object to position the HUD.", "")]
		[EditorSeparator]
		public ChildObjectSettings childObject = new ChildObjectSettings();

		/// <summary>
		/// Added to the computed HUD position.
		/// </summary>
		[EditorHelp("Offset", "Offset added to the HUD position.", "")]
		public Vector2 offset = Vector2.zero;

		#endregion

		#region Range Limit

		[EditorHelp("Use Range Limit", "Only display the HUD if the game object is within " +
			"a defined range of the player.", "")]
		[EditorSeparator]
		public bool useRangeLimit = false;
		
		/// <summary>
		/// When true, the HUD shows only while the object is outside rangeLimit.
		/// </summary>
		[EditorHelp("Invert Range Check", "Check for the game object being out of range instead of within range.", "")]
		[EditorCondition("useRangeLimit", true)]
		public bool invertRange;

		/// <summary>
		/// Measures the distance to the camera instead of the player.
		/// </summary>
		[EditorHelp("Distance To Camera", "Check the combatant's distance to the camera instead of the player.", "")]
		public bool rangeToCamera = false;
		
		/// <summary>
		/// Distance used by the range check, auto-initialized. It closes the useRangeLimit
		/// condition and the 'Object Settings' foldout.
		/// </summary>
		[EditorEndFoldout]
		[EditorEndCondition]
		[EditorAutoInit]
		public RangeValue rangeLimit;

		#endregion
		
		#region Conditions

		[EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
			new[] {"Game State Condition", "Check for defined game state conditions.", ""})]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();

		[EditorFoldout("Variable Conditions", "Check for defined variable conditions.", "")]
		[EditorEndFoldout(2)]
		public VariableCondition<GameObjectSelection> variableCondition =
			new VariableCondition<GameObjectSelection>();

		#endregion
		
		#region ORK Framework 3 UI Settings

		/// <summary>
		/// Settings object of the current UI system. It is replaced through UISystemChanged when
		/// its type no longer matches.
		/// </summary>
		public BaseUIObjectHUDSettings settings = Maki.UISystem.settings.Create<BaseUIObjectHUDSettings>();

		#endregion

		#endregion
		
		#region Constructors & Destructors

		/// <summary>
		/// Creates a new instance of <see cref="ObjectHUDSetting"/>.
		/// </summary>
		public ObjectHUDSetting()
		{
		}

		#endregion

		#region Upgrade Data

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Runs after base loading and before the UI check. It passes the raw data and the
			// 'childName' key to the child object settings.
			childObject.Upgrade(data, "childName");
			this.CheckUIData();
		}
		
		/// <summary>
		/// Overrides the base property to report false for this HUD type.
		/// </summary>
		public override bool UseAutoCreate { get { return false; } }
		
		public virtual void CheckUIData()
		{
			// Only a type mismatch with the current UI system causes a rebuild.
			if (!Maki.UISystem.settings.CheckType<BaseUIObjectHUDSettings>(this.settings))
			{
				this.UISystemChanged();
			}
		}

		#endregion
		
		#region IUISystemChanged

		/// <summary>
		/// The UI system has been changed.
		/// </summary>
		public virtual void UISystemChanged()
		{
			// The data is read before the swap, so the old object's values are not lost with it.
			var newData = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIObjectHUDSettings>();
			this.settings.SetData(newData);
		}
		
		#endregion
		
		#region HUD Creation
		
		/// <summary>
		/// Creates the hud instance.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="settings">Settings.</param>
		public override HUDInstance CreateInstance(HUDSetting settings)
		{
			// All creation goes through settings, so the result depends on the active UI system's
			// implementation.
			return this.settings.CreateInstance(settings, this);
		}

		/// <summary>
		/// Creates the HUD as a game object.
		/// </summary>
		/// <returns>The hud.</returns>
		/// <param name="settings">Settings.</param>
		public override IUIBase CreateHUD(HUDSetting settings)
		{
			return this.settings.CreateHUD(settings);
		}
		
		/// <summary>
		/// Creates the HUD with the specific class.
		/// </summary>
		/// <returns>The hud.</returns>
		/// <param name="parent">Parent.</param>
		public override object CreateHUD(object parent)
		{
			return this.settings.CreateHUD(parent);
		}

		#endregion
	}
}

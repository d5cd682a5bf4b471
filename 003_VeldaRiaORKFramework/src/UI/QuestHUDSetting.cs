using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// ORK: Quest HUD setting.
	/// This class is here for settings purposes only.
	/// </summary>
	[EditorSettingInfo("Quest",
		"Displays a list of quests and their tasks.")]
	public class QuestHUDSetting : BaseHUDSetting, IUISystemChanged
	{
		#region Settings

		#region Layout
		
		/// <summary>
		/// The layout is the only setting in this foldout.
		/// </summary>
		[EditorFoldout("Quest Settings", "Define the settings for this 'Object' HUD.", "")]
		[EditorEndFoldout]
		public UILayoutSelection layout = new UILayoutSelection();

		#endregion

		#region Conditions

		[EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
			new []{"Quest Conditions", "Check for defined quest conditions.", ""})]
		[EditorEndFoldout]
		public QuestStateTypeCondition questCondition = new QuestStateTypeCondition();
		
		[EditorFoldout("Game State Condition", "Check for defined game state conditions.", "")]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();
		
		[EditorFoldout("Variable Conditions", "Check for defined variable conditions.", "")]
		[EditorEndFoldout(2)]
		public VariableCondition<GameObjectSelection> variableCondition =
			new VariableCondition<GameObjectSelection>();

		#endregion
		
		#region ORK Framework 3 UI Settings

		/// <summary>
		/// Created for the UI system active at construction; replaced in CheckUIData when it
		/// doesn't match the current UI system.
		/// </summary>
		public BaseUIQuestHUDSettings settings = Maki.UISystem.settings.Create<BaseUIQuestHUDSettings>();

		#endregion

		#endregion
		
		#region Constructors & Destructors

		/// <summary>
		/// Creates a new instance of <see cref="QuestHUDSetting"/>.
		/// </summary>
		public QuestHUDSetting()
		{
		}
		
		#endregion
		
		#region Upgrade Data

		/// <summary>
		/// Base data is loaded before the UI settings type is checked, so loaded settings from
		/// another UI system are converted.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.CheckUIData();
		}

		/// <summary>
		/// Recreates the UI settings only when their type doesn't match the current UI system.
		/// </summary>
		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUIQuestHUDSettings>(this.settings))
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
			// Data is read before the settings are replaced, so values carry over to the new UI
			// system's settings.
			var newData = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUIQuestHUDSettings>();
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
			// Creation is delegated to the UI system specific settings.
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

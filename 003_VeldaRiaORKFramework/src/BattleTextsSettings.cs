using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle texts: the contents of the base battle commands, battle info notifications, action
	/// infos and status effect flying texts.
	/// </summary>
	public class BattleTextsSettings : BaseData
	{
		// command contents
		[EditorFoldout("Defend Command", "The content of the defend command.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation defendCommandContent = new LanguageContentInformation("Defend");

		[EditorFoldout("Escape Command", "The content of the escape command.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation escapeCommandContent = new LanguageContentInformation("Escape");

		[EditorFoldout("None Command", "The content of the none command (ends the turn).", "")]
		[EditorEndFoldout]
		public LanguageContentInformation noneCommandContent = new LanguageContentInformation("End Turn");

		[EditorFoldout("Grid Move Command", "The content of the grid move command.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation gridMoveCommandContent = new LanguageContentInformation("Move");

		[EditorFoldout("Grid Examine Command", "The content of the grid examine command.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation gridExamineCommandContent = new LanguageContentInformation("Examine");

		[EditorFoldout("Grid Orientation Command", "The content of the grid orientation command.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation gridOrientationCommandContent = new LanguageContentInformation("Orientation");

		[EditorFoldout("Change Member Command", "The content of the change member command.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation changeMemberCommandContent = new LanguageContentInformation("Change Member");

		[EditorFoldout("Action Cost Content", "The content of action costs.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation actionCostContent = new LanguageContentInformation("Actions");

		[EditorFoldout("Use Count Content", "The content of use counts.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation useCountContent = new LanguageContentInformation("Uses");

		// battle info
		[EditorFoldout("Battle Info", "Battle info notifications.", "")]
		public NotificationQueueSettings queueInfos = new NotificationQueueSettings();

		[EditorHelp("UI Box", "Select the UI box used to display the battle info.", "")]
		[EditorSeparator]
		public UIBoxSelection infoBox = new UIBoxSelection();

		[EditorHelp("Visibility Time (s)", "The time in seconds the battle info will be displayed.", "")]
		[EditorLimit(0.0f)]
		public float infoTime = 3.0f;

		[EditorHelp("Display At Combatant", "The battle info will be displayed at the position of the combatant.\n" +
			"If disabled, the UI box position is used.", "")]
		[EditorSeparator]
		public bool infoAtCom = false;

		[EditorHelp("Update Info", "If a combatant already shows a battle info, the text will be updated.", "")]
		[EditorCondition("infoAtCom", true)]
		public bool infoComUpdate = true;

		[EditorHelp("Child Object", "The name of the combatant's child object the battle info is placed at.\n" +
			"Leave empty to use the combatant's game object.", "")]
		public string infoChildName = "";

		[EditorHelp("Offset", "Offset added to the game object's position.", "")]
		public Vector3 infoPosOff = Vector3.zero;

		[EditorElseCondition]
		[EditorEndCondition]
		[EditorEndFoldout]
		public UILayoutSelection infoLayout = new UILayoutSelection();

		[EditorArray("Add Action Infos", "Adds the action infos of an allied state.", "",
			"Remove", "Removes these action infos.", "")]
		[EditorFoldout("Action Infos", "Notifications shown when actions are used.", "")]
		[EditorEndFoldout]
		public AlliedStateSettings<ActionInfoNotifications>[] actionInfos = new AlliedStateSettings<ActionInfoNotifications>[]
		{
			new AlliedStateSettings<ActionInfoNotifications>()
		};

		// status effects
		[EditorHelp("Remove Text End Battle", "Status effects removed at the end of a battle show their remove text.", "")]
		[EditorSeparator]
		public bool effectRemoveTextEndBattle = false;

		[EditorHelp("Remove Text End Death", "Status effects removed on death show their remove text.", "")]
		public bool effectRemoveTextEndDeath = false;

		[EditorArray("Add Flying Text", "Adds flying text settings for an allied state.", "",
			"Remove", "Removes these flying text settings.", "")]
		[EditorFoldout("Status Effect Flying Texts", "The flying texts of status effects.", "")]
		[EditorEndFoldout]
		public AlliedStateSettings<StatusEffectFlyingTextSettings>[] statusEffectFlyingText = new AlliedStateSettings<StatusEffectFlyingTextSettings>[0];

		private UIBaseLayout usedLayout;

		private DefendShortcut dummyDefendAction;

		private EscapeShortcut dummyEscapeAction;

		private NoneShortcut dummyNoneAction;

		private GridMoveShortcut dummyGridMoveAction;

		private GridExamineShortcut dummyGridExamineAction;

		private GridOrientationShortcut dummyGridOrientationAction;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleTextsSettings"/> class.
		/// </summary>
		public BattleTextsSettings()
		{

		}

		/// <summary>
		/// Sets the data and clears the cached layout, so the newly loaded layout is used.
		/// </summary>
		/// <param name="data">The data object.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.usedLayout = null;
		}

		/// <summary>
		/// Gets the layout of battle info notifications, looked up once.
		/// </summary>
		/// <returns>The layout, or null if none is available.</returns>
		public virtual UIBaseLayout GetLayout()
		{
			if (this.usedLayout == null)
			{
				this.usedLayout = this.infoLayout.GetScreen();
			}
			return this.usedLayout;
		}

		/// <summary>
		/// Gets the defend action that shows the defend command's content, e.g. in battle menus.
		/// </summary>
		public DefendShortcut DummyDefendAction
		{
			get
			{
				if (this.dummyDefendAction == null)
				{
					this.dummyDefendAction = new DefendShortcut();
				}
				return this.dummyDefendAction;
			}
		}

		/// <summary>
		/// Gets the content of the change member action.
		/// </summary>
		public LanguageContentInformation DummyChangeMemberAction
		{
			get { return this.changeMemberCommandContent; }
		}

		/// <summary>
		/// Gets the escape action that shows the escape command's content.
		/// </summary>
		public EscapeShortcut DummyEscapeAction
		{
			get
			{
				if (this.dummyEscapeAction == null)
				{
					this.dummyEscapeAction = new EscapeShortcut();
				}
				return this.dummyEscapeAction;
			}
		}

		/// <summary>
		/// Gets the none action that shows the none command's content.
		/// </summary>
		public NoneShortcut DummyNoneAction
		{
			get
			{
				if (this.dummyNoneAction == null)
				{
					this.dummyNoneAction = new NoneShortcut();
				}
				return this.dummyNoneAction;
			}
		}

		/// <summary>
		/// Gets the grid move action that shows the grid move command's content.
		/// </summary>
		public GridMoveShortcut DummyGridMoveAction
		{
			get
			{
				if (this.dummyGridMoveAction == null)
				{
					this.dummyGridMoveAction = new GridMoveShortcut();
				}
				return this.dummyGridMoveAction;
			}
		}

		/// <summary>
		/// Gets the grid examine action that shows the grid examine command's content.
		/// </summary>
		public GridExamineShortcut DummyGridExamineAction
		{
			get
			{
				if (this.dummyGridExamineAction == null)
				{
					this.dummyGridExamineAction = new GridExamineShortcut();
				}
				return this.dummyGridExamineAction;
			}
		}

		/// <summary>
		/// Gets the grid orientation action that shows the grid orientation command's content.
		/// </summary>
		public GridOrientationShortcut DummyGridOrientationAction
		{
			get
			{
				if (this.dummyGridOrientationAction == null)
				{
					this.dummyGridOrientationAction = new GridOrientationShortcut();
				}
				return this.dummyGridOrientationAction;
			}
		}
	}
}

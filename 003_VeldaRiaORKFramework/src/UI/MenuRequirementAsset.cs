using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Menu requirement asset class.
	/// </summary>
	public class MenuRequirementAsset : MakinomGenericAsset<MenuRequirement>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.MenuRequirementAsset"/> class.
		/// </summary>
		public MenuRequirementAsset()
		{
		}

		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				return "Menu Requirement";
			}
		}
	}

	/// <summary>
	/// A requirement for menu screens and menu items, checking the game state and conditions of the player.
	/// </summary>
	public class MenuRequirement : BaseIndexData
	{
		/// <summary>
		/// The name of the requirement.
		/// </summary>
		[EditorHelp("Name", "The name of the menu requirement.", "")]
		public string name = "";

		/// <summary>
		/// The game state the requirement checks.
		/// </summary>
		[EditorFoldout("Game State Conditions", "The game state conditions that must be valid.", "")]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();

		/// <summary>
		/// The conditions checked on the player.
		/// </summary>
		[EditorFoldout("Conditions", "The conditions that are checked on the player.", "")]
		[EditorEndFoldout]
		public GeneralConditionSetting<GameObjectSelection> conditions = new GeneralConditionSetting<GameObjectSelection>();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.MenuRequirement"/> class.
		/// </summary>
		public MenuRequirement() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.MenuRequirement"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public MenuRequirement(string name) : base(name)
		{
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public override string EditorName
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Checks the requirement (the game state, and the conditions on the player if there is one).
		/// </summary>
		/// <returns><c>true</c> if the requirement is met.</returns>
		public virtual bool Check()
		{
			Combatant player = ORK.Game.ActiveGroup.Leader;
			return this.gameState.Check() &&
				(player == null || this.conditions.Check(player.Call));
		}
	}
}

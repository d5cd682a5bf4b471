using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A battle menu: the items (abilities, items, defend, ...) a combatant can choose from in
	/// battle, and how their buttons look.
	/// </summary>
	public class BattleMenu : BaseIndexData
	{
		[EditorHelp("Name", "The name of this battle menu.", "")]
		[EditorFoldout("Base Settings", "Set the name of this battle menu.", "")]
		[EditorWidth(true)]
		[EditorEndFoldout]
		public string name = "";

		[EditorFoldout("Menu Items", "The items of the battle menu, in the order they are shown.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Menu Item", "Adds a menu item.", "", "Remove", "Removes this menu item.", "", isCopy = true, isMove = true)]
		public BattleMenuItem[] item = new BattleMenuItem[0];

		[EditorFoldout("UI Box", "Select the UI box showing the battle menu's buttons.", "")]
		[EditorEndFoldout]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		[EditorFoldout("Content Layout", "Define the layout of the battle menu's buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout();

		/// <summary>
		/// The drag settings of the buttons.
		/// </summary>
		public DragSettings dragSettings = new DragSettings();

		/// <summary>
		/// The back button added to sub menus.
		/// </summary>
		public AddBackButton backButton = new AddBackButton();

		[EditorHelp("Show Class Portraits", "Class buttons show portraits.", "")]
		public bool showClassPortraits = false;

		[EditorCondition("showClassPortraits", true)]
		[EditorEndCondition]
		public AssetSelection<PortraitTypeAsset> classPortraitType = new AssetSelection<PortraitTypeAsset>();

		[EditorHelp("Show Equipment Portraits", "Equipment buttons show portraits.", "")]
		public bool showEquipPortraits = false;

		[EditorCondition("showEquipPortraits", true)]
		[EditorEndCondition]
		public AssetSelection<PortraitTypeAsset> equipPortraitType = new AssetSelection<PortraitTypeAsset>();

		[EditorHelp("Show Change Member Portraits", "Change member buttons show the combatants' portraits.", "")]
		public bool showChangePortraits = false;

		[EditorCondition("showChangePortraits", true)]
		[EditorEndCondition]
		public AssetSelection<PortraitTypeAsset> changePortraitType = new AssetSelection<PortraitTypeAsset>();

		[EditorHelp("Show AI Ruleset Portraits", "AI ruleset buttons show portraits.", "")]
		public bool showAIRulesetPortraits = false;

		[EditorCondition("showAIRulesetPortraits", true)]
		[EditorEndCondition]
		public AssetSelection<PortraitTypeAsset> aiRulesetPortraitType = new AssetSelection<PortraitTypeAsset>();

		[EditorHelp("Show AI Behaviour Portraits", "AI behaviour buttons show portraits.", "")]
		public bool showAIBehaviourPortraits = false;

		[EditorCondition("showAIBehaviourPortraits", true)]
		[EditorEndCondition]
		public AssetSelection<PortraitTypeAsset> aiBehaviourPortraitType = new AssetSelection<PortraitTypeAsset>();

		/// <summary>
		/// Creates a new battle menu.
		/// </summary>
		public BattleMenu()
		{
		}

		/// <summary>
		/// Creates a new battle menu.
		/// </summary>
		/// <param name="name">The name.</param>
		public BattleMenu(string name) : base(name)
		{
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name of the editor.
		/// </summary>
		public override string EditorName
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets the root entries of the battle menu for a combatant.
		/// </summary>
		/// <param name="owner">The owner of the battle menu.</param>
		/// <returns>The entries.</returns>
		public virtual List<BMItem> GetItems(Combatant owner)
		{
			List<BMItem> list = new List<BMItem>();
			for (int i = 0; i < this.item.Length; i++)
			{
				this.item[i].AddToMenu(ref list, owner, this);
			}
			return list;
		}

		/// <summary>
		/// Adds the back button to a sub menu's entries.
		/// </summary>
		/// <param name="list">The entries.</param>
		public virtual void AddBack(List<BMItem> list)
		{
			this.backButton.AddButton(list);
		}
	}
}

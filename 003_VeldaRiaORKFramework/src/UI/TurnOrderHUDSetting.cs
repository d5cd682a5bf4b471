/*
 * Holds the settings of the turn order HUD for turn based battles. These cover drop handling,
 * preview use, which combatants enter the list and how many, layout, display conditions, and a
 * settings object from the current UI system. After SetData loads the values, CheckUIData rebuilds
 * that object through UISystemChanged if its type doesn't fit the current system, keeping its
 * data. Creating the HUD and its instance is left entirely to that object.
 */
using System.Collections.Generic;

using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// ORK: Turn Order HUD setting.
	/// </summary>
	[EditorSettingInfo("Turn Order",
		"Displays the turn order of 'Turn Based' battles (i.e. the order in which " +
		"combatants perform their actions). The HUD will only be displayed in running " +
		"'Turn Based' battles.")]
	public class TurnOrderHUDSetting : BaseHUDSetting, IUISystemChanged
	{
		#region Settings
		
		#region Drop
		
		/// <summary>
		/// When true, dropping a dragged action on an entry uses it on that entry's combatant.
		/// </summary>
		[EditorHelp("Enable Drop", "This HUD will receive drag and drop actions.\n" +
		                           "Dropping a drag (e.g. an ability or item) will use the action " +
		                           "on the combatant the HUD belongs to.\n" +
		                           "'Shortcut' HUD elements don't require this option to be enabled " +
		                           "to change shortcuts using drag+drop.", "")]
		[EditorFoldout("Turn Order Settings", "Define the settings for this 'Turn Order' HUD.", "")]
		public bool enableDrop = false;

		#endregion
		
		#region Turn Order Settings

		/// <summary>
		/// When true, preview values are taken into account for the shown order.
		/// </summary>
		[EditorHelp("Allow Preview", "Takes preview values into account when showing the turn order.", "")]
		public bool allowPreview = false;
		
		#endregion
		
		#region Layout

		/// <summary>
		/// Reverses the display order, so the last combatant is shown first.
		/// </summary>
		[EditorHelp("Invert Order", "Invert the order when displaying the combatants.\n" +
			"The last combatant will be displayed first, the first will be displayed last.\n" +
			"If disabled, the combatants will be displayed in normal order.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Layout Settings")]
		public bool invertGroup = false;
		
		/// <summary>
		/// Places the combatant currently selecting actions at the start of the list.
		/// </summary>
		[EditorHelp("Add Selecting Combatant", "Add the combatant currently selecting actions.\n" +
			"The selecting combatant will be the first in the list.", "")]
		public bool addSelectingCombatant = true;
		
		/// <summary>
		/// Finished combatants go before the selecting one, in the order they took their turns.
		/// This is not used in 'Multi Turns' battles.
		/// </summary>
		[EditorHelp("Add Finished Combatants", "Add combatants that already finished selecting actions.\n" +
			"They'll be added at the start of the list (before the selecting combatant) in the order " +
			"they performed their turns.\n" +
			"Please note that this isn't use in 'Multi Turns' battles.", "")]
		public bool addFinishedCombatants = false;

		/// <summary>
		/// Number of combatants skipped at the start of the list, limited to at least 0. For
		/// example, 2 hides the first two entries.
		/// </summary>
		[EditorHelp("Start Index Offset", "Define which combatant will be the first in the list.\n" +
			"You can use this settings to skip a defined quantity of combatants at the start of the list.", "")]
		[EditorLimit(0, false)]
		public int startOffset = 0;
		
		[EditorHelp("Limit List Length", "Limit the quantity of displayed combatants in the turn order list.\n" +
			"If disabled, all combatants in the turn order will be displayed.\n" +
		    "When using 'Multi Turns', the unlimited list will be as long as needed to display " +
			"each combatant at least once.", "")]
		public bool limitTurnOrder = false;
		
		/// <summary>
		/// Cap on shown entries, used only when limitTurnOrder is true and limited to at least 1.
		/// In 'Multi Turns' battles the list is filled up to this count.
		/// </summary>
		[EditorHelp("Maximum Length", "The maximum displayed combatants in the turn order.\n" +
			"When using 'Multi Turns', the list will be filled up to this quantity.", "")]
		[EditorIndent]
		[EditorCondition("limitTurnOrder", true)]
		[EditorEndCondition]
		[EditorLimit(1, false)]
		public int turnOrderLimit = 10;

		/// <summary>
		/// Layout of the entry boxes. It closes the 'Turn Order Settings' foldout.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		public MultiBoxLayoutSettings layout = new MultiBoxLayoutSettings();

		#endregion

		#region Conditions

		[EditorFoldout("Display Conditions", "Define when this HUD will be displayed.", "",
			new []{"Game State Condition", "Check for defined game state conditions.", ""})]
		[EditorEndFoldout]
		public GameStateCondition gameState = new GameStateCondition();

		[EditorFoldout("Variable Conditions", "Check for defined variable conditions.", "")]
		[EditorEndFoldout(2)]
		public VariableCondition<GameObjectSelection> variableCondition =
			new VariableCondition<GameObjectSelection>();

		#endregion
		
		#region ORK Framework 3 UI Settings

		/// <summary>
		/// Settings object of the current UI system. It is replaced when CheckUIData finds its type
		/// unsuitable.
		/// </summary>
		public BaseUITurnOrderHUDSettings settings = Maki.UISystem.settings.Create<BaseUITurnOrderHUDSettings>();

		#endregion
		
		#endregion
		
		#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="TurnOrderHUDSetting"/>.
		/// </summary>
		public TurnOrderHUDSetting()
		{
		}
		
		#endregion
		
		#region Upgrade Data

		public override void SetData(DataObject data)
		{
			// Base loading must run before the UI check, so the check sees the loaded settings
			// object.
			base.SetData(data);
			this.CheckUIData();
		}

		public virtual void CheckUIData()
		{
			// A settings object that already matches the current system is kept as it is.
			if (!Maki.UISystem.settings.CheckType<BaseUITurnOrderHUDSettings>(this.settings))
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
			// Copies the old object's data into a fresh object of the current system's type, so
			// the values survive the switch.
			var newData = this.settings.GetData();
			this.settings = Maki.UISystem.settings.Create<BaseUITurnOrderHUDSettings>();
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
			// The HUD instance comes from the UI system's settings object, which receives the
			// shared HUD settings and this object.
			return this.settings.CreateInstance(settings, this);
		}

		/// <summary>
		/// Creates the HUD as a game object.
		/// </summary>
		/// <returns>The hud.</returns>
		/// <param name="settings">Settings.</param>
		public override IUIBase CreateHUD(HUDSetting settings)
		{
			// The HUD object is built by the UI system's settings object.
			return this.settings.CreateHUD(settings);
		}
		
		/// <summary>
		/// Creates the HUD with the specific class.
		/// </summary>
		/// <returns>The hud.</returns>
		/// <param name="parent">Parent.</param>
		public override object CreateHUD(object parent)
		{
			// Same delegation as the other overload, passing the parent object through.
			return this.settings.CreateHUD(parent);
		}

		#endregion
	}
}

using System;
using System.Linq;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;
using UnityEngine;


namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Calls a menu screen.
	/// </summary>
	[EditorSettingInfo("Menu Screen", "Calls a menu screen.")]
	public class MenuScreenButtonListItem : BaseButtonListItem
	{
		/// <summary>
		/// Select the combatant selection that will be used.
		/// </summary>
		[EditorHelp("Combatant Selection", "Select the combatant selection that will be used.", "")]
		[EditorCondition("ownSelection", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public AssetSelection<CombatantSelectionAsset> selection;
		/// <summary>
		/// Select the menu screen that will be called.
		/// </summary>
		[EditorHelp("Menu Screen", "Select the menu screen that will be called.", "")]
		public AssetSelection<MenuScreenAsset> screen = new AssetSelection<MenuScreenAsset>();
		/// <summary>
		/// Close the menu screen if it has already been called/opened.
		/// </summary>
		[EditorHelp("Close Already Opened", "Close the menu screen if it has already been called/opened.", "")]
		public bool closeAlreadyOpenedScreen = false;
		/// <summary>
		/// Calls the combatant selection menu before calling the menu screen.
		/// <br />If disabled, the player combatant (i.e. the leader of the player group) is
		/// selected automatically.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Select Combatant", "Calls the combatant selection menu before calling the menu screen.\nIf disabled, the player combatant (i.e. the leader of the player group) is selected automatically.", "")]
		public bool selectCom = false;
		/// <summary>
		/// Use a combatant menu part as the combatant selection.
		/// <br />If no combatant menu part is displayed in the menu screen or it only
		/// displays the current combatant, a combatant selection will be used instead.
		/// </summary>
		[EditorHelp("Use Combatant Part", "Use a combatant menu part as the combatant selection.\nIf no combatant menu part is displayed in the menu screen or it only displays the current combatant, a combatant selection will be used instead.", "")]
		[EditorCondition("selectCom", true)]
		public bool useCombatantPart = false;
		/// <summary>
		/// Define a combatant selection that will be used.
		/// <br />If disabled, the default combatant selection (menu user) will be used.
		/// </summary>
		[EditorHelp("Own Com. Selection", "Define a combatant selection that will be used.\nIf disabled, the default combatant selection (menu user) will be used.", "")]
		[EditorDefaultValue(false)]
		public bool ownSelection = false;
		
		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return this.screen.ToString();
		}

		/// <summary>
		/// Checks if this entry will call a single menu screen.
		/// <br />A menu screen is considered to be a single screen, if it is
		/// defined as one or the screen to call from.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override bool IsCallSingleScreen(MenuScreen origin)
		{
			// This is true if either the target screen or the origin is flagged single; it is
			// false when no screen is selected.
			return (this.screen.StoredAsset != null && 
					(this.screen.StoredAsset.Settings.singleScreen || origin.singleScreen));
		}
		
		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override void Selected(MenuScreen origin)
		{
			if (this.screen.StoredAsset != null)
			{
				// When the target is already open and the flag is set, the button works as a
				// toggle and only closes the screen.
				if (this.closeAlreadyOpenedScreen && ORK.Menu.IsMenuOpen(this.screen.StoredAsset.Settings))
				{
					this.screen.StoredAsset.Settings.Close();
				}
				else
				{
					// Without a combatant selection, the origin's combatant is handed on directly.
					// With one, the combatant is set by the selection flow instead.
					if (!this.selectCom)
					{
						this.screen.StoredAsset.Settings.Combatant = origin.Combatant;
					}
					
					this.screen.StoredAsset.Settings.Show(origin);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the list item calls/starts a combatant selection.
		/// </summary>
		public override bool IsCombatantSelection
		{
			get
			{
				return this.selectCom;
			}
		}

		/// <summary>
		/// Call/Start the combatant selection.
		/// </summary>
		/// <param name="parent">The parent menu part.</param>
		public override void CallCombatantSelection(BaseMenuPart parent)
		{
			if (this.screen.StoredAsset != null)
			{
				// The combatant part is looked up only when the option is enabled; a null result
				// falls through to the selection menus below.
				CombatantMenuPart part = this.useCombatantPart ? parent.Screen.GetCombatantSelectionPart(true) : null;
				if (part != null)
				{
					part.StartMenuSelection(this.screen.StoredAsset.Settings, parent);
				}
				else if (this.ownSelection && this.selection.StoredAsset != null)
				{
					this.selection.StoredAsset.Settings.ShowMenu(this.screen.StoredAsset.Settings,
																	parent);
				}
				else if (ORK.CombatantSelections.menuUser.StoredAsset != null)
				{
					ORK.CombatantSelections.menuUser.StoredAsset.Settings.ShowMenu(this.screen.StoredAsset.Settings,
																					parent);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether the list entry resumes playing the menu screen's music.
		/// </summary>
		public override bool ResumeMusic
		{
			get
			{
				// The origin's music resumes only if the target screen has no music of its own;
				// with no screen selected, it does not resume.
				return (this.screen.StoredAsset != null && !this.screen.StoredAsset.Settings.ownMusic);
			}
		}
	}
}

using UnityEngine;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Menu screen HUD click action.
	/// </summary>
	[EditorSettingInfo("Menu Screen", "Calls a menu screen.")]
	public class MenuScreenHUDClickAction : BaseHUDClickAction, IMenuCallOnClose
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		[EditorHelp("Menu Requirement", "Select the menu requirement that must be valid.", "")]
		[EditorAutoInit]
		[EditorEndCondition(2)]
		[EditorCondition("screenUseRequirement", true)]
		/// <summary>The menu requirement.</summary>
		public AssetSelection<MenuRequirementAsset> screenRequirement;
		
		/// <summary>
		/// Nothing happens on click while no menu screen asset is stored.
		/// </summary>
		[EditorHelp("Menu Screen", "Select the menu screen that will be called.")]
		/// <summary>The menu screen.</summary>
		public AssetSelection<MenuScreenAsset> menuScreen = new AssetSelection<MenuScreenAsset>();
		
		/// <summary>
		/// When false, any HUD user may open the screen, including users that are not combatants.
		/// </summary>
		[EditorHelp("Player Only", "Only calls the menu screen if the HUD user is a player controlled combatant.")]
		/// <summary>Player combatants only?</summary>
		public bool playerOnly = true;
		
		[EditorHelp("Back To Current Menu", "Closing this menu screen will return to a currently opened menu screen.\nOnly used if there currently is a menu screen opened.")]
		/// <summary>Returns back to the currently open menu screen.</summary>
		public bool backToCurrentMenu = false;
		
		[EditorHelp("Close Current Menu", "Close the current menu in any case.\nE.g. if the current menu and this menu screen are not single screens, the current menu would otherwise stay open.")]
		[EditorCondition("backToCurrentMenu", true)]
		[EditorEndCondition]
		[EditorIndent]
		/// <summary>Close the current menu on back.</summary>
		public bool backClose = false;
		
		/// <summary>
		/// Closing an open screen is tried before opening it, so the same action can toggle the
		/// screen.
		/// </summary>
		[EditorHelp("Close Screen", "The screen will be closed if it is already opened.\nIf 'Same User Close' is enabled, the screen will only be closed if the HUD's user is the current menu user.", "")]
		/// <summary>Close the screen, if already opened.</summary>
		public bool closeScreen = false;

		/// <summary>
		/// When enabled, a user that is not a combatant never closes the screen.
		/// </summary>
		[EditorHelp("Same User Close", "The screen will only be closed if the HUD's user is the current menu user.", "")]
		[EditorCondition("closeScreen", true)]
		[EditorIndent]
		/// <summary>Close the screen, if already opened and the user is the same.</summary>
		public bool samerUserClose = true;
		
		/// <summary>
		/// Ignored when the user is not a combatant.
		/// </summary>
		[EditorHelp("Set User", "Use the HUD's user as the user of the menu screen.\nOnly used when the HUD's user is a combatant.")]
		[EditorElseCondition]
		/// <summary>Set user.</summary>
		public bool setUser = false;

		/// <summary>
		/// When enabled with no requirement asset stored, the screen is never called.
		/// </summary>
		[EditorHelp("Use Menu Requirement", "A defined menu requirement must be valid to enable calling the menu screen.", "")]
		[EditorSeparator]
		/// <summary>Use the menu requirement.</summary>
		public bool screenUseRequirement = false;

		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.MenuScreenHUDClickAction"/> class.
		/// </summary>
		public MenuScreenHUDClickAction()
		{
		}

		
		//--------------------------------------------------
		// SET / GET
		//--------------------------------------------------
		
		
		//--------------------------------------------------
		// CLASS MEHTODS
		//--------------------------------------------------
		/// <summary>
		/// Click the specified origin and call.
		/// </summary>
		/// <returns>The click.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="call">Call.</param>
		public override bool Click(IUIBase origin, DataCall call)
		{
			// Without a stored screen asset the click is not handled.
			var menuScreenAsset = this.menuScreen.StoredAsset;
			
			if (menuScreenAsset != null)
			{
				// playerOnly?
				var combatant = call.User.ToCombatant();

				if (!this.playerOnly
				    || (combatant != null && combatant.IsPlayerControlled()))
				{
					// close menu screen
					if (this.closeScreen
					    && MenuStatus.Opened == menuScreenAsset.Settings.Status
					    && (!this.samerUserClose
					        || (combatant != null && menuScreenAsset.Settings.Combatant == combatant)))
					{
						// Returns right after closing, so the screen is not opened again in the
						// same click.
						menuScreenAsset.Settings.Close();
						return true;
					}
					
					// menu requirement?
					if (!this.screenUseRequirement
					    || (this.screenRequirement.StoredAsset != null
					        && this.screenRequirement.StoredAsset.Settings.Check()))
					{
						// set user
						if (this.setUser
						    && combatant != null)
						{
							// The user is set before the screen is shown or queued, so it opens
							// for that combatant.
							menuScreenAsset.Settings.Combatant = combatant;
						}
						
						var currentmenu = ORK.Menu.GetCurrentPrimaryMenuScreen();
						
						// Closing the current menu with this action as the close callback makes
						// Use show this screen with the current menu as its origin.
						if (this.backToCurrentMenu
						    && currentmenu != null
						    && (this.backClose
						        || currentmenu.singleScreen
						        || menuScreenAsset.Settings.singleScreen))
						{
							currentmenu.Close(this);
						}
						else
						{
							// Without going back, the screen is shown on its own and the current
							// menu is left as it is.
							menuScreenAsset.Settings.Show();
						}
						return true;
					}
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Gets a value indicating whether this instance is resume music.
		/// </summary>
		/// <value><c>true</c> if this instance is resume music; otherwise, <c>false</c>.</value>
		public bool ResumeMusic
		{
			get
			{
				// Music resumes after closing only when the called screen has no music of its own.
				return this.menuScreen.StoredAsset != null
					&& !this.menuScreen.StoredAsset.Settings.ownMusic;
			}
		}
		
		
		/// <summary>
		/// Use the specified origin.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public void Use(MenuScreen origin)
		{
			// Called when the menu closed by Click finishes; shows this screen with that menu as
			// its origin.
			if (this.menuScreen.StoredAsset != null)
			{
				this.menuScreen.StoredAsset.Settings.Show(origin);
			}
		}
	}
}

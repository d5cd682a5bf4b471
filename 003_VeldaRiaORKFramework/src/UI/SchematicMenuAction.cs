using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A menu action to start a schematic.
	/// </summary>
	[EditorSettingInfo(
		"Schematic",
		"Starts a schematic, using the selected item/ability/etc. as (local) selected data with the key 'action'.")]
	public class SchematicMenuAction : BaseMenuAction
	{
		/// <summary>
		/// The schematic asset.
		/// </summary>
		[EditorHelp("Schematic",
			"Select a schematic asset that will be started when using this sub menu item.",
			"")]
		public AssetSource<MakinomSchematicAsset> schematic
			= new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public SchematicMenuAction() : base()
		{
			
		}

		/// <summary>
		/// Gets the name of the type.
		/// </summary>
		/// <returns>The name of the type.</returns>
		public override string ToString()
		{
			return "Schematic";
		}

		/// <summary>
		/// Does this type require a button for the editor (sub menu list)?
		/// </summary>
		public override bool EditorNeedButton
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Can the shortcut be used with this action?
		/// </summary>
		/// <param name="shortcut">The menu shortcut.</param>
		/// <param name="parent">The parent part.</param>
		/// <returns>Returns <c>true</c> if the shortcut can be used with this action, <c>false</c> otherwise.</returns>
		public override bool CanUse(IShortcut shortcut, BaseMenuPart parent)
		{
			// Without a stored schematic asset the action is never usable, which also keeps the
			// button inactive.
			return this.schematic.StoredAsset != null && base.CanUse(shortcut, parent);
		}

		/// <summary>
		/// Execute the action.
		/// </summary>
		/// <param name="shortcut">The menu shortcut that is related to the action.</param>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="subMenu">The sub menu for additional settings.</param>
		/// <param name="useAction">The use action set for the quantity call.</param>
		/// <returns>Returns <c>true</c> if the master menu screen should close.</returns>
		public override bool Use(IShortcut shortcut, BaseMenuPart parent, SubMenu subMenu, bool useAction)
		{
			if(this.CanUse(shortcut, parent) == true)
			{
				// A new schematic instance is built on every use from the stored asset.
				Schematic schematic = new Schematic(this.schematic.StoredAsset);
				schematic.InPause = parent.Screen.pauseGame;
				// The shortcut is handed to the schematic as selected data under the action key,
				// so the schematic can read the used item or ability.
				schematic.SelectedData = SelectedDataHelper.CreateSelectedData(
					SelectedDataHelper.Action,
					shortcut);
				// When the schematic notifies, the parent part is marked for refresh so that the
				// menu shows any changes the schematic made.
				schematic.Notify(new Notify(parent.MarkRefresh));
				// The screen's combatant is passed as both the user and the target of the
				// schematic.
				schematic.PlaySchematic(this, null, parent.Screen.Combatant, parent.Screen.Combatant, false,
					MachineUpdateType.None, parent.Screen.InputID);

				// Only a started schematic reports that the menu screen should close.
				return true;
			}
			return false;
		}
	}
}

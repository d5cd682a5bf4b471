/*
 * Lets a manager menu button start a schematic asset for the screen's combatant. The asset is read
 * from schematicAsset each time the item is selected, and nothing happens when none is stored.
 * origin is only used to reach the screen, and isAccepted is not checked.
 */
using UnityEngine;
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Schematic manager menu item.
	/// </summary>
	[EditorSettingInfo("Schematic",
		"Starts a schematic, using the menu user as 'Machine Object' and 'Starting Object'.")]
	public class SchematicManagerMenuItem : BaseManagerMenuItem
	{
		[EditorHelp("Use On Selection",
			"Use the button's action upon selecting/highlighting it (i.e. not accepting the choice).", "")]
		public bool useOnSelection = false;
		[EditorHelp("Schematic Asset", "Select a schematic asset that will be started.", "")]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

		[EditorFoldout("Button Content", "The content of this manager item's button.", "")]
		[EditorEndFoldout]
		public ContentInputCustom button = new ContentInputCustom();

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Schematic";
		}
		#endregion
		#region implemented abstract members of BaseManagerMenuItem
		/// <summary>
		/// Returns the configured flag in place of the base default of false.
		/// </summary>
		public override bool UseOnSelection { get   {
				return useOnSelection;
			}
		}
		public override UIButtonInputContent CreateButton(BaseMenuPart origin, ORKButtonContentLayout assignedLayout)
		{
			return button.GetContent();
		}
		public override void Selected(BaseMenuPart origin, bool isAccepted)
		{
			MakinomSchematicAsset schematic = schematicAsset.StoredAsset;
			if(schematic != null)
			{
				// Passes this item as the source, null as the third argument, the screen combatant
				// twice, and the screen's pauseGame flag as the last argument.
				Schematic.Play(schematic, this, null, origin.Screen.Combatant, origin.Screen.Combatant, 
					origin.Screen.pauseGame);
			}
		}
		#endregion
	}
}

using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Battle menu settings for schematics.
	/// </summary>
	[EditorSettingInfo("Schematic", "Starts a schematic, using the battle menu user as 'Machine Object' and 'Starting Object'.")]
	public class SchematicBattleMenuItem : BaseBattleMenuItem
	{
		/// <summary>
		/// The schematic.
		/// </summary>
		[EditorHelp("Schematic", "Select a schematic asset that will be started.", "")]
		public AssetSource<MakinomSchematicAsset>
			schematic = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// Close the battle menu while running.
		/// </summary>
		[EditorHelp("Close Battle Menu", "Close the battle menu while playing the schematic.")]
		public bool
			closeBattleMenu = false;
		/// <summary>
		/// Reopen the battle menu.
		/// </summary>
		[EditorHelp("Reopen Battle Menu", "Reopen the battle menu after playing the schematic.\nYou can also use a 'Reopen Battle Menu' node to reopen the battle menu in the schematic.")]
		[EditorCondition("closeBattleMenu", true)]
		public bool
			reopenBattleMenu = false;
		/// <summary>
		/// Reset the battle menu (start from root).
		/// </summary>
		[EditorHelp("Reset Battle Menu", "The battle menu will reset when opening again (i.e. starting from it's root menu).\nIf disabled, the battle menu will restore the previously opened menu.")]
		[EditorCondition("reopenBattleMenu", true)]
		[EditorEndCondition(2)]
		public bool
			resetBattleMenu = false;

		/// <summary>
		/// The button.
		/// </summary>
		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("BattleMenuButton")]
		public ContentInput button = new ContentInput();

		/// <summary>
		/// Creates an instance of 'SchematicBattleMenuItem'.
		/// </summary>
		public SchematicBattleMenuItem()
			: base()
		{
		}
		/// <summary>
		/// Returns the item's editor name.
		/// </summary>
		/// <returns>
		/// The name.
		/// </returns>
		public override string ToString()
		{
			return "Schematic";
		}

		/// <summary>
		/// Adds the item to the list.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="owner">Combatant.</param>
		/// <param name="bm">Battle menu.</param>
		/// <param name="parent">Parent (from a battle event, when the battle menu was called by one).</param>
		public override void AddToMenu(
			ref List<BMItem> list,
			Combatant owner,
			BattleMenu bm,
			BattleMenuItem parent)
		{
			// Without a selected schematic no button is added at all, so SchematicBMItem.Accepted
			// can pass StoredAsset on without checking it for null.
			if(this.schematic.StoredAsset != null) {
				// The menu's content layout wraps the button content, so every schematic button
				// matches the other battle menu entries.
				var content = bm.contentLayout.GetContent(this.button.GetContent());
				this.customInput.Use(content);
				list.Add(new SchematicBMItem(content, this, parent));
			}
		}
	}
}

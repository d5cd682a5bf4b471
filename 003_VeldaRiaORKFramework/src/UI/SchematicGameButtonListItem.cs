using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Starts a schematic defined in the project, using the menu user as
	/// the 'Machine Object' and 'Starting Object'.
	/// </summary>
	[EditorSettingInfo("Schematic", "Starts a schematic, using the menu user as 'Machine Object' and 'Starting Object'.")]
	public class SchematicGameButtonListItem : BaseButtonListItem
	{
		/// <summary>
		/// Select a schematic asset that will be started.
		/// <br />The menu user is available as 'Machine Object' and 'Starting Object'.
		/// </summary>
		[EditorHelp("Schematic", "Select a schematic asset that will be started.\nThe menu user is available as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> schematic = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return "Schematic";
		}
		
		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override void Selected(MenuScreen origin)
		{
			MakinomSchematicAsset asset = this.schematic.StoredAsset;
			// When no schematic is set, selecting this entry does nothing.
			if (asset != null)
			{
				// This entry is passed as the source. The combatant is both the machine object and
				// the starting object, and the origin's pauseGame setting is forwarded.
				Schematic.Play(asset, this, null, origin.Combatant, origin.Combatant, origin.pauseGame);
			}
		}
	}
}

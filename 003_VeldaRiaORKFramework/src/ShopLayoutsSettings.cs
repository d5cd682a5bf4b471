/*
 * Lists the shop layout assets of a project and adds two background arrays shared by shops. The
 * constructor loads the project's data first and only then calls CreateGUIDLookup.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for shop layouts.
	/// </summary>
	public class ShopLayoutsSettings : GenericAssetListSettings<ShopLayoutAsset, ShopLayout>
	{
		/// <summary>
		/// Per its editor help, shown while any shop is open, unlike defaultShopBG.
		/// </summary>
		[EditorArray("Add Background", "Adds a background shown behind every shop.", "",
			"Remove", "Removes this background.", "")]
		[EditorFoldout("General Shop Backgrounds", "Backgrounds shown while any shop is open.", "")]
		[EditorEndFoldout]
		public UIBackgroundSettings[] generalShopBG = new UIBackgroundSettings[0];

		/// <summary>
		/// Per its editor help, used only by shops that have no backgrounds of their own.
		/// </summary>
		[EditorArray("Add Background", "Adds a default background of shops.", "",
			"Remove", "Removes this background.", "")]
		[EditorFoldout("Default Shop Backgrounds", "Backgrounds of shops that don't use their own.", "")]
		[EditorEndFoldout]
		public UIBackgroundSettings[] defaultShopBG = new UIBackgroundSettings[0];

		public override string Filename
		{
			get { return "Shop Layouts"; }
		}

		public ShopLayoutsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

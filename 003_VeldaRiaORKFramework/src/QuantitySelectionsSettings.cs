/*
 * Holds the project's list of quantity selection assets, loaded from the project in the
 * constructor, plus five default quantity selections for removing, dropping, giving, buying and
 * selling items.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for quantity selections.
	/// </summary>
	public class QuantitySelectionsSettings : GenericAssetListSettings<QuantitySelectionAsset, QuantitySelection>
	{
		/// <summary>
		/// Each default starts as a new QuantityDefault, so none of the five is null on a fresh
		/// instance.
		/// </summary>
		[EditorFoldout("Remove Quantity", "The quantity selection used when removing items.", "")]
		[EditorEndFoldout]
		public QuantityDefault quantityRemove = new QuantityDefault();

		[EditorFoldout("Drop Quantity", "The quantity selection used when dropping items.", "")]
		[EditorEndFoldout]
		public QuantityDefault quantityDrop = new QuantityDefault();

		[EditorFoldout("Give Quantity", "The quantity selection used when giving items.", "")]
		[EditorEndFoldout]
		public QuantityDefault quantityGive = new QuantityDefault();

		[EditorFoldout("Buy Quantity", "The quantity selection used when buying items.", "")]
		[EditorEndFoldout]
		public QuantityDefault quantityBuy = new QuantityDefault();

		[EditorFoldout("Sell Quantity", "The quantity selection used when selling items.", "")]
		[EditorEndFoldout]
		public QuantityDefault quantitySell = new QuantityDefault();


		public override string Filename
		{
			get { return "Quantity Selections"; }
		}

		/// <summary>
		/// The project is loaded before the GUID lookup is created, the same order OptionsSettings
		/// uses.
		/// </summary>
		public QuantitySelectionsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Loot asset.
	/// </summary>
	public class LootAsset : MakinomGenericAsset<Loot>
	{
		////////////////////////////////////////////////////////////////
		// constructors
		////////////////////////////////////////////////////////////////

		public LootAsset()
		{
		}

		////////////////////////////////////////////////////////////////
		// properties
		////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the name of the data for the file.
		/// </summary>
		public override string DataName
		{
			get
			{
				// Fixed for every loot asset; it does not follow the contained loot's own name.
				return "Loot";
			}
		}
	}
}

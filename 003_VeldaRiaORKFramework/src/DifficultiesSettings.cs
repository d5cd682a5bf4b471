/*
 * Holds the difficulty list settings, loaded from the given project when constructed, followed by
 * a GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for difficulties.
	/// </summary>
	public class DifficultiesSettings : GenericAssetListSettings<DifficultyAsset, Difficulty>
	{
		/// <summary>
		/// The returned file name is the fixed text "Difficulties".
		/// </summary>
		public override string Filename
		{
			get { return "Difficulties"; }
		}

		public DifficultiesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

/*
 * Holds the project's console type assets, loaded from a Makinom project asset, with "Console
 * Types" as their file name.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for console types.
	/// </summary>
	public class ConsoleTypesSettings : GenericAssetListSettings<ConsoleTypeAsset, ConsoleType>
	{
		public override string Filename
		{
			get { return "Console Types"; }
		}

		/// <summary>
		/// The GUID lookup is created only after LoadProject has read the project.
		/// </summary>
		public ConsoleTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

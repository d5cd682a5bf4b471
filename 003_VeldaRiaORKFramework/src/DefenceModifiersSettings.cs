/*
 * Holds the defence modifier list settings, which the constructor loads from the given project
 * before creating the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for defence modifiers.
	/// </summary>
	public class DefenceModifiersSettings : GenericAssetListSettings<DefenceModifierAsset, DefenceModifierSetting>
	{
		public override string Filename
		{
			get { return "Defence Modifiers"; }
		}

		public DefenceModifiersSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			// This call comes after LoadProject, so the lookup is created from the loaded project.
			this.CreateGUIDLookup();
		}
	}
}

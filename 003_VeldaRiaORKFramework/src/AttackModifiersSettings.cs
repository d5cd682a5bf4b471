/*
 * Lists the project's attack modifier assets under the fixed name "Attack Modifiers"; the
 * constructor loads the given project and then builds the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for attack modifiers.
	/// </summary>
	public class AttackModifiersSettings : GenericAssetListSettings<AttackModifierAsset, AttackModifierSetting>
	{
		public override string Filename
		{
			get { return "Attack Modifiers"; }
		}

		public AttackModifiersSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

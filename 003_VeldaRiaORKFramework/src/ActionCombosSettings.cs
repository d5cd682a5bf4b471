/*
 * Supplies the action combo asset list settings, named "Action Combos", loading the given project
 * and then building the GUID lookup from it.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for action combos.
	/// </summary>
	public class ActionCombosSettings : GenericAssetListSettings<ActionComboAsset, ActionComboSettings>
	{
		public override string Filename
		{
			get { return "Action Combos"; }
		}

		public ActionCombosSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

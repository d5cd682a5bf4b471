/*
 * Holds the project's combatant selection assets and picks which one is used for each kind of
 * choice: the user of a menu screen, and the target of an item, an ability, equipment or a given
 * item. The constructor loads the given project first and only then creates the GUID lookup.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for combatant selections.
	/// </summary>
	public class CombatantSelectionsSettings : GenericAssetListSettings<CombatantSelectionAsset, CombatantSelection>
	{
		/// <summary>
		/// Each of these fields starts as a new, empty asset selection, so a freshly created
		/// instance never holds null selections.
		/// </summary>
		[EditorHelp("Menu User", "Select the combatant selection used to select the user of a menu screen.", "")]
		public AssetSelection<CombatantSelectionAsset> menuUser = new AssetSelection<CombatantSelectionAsset>();

		[EditorHelp("Item Target", "Select the combatant selection used to select the target of an item.", "")]
		public AssetSelection<CombatantSelectionAsset> itemTarget = new AssetSelection<CombatantSelectionAsset>();

		[EditorHelp("Ability Target", "Select the combatant selection used to select the target of an ability.", "")]
		public AssetSelection<CombatantSelectionAsset> abilityTarget = new AssetSelection<CombatantSelectionAsset>();

		[EditorHelp("Equip Target", "Select the combatant selection used to select who equips equipment.", "")]
		public AssetSelection<CombatantSelectionAsset> equipTarget = new AssetSelection<CombatantSelectionAsset>();

		[EditorHelp("Give Target", "Select the combatant selection used to select who gets a given item.", "")]
		public AssetSelection<CombatantSelectionAsset> giveTarget = new AssetSelection<CombatantSelectionAsset>();


		public override string Filename
		{
			get { return "Combatant Selections"; }
		}

		public CombatantSelectionsSettings(MakinomProjectAsset project)
		{
			// The GUID lookup is created after this call, so it is built only once the project's
			// assets have been loaded.
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}

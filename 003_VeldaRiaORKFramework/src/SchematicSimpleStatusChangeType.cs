/*
 * Starts a schematic for a combatant when a simple status change runs. It needs a schematic asset
 * to be set and the combatant to pass the general conditions.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Schematic simple status change type.
	/// </summary>
	[EditorSettingInfoAttribute("Schematic", "Uses a schematic.")]
	public class SchematicSimpleStatusChangeType : BaseSimpleStatusChangeType
	{
		[EditorHelpAttribute("Schematic Asset", "Select the schematic asset that will be used.\nThe combatant will be used as 'Machine Object' and 'Starting Object'.")]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();
		
		[EditorFoldoutAttribute("Conditions",
			"Define the conditions that must be valid to use this status change on the battle menu's user.\nThe user of the battle menu will be checked.")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		
		//constructor
		public SchematicSimpleStatusChangeType()
		{}
		
		/// <summary>
		/// Use the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void Use(Combatant combatant)
		{
			// With no asset stored, the conditions are not evaluated at all.
			if(this.schematicAsset.StoredAsset != null && this.conditions.Check(combatant))
			{
				// The combatant is passed twice, in the roles the field's help text calls machine
				// object and starting object. This instance is passed along as well.
				Schematic.Play(this.schematicAsset.StoredAsset, this, null, combatant, combatant, true);
			}
		}
	}
}

/*
 * Plays a selected schematic asset from the start menu without a machine or starting object,
 * updated in the configured frame update type. Accepted runs Call when closeStartMenu is off and
 * Use runs it when it is on, so each configuration runs it from only one of the two.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Start a schematic start menu option.
	/// </summary>
	[EditorSettingInfo("Schematic", "A schematic is started " +
		"(without machine/starting object).\nUse a " +
		"'Call Start Menu' node to open the start menu again (if it's closed).")]
	public class SchematicStartMenuOption : BaseStartMenuOption
	{
		[EditorHelp("Close Start Menu", "Close the start menu - the schematic" +
			" will be used after the start menu was closed.\nIf disabled, the" +
			" start menu will stay open, using the schematic immediately.\nUse" +
			" a 'Call Start Menu' node to open the start menu again when closing it.")]
		public bool closeStartMenu = false;
		[EditorHelp("Schematic Asset", "Select a schematic asset that" +
			" will be used.\nThe HUD's user is available" +
			" as 'Machine Object' and the player as starting object.", "")]
		public AssetSource<MakinomSchematicAsset> schematicAsset = 
			new AssetSource<MakinomSchematicAsset>();
		[EditorHelp("Update Type", "Select in which frame update" +
			" function the machine will be updated.")]
		public MachineUpdateType updateType = MachineUpdateType.Update;
		
		public SchematicStartMenuOption()
		{
		}
		
		public SchematicStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Schematic";
		}
		
		public override bool Accepted()
		{
			if (!this.closeStartMenu)
			{
				this.Call();
			}
			return (this.closeStartMenu);
		}
		
		public override void Use()
		{
			if (this.closeStartMenu)
			{
				this.Call();
			}
		}

		public virtual void Call()
		{
			// No schematic is played when the asset source holds no stored asset. Each Call builds
			// a new Schematic from the asset.
			MakinomSchematicAsset schematicAsset = this.schematicAsset.StoredAsset;
			if (schematicAsset != null)
			{
				Schematic schematic = new Schematic(schematicAsset);
				// The schematic is put in pause mode before it plays. This option is passed as
				// PlaySchematic's first argument, with the update type and the control's input ID
				// near the end.
				schematic.InPause = true;
				schematic.PlaySchematic(
					this, 
					null, 
					null, 
					null, 
					false, 
					this.updateType, 
					VeldaRia.Makinom.Maki.Control.InputID);
			}
		}
	}
}

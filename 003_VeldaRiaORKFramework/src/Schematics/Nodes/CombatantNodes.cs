using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node for adding action combos to combatants.
	/// </summary>
	[EditorHelp("Add Action Combo", "Adds an action combo to a combatant.", "")]
	[NodeInfo("Combatant/Action Combo")]
	public class AddActionComboNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Action combo to add</summary>
		[EditorHelp("Action Combo", "Select the action combo that will be added.", "")]
		public AssetSelection<ActionComboAsset> combo = new AssetSelection<ActionComboAsset>();
		/// <summary>Selection of the combatants.</summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// has combo set
			if (this.combo.StoredAsset != null)
			{
				// get combatants
				var combatants = this.usedObject.GetCombatants(schematic);
				// The combo is added to every non-null selected combatant; with no combo asset set
				// the loop is skipped entirely and the node just continues.
				for (int n = 0; n < combatants.Count; n++)
				{
					if (combatants[n] != null)
					{
						// The shared Settings of the asset are passed, so all combatants get the
						// same combo settings object.
						combatants[n].Actions.AddActionCombo(this.combo.StoredAsset.Settings);
					}
				}
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// Detail text lists the combatant selection first, then the combo asset.
			return this.usedObject.ToString() + ": " + this.combo.ToString();
		}
	}
	
	/// <summary>
	/// Node for removing action combos from combatants.
	/// </summary>
	[EditorHelp("Remove Action Combo", "Removes an action combo from a combatant.", "")]
	[NodeInfo("Combatant/Action Combo")]
	public class RemoveActionComboNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Action combo to remove.</summary>
		[EditorHelp("Action Combo", "Select the action combo that will be removed.", "")]
		public AssetSelection<ActionComboAsset> combo = new AssetSelection<ActionComboAsset>();
		/// <summary>Selection of the combatants.</summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// has combo set
			if (this.combo.StoredAsset != null)
			{
				// get combatants
				var combatants = this.usedObject.GetCombatants(schematic);
				// Removal mirrors adding: skipped without a combo asset, and null entries are
				// ignored.
				for (int n = 0; n < combatants.Count; n++)
				{
					if (combatants[n] != null)
					{
						// The combo is identified by the asset's Settings, the same object
						// AddActionComboNode passes in.
						combatants[n].Actions.RemoveActionCombo(this.combo.StoredAsset.Settings);
					}
				}
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// Same detail format as the add node.
			return this.usedObject.ToString() + ": " + this.combo.ToString();
		}
	}
}

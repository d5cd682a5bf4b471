/*
 * Fills selected data with loot shortcuts for a looter combatant, taken from either a selected
 * loot table or a source combatant's own loot. Both combatants must resolve, including when a loot
 * table is used, because the table receives the source combatant and the looter. If either one is
 * missing, the selected data stays unchanged. The Clear change type bypasses all of this, and the
 * node always continues to the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Select Loot", "Uses loot from a loot table or a combatant as selected data.", "")]
	[NodeInfo("Value/Selected Data", "Inventory/Inventory")]
	public class SelectLootNode : BaseSchematicNode
	{
		/// <summary>
		/// Its Clear type makes Execute skip combatant lookup and loot gathering.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>();
		[EditorFoldout("Looter Combatant", "The combatant that is looting.", "")]
		[EditorEndFoldout]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public SchematicObjectSelection looterObject = new SchematicObjectSelection();
		[EditorFoldout("Used Combatant", "The combatant used as source for the loot.", "")]
		[EditorEndFoldout]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Use Loot", "Use a defined loot table instead of the used combatant's loot.", "")]
		[EditorFoldout("Loot Settings", "Optionally use a defined loot table isntead of the used combatant's loot.", "")]
		public bool useLoot = false;
		[EditorHelp("Loot", "Select the loot that will be used.", "")]
		[EditorEndFoldout]
		[EditorCondition("useLoot", true)]
		[EditorEndCondition(2)]
		public AssetSelection<LootAsset> loot = new AssetSelection<LootAsset>();
		
		//--------------------------------------------------
		
		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic that calls this node.</param>
		public override void Execute(Schematic schematic)
		{
			if(ListChangeType.Clear == this.dataChange.changeType)
			{
				// Clearing needs no combatants, so it is applied with a null list and the node
				// finishes at once.
				this.dataChange.Change(null, schematic);
				schematic.NodeFinished(this.next);
				return;
			}
			
			var looter = this.looterObject.GetCombatant(schematic);
			var combatant = this.usedObject.GetCombatant(schematic);

			// When either combatant is missing, no change is applied but the node still continues.
			if(looter != null && combatant != null)
			{
				var list = new List<IShortcut>();
				
				if(this.useLoot == true)
				{
					// With useLoot on and no asset selected, the list stays empty and that empty
					// list is still passed to dataChange.
					if(this.loot.StoredAsset != null)
					{
						// Fills the list through ref with the source combatant, the looter and a
						// true flag passed as given.
						this.loot.StoredAsset.Settings.Get(ref list, combatant, looter, true);
					}
				}
				else
				{
					combatant.GetLoot(looter, ref list);
				}

				this.dataChange.Change(list, schematic);
			}

			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Returns the node details.
		/// </summary>
		/// <returns>The details.</returns>
		public override string GetNodeDetails()
		{
			// Shows the loot table's text when useLoot is on, otherwise the used combatant's text;
			// a Clear change shows only the change text.
			return this.dataChange.ToString() + (this.dataChange.IsClear == true ? "" : " " +
				(this.useLoot == true ? this.loot.ToString() : this.usedObject.ToString()));
		}

		/// <summary>
		/// The color of the node in the editor.
		/// </summary>
		/// <value>The editor color.</value>
		public override UnityEngine.Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}
}

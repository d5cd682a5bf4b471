namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	
	
	/// <summary>
	/// Changes the quantity of loot of the battle's gains.
	/// </summary>
	[EditorHelp("Change Loot Rewards", "Changes the quantity of loot of the battle's gains.", ""), NodeInfo("Battle/Gains")]
	public class ChangeLootRewardsNode : BaseSchematicNode
	{
		public ItemSelection item =
			new ItemSelection();
		
		/// <summary>
		/// The value that will be used to change the battle loot.
		/// </summary>
		[EditorSeparator(), EditorHelp("Change", "Define the value that will be used to change the defined loot's quantity.")]
		public FloatValue<SchematicObjectSelection> change = 
			new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// The battle loot number operator.
		/// </summary>
		[EditorSeparator()]
		public FloatOperator numberOperator = new FloatOperator();

        #region Execute
        /// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			// Nothing is changed when no item settings are selected, and the node still continues.
			BaseLanguageData settings = this.item.settings.GetSettings();
			if (settings != null)
			{
				// Applies the operator with the change value to the selected item's loot quantity.
				ORK.Access.Battle.ChangeLoot(settings,
					this.change.GetValue(schematic), this.numberOperator);
			}
			
			schematic.NodeFinished(this.next);
		}
		#endregion
		
		#region GetNodeDetails
		/// <summary>
		/// Gets the node's details for the visual schematic editor.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Shown as, e.g., "item: operator value".
			return this.item.ToString() + ": " + this.numberOperator + " " +
				this.change.ToString();
		}
		#endregion
	}
}

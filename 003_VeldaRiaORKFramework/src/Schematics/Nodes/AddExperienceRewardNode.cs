namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	
	/// <summary>
	/// Adds additional experience rewards to the battle's gains.
	/// </summary>
	[EditorHelp("Add Experience Reward", "Adds additional experience rewards to the battle's gains.", ""), NodeInfo("Battle/Gains")]
	public class AddExperienceRewardNode : BaseSchematicNode
	{
		/// <summary>
		/// Select the experience status value that will be used.
		/// </summary>
		[EditorHelp("Experience Status Value", "Select the experience status value that will be used.", ""), EditorAssetSelectionCondition("type", StatusValueType.Experience, true)]
		public AssetSelection<StatusValueAsset> status =
			new AssetSelection<StatusValueAsset>();
		
		/// <summary>
		/// The experience reward is for a defined combatant only.<br/>
		/// If disabled, the experience reward will be for the whole player group.
		/// </summary>
		[EditorHelp("For Combatant", "The experience reward is for a defined combatant only.\n" +
@"If disabled, the experience reward will be for the whole player group.", ""), EditorSeparator(), EditorTitleLabel("Experience Reward Settings")]
		public bool forCombatant = false;
		
		/// <summary>
		/// The combatant to add the additional experience reward.
		/// </summary>
		[EditorTitleLabel("Combatant"), EditorCondition("forCombatant", true), EditorAutoInit()]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The experience will be split through the number of group members, 
		/// i.e. every group member will only get a part of the experience.<br/>
		/// Depending on the 'Whole Group' setting in the 'Battle System > Battle End' settings,
		/// either the battle group or whole group will be used.
		/// </summary>
		[EditorHelp("Split Experience", "The experience will be split through the number of group members, " +
"i.e. every group member will only get a part of the experience.\n" +
"Dependingon the 'Whole Group' setting in the 'Battle System > Battle End' settings, " +
"either the battle group or wohle group will be used.", ""), EditorElseCondition(), EditorEndCondition()]
		public bool splitExp = false;
		
		/// <summary>
		/// The experience reward that will be added.
		/// </summary>
		[EditorSeparator(), EditorHelp("Experience", "Define the experience reward that will be added.")]
		public FloatValue<SchematicObjectSelection> experience =
			new FloatValue<SchematicObjectSelection>();
		
		/// <summary>
		/// The source's level.
		/// </summary>
		[EditorSeparator(), EditorHelp("Source Level", "The level used for level difference calculations.")]
		public FloatValue<SchematicObjectSelection> level =
			new FloatValue<SchematicObjectSelection>();
		/// <summary>
		/// The source's class level.
		/// </summary>
		[EditorSeparator(), EditorHelp("Source Class Level", "The class level used for level difference calculations.")]
		public FloatValue<SchematicObjectSelection> classLevel =
			new FloatValue<SchematicObjectSelection>();
		
		#region Execute
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic to execute the node with.</param>
		public override void Execute(Schematic schematic)
		{
			// Without an experience status value nothing is added, and the node still continues.
			if (this.status.StoredAsset != null)
			{
				// The float values are truncated toward zero, e.g. 12.9 experience becomes 12.
				int experience = (int)this.experience.GetValue(schematic);
				int level = (int)this.level.GetValue(schematic);
				int classLevel = (int)this.classLevel.GetValue(schematic);
				
				if (this.forCombatant)
				{
					// for combatant
					List<Combatant> battler = this.usedObject.GetCombatants(schematic);
					// Each selected combatant receives the full, unsplit amount.
					for (int i = 0; i < battler.Count; i++)
					{
						if (battler[i] != null)
						{
							ORK.Access.Battle.AddExperience(
								this.status.StoredAsset.Settings, experience,
								level, classLevel, battler[i]);
						}
					}
				}
				else
				{
					// for group
					if (this.splitExp)
					{
						// Integer division drops the remainder, e.g. 100 split among 3 members
						// gives 33 each.
						if (ORK.BattleEnd.wholePartyExp)
						{
							// whole group
							experience /= ORK.Game.ActiveGroup.Size;
						}
						else
						{
							// only battle group
							experience /= ORK.Game.ActiveGroup.BattleSize;
						}
					}
					// A null combatant makes the reward apply to the group.
					ORK.Access.Battle.AddExperience(
						this.status.StoredAsset.Settings,
						experience, level, classLevel, null);
				}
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
			return this.status.ToString() + ": " +
				this.experience.ToString() + ", Lvl " +
				this.level.ToString() + " Clvl " +
				this.classLevel.ToString();
		}
		#endregion
	}
}

/*
 * Fills selected data with quests from the game's quest handling, or clears it. Two sources exist:
 * quests still available to start, where requirements can be ignored, or quests already added,
 * narrowed by their inactive, active, finished and failed states. Both sources accept the same
 * optional quest type filter and sub-type flag. The chosen list goes straight to dataChange, after
 * which the node always continues to the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Select Quest", "Uses quests that are available to start or already added to the player's quest list " +
		"as selected data.\n" +
		"Quest nodes can use the quests stored in selected data.", "")]
	[NodeInfo("Value/Selected Data", "Game/Quest")]
	public class SelectQuestNode : BaseSchematicNode
	{
		[EditorHelp("Quest Type", "Select the quest type that will be used to limit the quests.", "")]
		[EditorCondition("limitQuestType", true)]
		[EditorAutoInit]
		public AssetSelection<QuestTypeAsset> questType;
		
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange =
			new SelectedDataChange<SchematicObjectSelection>();
		[EditorHelp("Use Available Quests", "Uses quests that are available to start.\n" +
		"I.e. quests that are not currently added to the player's quest list.\n" +
		"If disabled, uses quests that are already added to the player's quest list.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Quest Settings")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public bool useAvailableQuests = true;
		[EditorHelp("Ignore Requirements", "The quest's requirements will be ignored.", "")]
		[EditorCondition("useAvailableQuests", true)]
		public bool ignoreRequirements = false;
		[EditorHelp("Add Inactive", "Inactive quests will be added to the list.", "")]
		[EditorSeparator]
		[EditorElseCondition]
		public bool addInactive = true;
		[EditorHelp("Add Active", "Active quests will be added to the list.", "")]
		public bool addActive = true;
		[EditorHelp("Add Finished", "Finished quests will be added to the list.", "")]
		public bool addFinished = true;
		[EditorHelp("Add Failed", "Failed quests will be added to the list.", "")]
		[EditorEndCondition]
		public bool addFailed = true;
		[EditorHelp("Limit Quest Type", "Limit the quests to a defined quest type.", "")]
		[EditorSeparator]
		public bool limitQuestType = false;
		[EditorHelp("Use Sub-Types", "The sub-types of the defined quest type will also be used.", "")]
		[EditorEndCondition]
		public bool useSubTypes = true;

		//--------------------------------------------------
		
		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic that calls this node.</param>
		public override void Execute(Schematic schematic)
		{
			if(ListChangeType.Clear == this.dataChange.changeType)
			{
				// Clearing applies a null list.
				this.dataChange.Change(null, schematic);
			}
			else if(this.useAvailableQuests == true)
			{
				// Because && binds tighter than ?:, the type argument is the asset's settings only
				// when limitQuestType is on and an asset exists, and null otherwise.
				this.dataChange.Change(ORK.Game.Quests.GetAvailableQuests(this.useSubTypes, this.limitQuestType &&
					this.questType.StoredAsset != null ? this.questType.StoredAsset.Settings : null,
					this.ignoreRequirements), schematic);
			}
			else
			{
				// Same type argument as above, followed by the four state flags in inactive,
				// active, finished and failed order.
				this.dataChange.Change(ORK.Game.Quests.GetQuestsByType(this.useSubTypes, this.limitQuestType &&
					this.questType.StoredAsset != null ? this.questType.StoredAsset.Settings : null,
					this.addInactive, this.addActive,
					this.addFinished, this.addFailed), schematic);
			}
			
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Returns the node details.
		/// </summary>
		/// <returns>The details.</returns>
		public override string GetNodeDetails()
		{
			// For example, a non-clear change with available quests and a limited type reads as
			// the change text, then " available", then a space and the quest type's text.
			return this.dataChange.ToString() + (this.dataChange.IsClear == true ? "" : 
				(this.useAvailableQuests == true ? " available" : " added") +
				(this.limitQuestType == true ? " " + this.questType : ""));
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

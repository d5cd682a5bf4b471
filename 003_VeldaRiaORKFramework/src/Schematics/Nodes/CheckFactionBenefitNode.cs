/*
 * Checks whether one faction's sympathy toward another falls inside a selected faction benefit's
 * sympathy range, and branches the schematic on the result. Each faction comes either from the
 * group of the first non-null combatant of a selected object or from a faction asset. The sympathy
 * is read from ORK.Game.Faction.GetSympathy, with the first faction as the one checked and the
 * second as the one it is checked for. The node takes 'Failed' when either faction or the benefit
 * asset can't be resolved.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node implementation.
	/// </summary>
	[EditorHelp("Check Faction Benefit", "Checks the benefit a faction gives to another faction.\n"
	                                     + "If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Combatant/Faction", "Check/Combatant")]
	public class CheckFactionBenefitNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// When true, the first faction comes from usedObject's combatant; when false, it comes
		/// from the faction asset shown by the else condition.
		/// </summary>
		[EditorHelp("Use Game Object", "Use the faction of a game object (combatant).", "")]
		[EditorTitleLabel("Check Faction")]
		public bool useGameObject = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("useGameObject", true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
	
		[EditorHelp("Faction", "Select the faction that will be checked.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();

		[EditorHelp("Use Game Object", "Use the faction for a game object (combatant).", "")]
		[EditorTitleLabel("Check Benefit For")]
		[EditorSeparator]
		public bool useGameObject2 = false;

		[EditorTitleLabel("Combatant")]
		[EditorCondition("useGameObject2", true)]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

		[EditorHelp("Faction", "Select the faction that will be checked for.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<FactionAsset> faction2 = new AssetSelection<FactionAsset>();

		[EditorHelp("Faction Benefit", "Select the faction benefit that will be checked for.", "")]
		[EditorSeparator]
		public AssetSelection<FactionBenefitAsset> factionBenefit = new AssetSelection<FactionBenefitAsset>();
	
		/// <summary>
		/// Execute node on a schematic.
		/// </summary>
		/// <param name="schematic">Schematic executing.</param>
		public override void Execute(Schematic schematic)
		{
			// This stays null when no faction can be resolved, for example when the object has no
			// combatants or no asset is selected, which leads to the fail branch.
			FactionSetting factionSetting = null;
			FactionSetting factionSetting2;

			if (this.useGameObject == true)
			{
				// Only the first non-null combatant counts, so later combatants in the list are
				// ignored, and an empty list leaves the faction unset.
				var combatants = this.usedObject.GetCombatants(schematic);
				for (var i = 0; i < combatants.Count; ++i)
				{
					if (combatants[i] != null)
					{
						factionSetting = combatants[i].Group.Faction;
						break;
					}
				}
			}
			else if (this.faction.StoredAsset != null)
			{
				factionSetting = this.faction.StoredAsset.Settings;
			}

			factionSetting2 = null;
			if (this.useGameObject2 == true)
			{
				var combatants = this.usedObject2.GetCombatants(schematic);
				for (var i = 0; i < combatants.Count; ++i)
				{
					if (combatants[i] != null)
					{
						factionSetting2 = combatants[i].Group.Faction;
						break;
					}
				}
			}
			else if (this.faction2.StoredAsset != null)
			{
				factionSetting2 = this.faction2.StoredAsset.Settings;
			}

			// The null checks short-circuit, so GetSympathy and InSympathyRange are only reached
			// when both factions and the benefit asset exist. The argument order (first faction,
			// second faction) decides whose sympathy toward whom is tested.
			if (factionSetting != null && factionSetting2 != null 
			    && this.factionBenefit.StoredAsset != null 
			    && this.factionBenefit.StoredAsset.Settings.InSympathyRange(ORK.Game.Faction.GetSympathy(factionSetting, factionSetting2)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Returns the node details for the editor display.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// The editor label shows only the selected benefit, not the two factions.
			return this.factionBenefit.ToString();
		}
	}
}

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Select status effect node.
	/// </summary>
	[EditorHelp("Select Status Effect", "Uses status effects of combatants as selected data.", "")]
	[NodeInfo(new string[]{"Value/Selected Data", "Combatant/Status"})]
	public class SelectStatusEffectNode : BaseSchematicNode
	{
		/// <summary>
		/// The selected status effect type.
		/// </summary>
		[EditorHelp("Status Effect Type", "Select the status effect type that will be used to limit the status effects.", "")]
		[EditorCondition("limitEffectType", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<StatusEffectTypeAsset> effectType;

		/// <summary>
		/// The selected data change.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		/// <summary>
		/// All status effects.
		/// </summary>
		[EditorHelp("All Status Effects", "Get all status effects of the combatant.", "")]
		[EditorSeparator]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition]
		public bool allEffects = false;
		/// <summary>
		/// Limit the list of status effects to the selected type.
		/// </summary>
		[EditorHelp("Limit Effect Type", "Limit the status effects to a defined status effect type.", "")]
		[EditorCondition("allEffects", true)]
		public bool limitEffectType = false;
		/// <summary>
		/// The selected status effect.
		/// </summary>
		[EditorHelp("Status Effect", "Select the status effect that will be used.", "")]
		[EditorElseCondition, EditorEndCondition]
		public AssetSelection<StatusEffectAsset> effect = new AssetSelection<StatusEffectAsset>();
		/// <summary>
		/// The used combatant.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		[EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Clear only clears the selected data, so no effects are collected and no
			// combatants are read.
			if (ListChangeType.Clear == dataChange.changeType)
			{
				dataChange.Change(null, schematic, true);
			}
			else
			{
				var effects = new List<StatusEffect>();
				var combatants = usedObject.GetCombatants(schematic);
				// The type limit applies only when all effects are used, limiting is enabled and a
				// type asset is set; otherwise settings stays null and every effect is taken.
				var settings = allEffects && limitEffectType &&
					effectType.StoredAsset != null ? effectType.StoredAsset.Settings : null;
				for (int n = 0; n < combatants.Count; n++)
				{
					if (combatants[n] != null)
					{
						if (allEffects)
						{
							var list = combatants[n].Status.Effects.GetEffects();
							if (settings != null)
							{
								for (int i = 0; i < list.Count; i++)
								{
									// Contains keeps each effect once even when several selected
									// combatants share the same effect instance.
									if (list[i].Setting.TypeData == settings &&
										!effects.Contains(list[i]))
									{
										effects.Add(list[i]);
									}
								}
							}
							else
							{
								for (int i = 0; i < list.Count; i++)
								{
									if (!effects.Contains(list[i]))
									{
										effects.Add(list[i]);
									}
								}
							}
						}
						else if (effect.StoredAsset != null)
						{
							var fx = combatants[n].Status.Effects.Get(effect.StoredAsset.Settings);
							if (fx != null && !effects.Contains(fx))
							{
								effects.Add(fx);
							}
						}
					}
				}
				// The list is handed to the data change even when empty, so the change type
				// decides what an empty result does to the stored data.
				dataChange.Change(effects, schematic, true);
			}
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return dataChange.ToString() +
				(!dataChange.IsClear ? " " + usedObject.ToString() +
				(allEffects ? "all effects" : effect.ToString()) : "");
		}

		/// <value>The color of the editor.</value>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}

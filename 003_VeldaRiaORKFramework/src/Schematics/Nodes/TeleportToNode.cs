/*
 * Runs a teleport for the player group and branches on whether one was used. The teleport comes
 * either from selected data or from the chosen teleport asset's settings. From selected data, the
 * first available entry is used, or simply the first entry when conditions are ignored. Use is
 * called at most once per execution; Success follows a used teleport and Failed follows everything
 * else.
 */
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Teleports the player group.
	/// </summary>
	[EditorHelp("Teleport To", "Teleports the player group to a teleport target.\n" +
	                             "If the teleport is used, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game/Player", "Game/Scene")]
	public class TeleportToNode : BaseSchematicCheckNode
	{
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData = null;

		[EditorHelp("Use Selected Data", "Use a teleport stored in selected data.", "")]
		public bool useSelectedData = false;

		[EditorHelp("Teleport To", "Select the teleport target the player group will be teleported to.\n" +
		                             "The teleports conditions are ignored (i.e. the player group will be teleported even if the variable conditions of the teleport are not valid).")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<TeleportAsset> teleport = new AssetSelection<TeleportAsset>();
		/// <summary>
		/// Defaults to on, so unless it is disabled the Available check is skipped for both
		/// sources.
		/// </summary>
		[EditorHelp("Ignore Conditions", "Ignores the teleport's conditions.\n" +
		                                 "If disabled, the teleport is only used if the conditions are valid.")]
		public bool ignoreConditions = true;

		public override void Execute(Schematic schematic)
		{
			bool _used = false;
			if (useSelectedData)
			{
				List<Teleport> _list = selectedData.GetSelectedData<Teleport>(schematic, SelectedDataHelper.Get<Teleport>);
				for (int i = 0; i < _list.Count; i++)
				{
					// Only one teleport runs, because the loop breaks after the first usable
					// entry; an empty list leaves _used false and the node fails.
					if (ignoreConditions || _list[i].Available())
					{
						_used = true;
						_list[i].Use();
						break;
					}
				}
			}
			else if (teleport.StoredAsset != null && 
			         (ignoreConditions || teleport.StoredAsset.Settings.Available()))
			{
				_used = true;
				teleport.StoredAsset.Settings.Use();
			}
			
			if (_used)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return useSelectedData ? selectedData.ToString() : teleport.ToString();
		}
	}
}

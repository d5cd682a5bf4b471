using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Research schematic settings.
	/// </summary>
	public class ResearchSchematicSettings : BaseData
	{
		///////////////////
		// config
		///////////////////
		
		/// <summary>
		/// The start schematic.
		/// </summary>
		[EditorHelp("Start Schematic", "Select a schematic asset that will be started when starting research of a research item.\n" +
			"The user combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> startSchematic = new AssetSource<MakinomSchematicAsset>();
		
		/// <summary>
		/// The cancel schematic.
		/// </summary>
		[EditorHelp("Cancel Schematic", "Select a schematic asset that will be started when canceling research of a research item.\n" +
			"The user combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> cancelSchematic = new AssetSource<MakinomSchematicAsset>();
		
		/// <summary>
		/// The finish schematic.
		/// </summary>
		[EditorHelp("Finish Schematic", "Select a schematic asset that will be started when finishing research of a research item.\n" +
			"The user combatant will be used as 'Machine Object' and 'Starting Object'.\n" +
			"The created ability or item is available as (local) selected data with the key 'action'.", "")]
		public AssetSource<MakinomSchematicAsset> finishSchematic = new AssetSource<MakinomSchematicAsset>();
		
		///////////////////
		// constructor
		///////////////////
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ResearchSchematicSettings"/> class.
		/// </summary>
		public ResearchSchematicSettings()
		{
		}
	}
}

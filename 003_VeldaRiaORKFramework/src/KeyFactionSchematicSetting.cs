using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Key based faction schematic settings.
	/// </summary>
	public class KeyFactionSchematicSetting : FactionSchematicSetting, IFoldoutInfo
	{
		///////////////////
		// config
		///////////////////

		/// <summary>
		/// Call key.
		/// </summary>
		[EditorHelp("Call Key", "Define the key that identifies these schematics.\n" +
		            "The schematics will be used by 'Custom Combatant Schematic' nodes using a matching key.", "")]
		[EditorWidth(true)]
		public string callKey = "";
		
		///////////////////
		// constructor
		///////////////////
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.KeyFactionSchematicSetting"/> class.
		/// </summary>
		public KeyFactionSchematicSetting()
		{
		}
		
		///////////////////
		// public
		///////////////////
		
		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			// The call key is shown as the foldout label, so an empty key gives an empty label.
			return this.callKey;
		}
	}
}

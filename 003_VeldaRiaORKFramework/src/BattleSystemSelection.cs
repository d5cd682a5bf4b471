/*
 * Picks the BattleSystem to use. It returns the asset selected here when ownBattleSystem is set
 * and that asset is stored; otherwise it returns the default battle system asset from
 * ORK.BattleSettings. It returns null when neither asset is stored. ToString reports either the
 * selection or "Default".
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	public class BattleSystemSelection : BaseData
	{
		[EditorHelp("Own Battle System", "Use a different battle system than the default system defined in the battle system settings.")]
		public bool							ownBattleSystem		= false;

		[EditorHelp("Battle System", "Select which battle system will be used.")]
		[EditorIndent]
		[EditorCondition("ownBattleSystem", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<BattleSystemAsset>	battleSystem;


		// empty constructor for serialization
		public BattleSystemSelection()
		{
			
		}
		





		
		
		public virtual BattleSystem GetBattleSystem()
		{
			// If ownBattleSystem is set but no asset is stored, the method falls back to the
			// default system instead of returning null.
			if(this.ownBattleSystem == true && this.battleSystem.StoredAsset != null)
			{
				return this.battleSystem.StoredAsset.Settings;
			}
			else if(ORK.BattleSettings.defaultBattleSystem.StoredAsset != null)
			{
				return ORK.BattleSettings.defaultBattleSystem.StoredAsset.Settings;
			}
			
			return null;
		}





		

		
		
		public override string ToString ()
		{
			return this.ownBattleSystem == true ? this.battleSystem.ToString() : "Default";
		}
	}
}

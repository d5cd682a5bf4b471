/*
 * Holds a selected portrait type for a combatant reaction; by default a reaction reports itself
 * inactive and Register attaches nothing, so subclasses override both to react.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public abstract class BaseCombatantReactionPortrait : VeldaRia.Makinom.BaseTypeData
	{
		[EditorHelp("Portrait Type", "Select the portrait type that will be used for this reaction.", "")]
		[EditorSeparator()]
		public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();
		
		protected BaseCombatantReactionPortrait()
		{
		}
		
		public virtual bool IsActive(Combatant combatant)
		{
			return false;
		}
		
		public virtual void Register(Combatant combatant)
		{
		}
	}
}

using System;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Combatant reaction portrait settings that stores and controls different portrait types, based on reactions.
	/// </summary>
	public class CombatantReactionPortraitSettings : BaseData
	{
		[EditorHelp("Portrait Type", "Select the portrait type that will be used as the default reaction portrait.", "")]
		public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();
	
		[EditorArray("Add Reaction Potrait", "Adds a reaction portrait.", "", "Remove", "Removes this reaction portrait.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Reaction Portrait", "Define the portrait type and what it reacts to.", "" })]
		public CombatantReactionPortrait[] reaction = new CombatantReactionPortrait[0];
	
	
		/// <summary>
		/// Gets the active portrait type based on the combatant.
		/// </summary>
		/// <returns>The active portrait type.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual PortraitTypeAsset GetActivePortraitType(Combatant combatant)
		{
			// Reactions are checked in array order and the first active one with a set portrait
			// type wins, so earlier entries take priority over later ones.
			for (int i = 0; i < this.reaction.Length; i++)
			{
				// Entries without a portrait type are skipped even when their conditions are met,
				// so an empty reaction never hides the default.
				if (this.reaction[i].settings.portraitType.StoredAsset != null &&
					this.reaction[i].settings.IsActive(combatant))
				{
					return this.reaction[i].settings.portraitType.StoredAsset;
				}
			}
			
			// Falls back to the default portrait type when no reaction matches; this can be null
			// if no default is set.
			return this.portraitType.StoredAsset;
		}
		
		/// <summary>
		/// Gets the active portrait based on the combatant.
		/// </summary>
		/// <returns>The active portrait.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual IPortrait GetActivePortrait(Combatant combatant)
		{
			for (int i = 0; i < this.reaction.Length; i++)
			{
				// Same order and skip rules as GetActivePortraitType, so both methods agree on
				// which reaction is active.
				if (this.reaction[i].settings.portraitType.StoredAsset != null &&
				    this.reaction[i].settings.IsActive(combatant))
				{
					IPortrait portrait = combatant.UI.GetPortrait(
						this.reaction[i].settings.portraitType.StoredAsset);
				
					// A matching reaction whose portrait the combatant lacks does not stop the
					// search; later reactions and the default still get a chance.
					if (portrait != null)
					{
						return portrait;
					}
				}
			}
			
			return combatant.UI.GetPortrait(this.portraitType.StoredAsset);
		}
		
		/// <summary>
		/// Registers the combatant to the settings.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void Register(Combatant combatant)
		{
			// Every reaction is registered, not only the active one, so each can track the
			// combatant's state and become active later.
			for (int i = 0; i < this.reaction.Length; i++)
			{
				this.reaction[i].settings.Register(combatant);
			}
		}
	}
}

using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Specifies which enemy combatant has to be killed for this quest task (kill quest).
	/// </summary>
	public class QuestEnemyKillRequirement : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// Starts as null and relies on EditorAutoInit to create the selection; the type checks
		/// read StoredAsset from it without a null check.
		/// </summary>
		[EditorHelp("Combatant Type", "Select the combatant type that must be killed.", "")]
		[EditorAutoInit]
		public AssetSelection<CombatantTypeAsset> combatantType = null;
		[EditorHelp("Use Combatant Type", "A combatant of a defined combatant type must be killed.\nIf disabled, a defined combatant must be killed.", "")]
		public bool useCombatantType = false;
		[EditorHelp("Allow Sub-Types", "Killing a combatant of a sub-type of the defined combatant type will also be counted.\nOtherwise only killing combatants of the defined type will be counted.", "")]
		[EditorCondition("useCombatantType", true)]
		public bool allowSubTypes = false;
		/// <summary>
		/// This field falls inside the condition block opened on allowSubTypes, so the editor shows
		/// it only when useCombatantType is enabled.
		/// </summary>
		[EditorHelp("Allow Secondary Types", "Killing a combatant of with the defined combatant type as secondary combatant type will also be counted.\nOtherwise only killing combatants with the defined type as primary combatant type will be counted.", "")]
		public bool allowSecondaryTypes = false;
		/// <summary>
		/// Shown instead of the type fields when useCombatantType is disabled; the else branch also
		/// closes the condition block.
		/// </summary>
		[EditorHelp("Combatant", "Select the combatant that must be killed.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();
		/// <summary>
		/// The editor keeps this at 1 or more, so a kill requirement never asks for zero kills.
		/// </summary>
		[EditorHelp("Quantity", "The amount of combatants that must be killed.", "")]
		[EditorLimit(1, false)]
		public int quantity = 1;
		[EditorHelp("Allow Overcount", "More than the defined quantity can be killed.\nIf disabled, the count stops at the defined quantity.", "")]
		public bool allowOvercount = false;

		public QuestEnemyKillRequirement() : base()
		{
		}

		public virtual string GetFoldoutInfo()
		{
			// Foldout label such as "Goblin 3", taken from whichever selection is active.
			return (this.useCombatantType ? this.combatantType.ToString(): this.combatant.ToString()) + " " + this.quantity;
		}

		/// <summary>
		/// Gets the combatant type.
		/// If no combatant type is set, null is returned.
		/// </summary>
		/// <value>The combatant type.</value>
		public CombatantType CombatantType
		{
			get
			{
				// A type-based requirement with no asset selected yields null rather than a type.
				if (this.useCombatantType && this.combatantType.StoredAsset != null)
				{
					return this.combatantType.StoredAsset.Settings;
				}
				return null;
			}
		}

		/// <summary>
		/// Checks if an enemy combatant fulfills the requirement.
		/// </summary>
		/// <returns><c>true</c>, if the requirement is fulfilled, <c>false</c> otherwise.</returns>
		/// <param name="enemy">The enemy combatant.</param>
		public bool Check(Combatant enemy)
		{
			// Secondary types are delegated to IsType, which also applies the sub-type flag.
			// Without them only the primary type is compared. Sub-types are matched only when the
			// enemy has a type at all; otherwise an exact match on its (possibly null) type is
			// used. With no type asset selected, nothing matches.
			if (this.useCombatantType)
			{
				return this.combatantType.StoredAsset != null &&
				(
					this.allowSecondaryTypes ?
						enemy.Setting.IsType(this.combatantType.StoredAsset.Settings, this.allowSubTypes)
						:
						(
							this.allowSubTypes && enemy.CombatantType != null ?
								enemy.CombatantType.IsSubTypeOf(this.combatantType.StoredAsset.Settings)
								:
								this.combatantType.Is(enemy.CombatantType)
						)
				);
			}
			return this.combatant.Is(enemy.Setting);
		}

		/// <summary>
		/// Checks if an enemy combatant setting fulfills the requirement.
		/// </summary>
		/// <returns><c>true</c>, if the requirement is fulfilled, <c>false</c> otherwise.</returns>
		/// <param name="enemy">The enemy combatant setting.</param>
		public bool Check(CombatantSetting enemy)
		{
			// Same rules as the Combatant overload, applied to the setting's own type data.
			if (this.useCombatantType)
			{
				return this.combatantType.StoredAsset != null &&
				(
					this.allowSecondaryTypes ?
						enemy.IsType(this.combatantType.StoredAsset.Settings, this.allowSubTypes)
						:
						(
							this.allowSubTypes && enemy.TypeData != null ?
								enemy.TypeData.IsSubTypeOf(this.combatantType.StoredAsset.Settings)
								:
								this.combatantType.Is(enemy.TypeData)
						)
				);
			}
			return this.combatant.Is(enemy);
		}
	}
}

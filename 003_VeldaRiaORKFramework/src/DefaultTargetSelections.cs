/*
 * Maps each default target selection type to one template asset chosen in the editor, and resolves
 * a type to that template's settings at lookup time. There are ten asset slots: one for each
 * pairing of enemy, ally or all with single, group or none, plus one for self. GetTargetSelection
 * reads the slots, and EditorAnyMissing reports whether any slot is still empty. EditorSetDefaults
 * fills only the empty slots from a list of templates, so it can be run again without replacing
 * assignments that already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Events;

using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Default target selections container.
	/// </summary>
	public class DefaultTargetSelections : BaseData
	{
		/// <summary>
		/// The editor button callback is attached to the first slot and runs before it is drawn.
		/// The nine enemy, ally and all slots are keyed by target type and target range, and each
		/// holds the template that EditorSetDefaults matched on those two settings.
		/// </summary>
		[EditorHelp("Enemy Single", "Select the default target selection template used for the 'Default Enemy Single' target selection type.", "")]
		[EditorCallback("button:SetDefaultTargetSelections", EditorCallbackType.Before)]
		public AssetSelection<TargetSelectionTemplateAsset> enemySingle = new AssetSelection<TargetSelectionTemplateAsset>();
		[EditorHelp("Enemy Group", "Select the default target selection template used for the 'Default Enemy Group' target selection type.", "")]
		public AssetSelection<TargetSelectionTemplateAsset> enemyGroup = new AssetSelection<TargetSelectionTemplateAsset>();
		[EditorHelp("Enemy None", "Select the default target selection template used for the 'Default Enemy None' target selection type.", "")]
		public AssetSelection<TargetSelectionTemplateAsset> enemyNone = new AssetSelection<TargetSelectionTemplateAsset>();

		[EditorHelp("Ally Single", "Select the default target selection template used for the 'Default Ally Single' target selection type.", "")]
		[EditorSeparator]
		public AssetSelection<TargetSelectionTemplateAsset> allySingle = new AssetSelection<TargetSelectionTemplateAsset>();
		[EditorHelp("Ally Group", "Select the default target selection template used for the 'Default Ally Group' target selection type.", "")]
		public AssetSelection<TargetSelectionTemplateAsset> allyGroup = new AssetSelection<TargetSelectionTemplateAsset>();
		[EditorHelp("Ally None", "Select the default target selection template used for the 'Default Ally None' target selection type.", "")]
		public AssetSelection<TargetSelectionTemplateAsset> allyNone = new AssetSelection<TargetSelectionTemplateAsset>();

		[EditorHelp("All Single", "Select the default target selection template used for the 'Default All Single' target selection type.", "")]
		[EditorSeparator]
		public AssetSelection<TargetSelectionTemplateAsset> allSingle = new AssetSelection<TargetSelectionTemplateAsset>();
		[EditorHelp("All Group", "Select the default target selection template used for the 'Default All Group' target selection type.", "")]
		public AssetSelection<TargetSelectionTemplateAsset> allGroup = new AssetSelection<TargetSelectionTemplateAsset>();
		[EditorHelp("All None", "Select the default target selection template used for the 'Default All None' target selection type.", "")]
		public AssetSelection<TargetSelectionTemplateAsset> allNone = new AssetSelection<TargetSelectionTemplateAsset>();

		/// <summary>
		/// The self slot has no range variant, so EditorSetDefaults fills it from any Self template
		/// whatever its range.
		/// </summary>
		[EditorHelp("Self", "Select the default target selection template used for the 'Default Self' target selection type.", "")]
		[EditorSeparator]
		public AssetSelection<TargetSelectionTemplateAsset> self = new AssetSelection<TargetSelectionTemplateAsset>();


		/// <summary>
		/// Gets the target selection with the specified type.
		/// </summary>
		public virtual TargetSelectionSettings GetTargetSelection(TargetSelectionType type)
		{
			// Each branch checks one slot and returns only when that slot has a stored asset. An
			// empty slot drops out of the chain to the final null and does not fall back to
			// another slot. For example, DefaultAllyGroup with allyGroup unset returns null even
			// when allySingle is set.
			if (TargetSelectionType.DefaultEnemySingle == type)
			{
				if (this.enemySingle.StoredAsset != null)
				{
					// Returns the settings object held inside the template asset, not a copy built
					// here, so callers see the template's own settings.
					return this.enemySingle.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.DefaultEnemyGroup == type)
			{
				if (this.enemyGroup.StoredAsset != null)
				{
					return this.enemyGroup.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.DefaultEnemyNone == type)
			{
				if (this.enemyNone.StoredAsset != null)
				{
					return this.enemyNone.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.DefaultAllySingle == type)
			{
				if (this.allySingle.StoredAsset != null)
				{
					return this.allySingle.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.DefaultAllyGroup == type)
			{
				if (this.allyGroup.StoredAsset != null)
				{
					return this.allyGroup.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.DefaultAllyNone == type)
			{
				if (this.allyNone.StoredAsset != null)
				{
					return this.allyNone.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.DefaultAllSingle == type)
			{
				if (this.allSingle.StoredAsset != null)
				{
					return this.allSingle.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.DefaultAllGroup == type)
			{
				if (this.allGroup.StoredAsset != null)
				{
					return this.allGroup.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.DefaultAllNone == type)
			{
				if (this.allNone.StoredAsset != null)
				{
					return this.allNone.StoredAsset.Settings.settings;
				}
			}
			else if (TargetSelectionType.DefaultSelf == type)
			{
				if (this.self.StoredAsset != null)
				{
					return this.self.StoredAsset.Settings.settings;
				}
			}
			
			// Reached when the matching slot has no stored asset or when the type is not one of
			// the ten Default types, so callers must handle null.
			return null;
		}


		/// <summary>
		/// Auto editor link: any target selection missing?
		/// </summary>
		public virtual bool EditorAnyMissing()
		{
			// Checks HasAsset rather than StoredAsset, and returns true as soon as any one of the
			// ten slots is unassigned.
			return (!this.enemySingle.HasAsset || !this.enemyGroup.HasAsset || !this.enemyNone.HasAsset ||
				!this.allySingle.HasAsset || !this.allyGroup.HasAsset || !this.allyNone.HasAsset ||
				!this.allSingle.HasAsset || !this.allGroup.HasAsset || !this.allNone.HasAsset ||
				!this.self.HasAsset);
		}

		/// <summary>
		/// Auto editor link: assign target selections with default types.
		/// </summary>
		public virtual void EditorSetDefaults(List<TargetSelectionTemplateAsset> assets)
		{
			// Goes through the list in order, and a slot is written only while it is empty, so the
			// first matching template in the list wins. For example, if the list holds enemy
			// single templates A then B, A is assigned and B is skipped. A slot that was already
			// assigned before the call is left unchanged.
			for (int i = 0; i < assets.Count; i++)
			{
				// Null entries and templates without Settings are skipped rather than assigned.
				if (assets[i] != null && assets[i].Settings != null)
				{
					// The target type picks the slot group and the target range picks the slot
					// inside it. A template with a type or range outside these branches is left
					// unassigned.
					if (TargetType.Enemy == assets[i].Settings.settings.targetType)
					{
						if (TargetRange.Single == assets[i].Settings.settings.targetRange)
						{
							if (!this.enemySingle.HasAsset)
							{
								this.enemySingle.SetAsset(assets[i]);
							}
						}
						else if (TargetRange.Group == assets[i].Settings.settings.targetRange)
						{
							if (!this.enemyGroup.HasAsset)
							{
								this.enemyGroup.SetAsset(assets[i]);
							}
						}
						else if (TargetRange.None == assets[i].Settings.settings.targetRange)
						{
							if (!this.enemyNone.HasAsset)
							{
								this.enemyNone.SetAsset(assets[i]);
							}
						}
					}
					else if (TargetType.Ally == assets[i].Settings.settings.targetType)
					{
						if (TargetRange.Single == assets[i].Settings.settings.targetRange)
						{
							if (!this.allySingle.HasAsset)
							{
								this.allySingle.SetAsset(assets[i]);
							}
						}
						else if (TargetRange.Group == assets[i].Settings.settings.targetRange)
						{
							if (!this.allyGroup.HasAsset)
							{
								this.allyGroup.SetAsset(assets[i]);
							}
						}
						else if (TargetRange.None == assets[i].Settings.settings.targetRange)
						{
							if (!this.allyNone.HasAsset)
							{
								this.allyNone.SetAsset(assets[i]);
							}
						}
					}
					else if (TargetType.All == assets[i].Settings.settings.targetType)
					{
						if (TargetRange.Single == assets[i].Settings.settings.targetRange)
						{
							if (!this.allSingle.HasAsset)
							{
								this.allSingle.SetAsset(assets[i]);
							}
						}
						else if (TargetRange.Group == assets[i].Settings.settings.targetRange)
						{
							if (!this.allGroup.HasAsset)
							{
								this.allGroup.SetAsset(assets[i]);
							}
						}
						else if (TargetRange.None == assets[i].Settings.settings.targetRange)
						{
							if (!this.allNone.HasAsset)
							{
								this.allNone.SetAsset(assets[i]);
							}
						}
					}
					else if (TargetType.Self == assets[i].Settings.settings.targetType)
					{
						// Only this branch ignores targetRange, so the first Self template in the
						// list fills the self slot.
						if (!this.self.HasAsset)
						{
							this.self.SetAsset(assets[i]);
						}
					}
				}
			}
		}
	}
}

/*
 * Holds the editor settings for one body part and turns them into a running combatant.
 * GetCombatantSetting picks the base combatant, either a fixed asset or a random member of a
 * combatant type. Init takes that setting, derives the level and class level, runs the body part's
 * full Init with the chosen start options, then applies conditional prefab blocking and the
 * passive state. With useType on, two calls to GetCombatantSetting can return different
 * combatants.
 */
using VeldaRia.Makinom;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A combatant's body part setting.
	/// </summary>
	[Serializable]
	public class CombatantBodyPartSetting : BaseData
	{
		/// <summary>
		/// Shown only when useType is true; the combatant field below is the else branch of the
		/// same condition.
		/// </summary>
		[EditorHelp("Combatant Type", "Select the combatant type that will be used as basis for this body part.\n" +
			"A random combatant of the defined type will be used.")]
		[EditorAutoInit]
		[EditorCondition("useType", true)]
		public AssetSelection<CombatantTypeAsset> combatantType;
		[EditorHelp("Use Combatant Type", "Use a random combatant from a defined combatant type as basis for this body part.\n" +
			"If disabled, a defined combatant is used.")]
		public bool useType = false;
		[EditorHelp("Use Sub-Types", "The sub-types of the defined combatant type will also be used.")]
		public bool useSubTypes = false;
		
		[EditorHelp("Base Combatant", "Select the combatant that'll be used as basis for this body part.\n" +
			"Please note that body parts don't use their base combatant's body parts " +
			"(i.e. body parts don't have body parts), move AI or movement component.")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();
		
		/// <summary>
		/// level is shown only when sameLevel is false, and the block closes at classLevel, so both
		/// level settings hide together when sameLevel is on.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Level Settings")]
		[EditorAutoInit]
		[EditorCondition("sameLevel", false)]
		public LevelInitSettings level;
		
		[EditorSeparator]
		[EditorTitleLabel("Class Level Settings")]
		[EditorAutoInit]
		[EditorEndCondition]
		public LevelInitSettings classLevel;
		
		/// <summary>
		/// When true, Init copies the parent's level and class level and ignores level and
		/// classLevel.
		/// </summary>
		[EditorHelp("Same Level", "The body part (base combatant) will have the same level as the main combatant.")]
		[EditorSeparator]
		public bool sameLevel = true;

		[EditorHelp("Learn Abilities", "Learn the combatant's abilities.")]
		[EditorSeparator]
		public bool learnAbilities = false;
		[EditorHelp("Use Start Inventory", "Use the combatant's start inventory.")]
		public bool useStartInventory = false;
		[EditorHelp("Use Start Equipment", "Use the combatant's start equipment.")]
		public bool useStartEquipment = false;
		[EditorHelp("Use Init Schematic", "Use the combatant's init schematic.")]
		public bool useInitSchematic = false;
		[EditorHelp("Block Conditional Prefabs", "The combatant will not use conditional prefabs.\n" +
			"Can also be changed using schematics.")]
		public bool blockConditionalPrefabs = false;

		/// <summary>
		/// Defaults to true, so a new body part is passive unless this is turned off;
		/// passiveMustDefeat only reaches SetPassive when this is on.
		/// </summary>
		[EditorHelp("Is Passive", "The combatant will be passive and not part of the battle order, i.e. not use any actions " +
			"but can still be targeted.\n" +
			"E.g. use this for creating destructable objects like crates.\n" +
			"Please note that a passive combatant's turns don't increase, i.e. turn-based status effects will not have " +
			"any effect on them.")]
		public bool isPassive = true;
		[EditorHelp("Must Defeat", "The passive combatant has to be defeated for a battle to end.")]
		[EditorCondition("isPassive", true)]
		[EditorIndent]
		[EditorEndCondition]
		public bool passiveMustDefeat = false;

		[EditorHelp("Body Part Object", "Select what'll be used as game object of the body part:\n" +
			"- Parent: The defined child object of the parent combatant (requires using a child object).\n" +
			"- Empty: Creates an empty game object and mounts it to the parent's game object (child object).\n" +
			"- Prefab: Spawns the base combatant's prefab and mounts it to the parent's game object (child object).")]
		[EditorFoldout("Game Object", "Define settings for the game object of the body part.\n" +
				"Body parts are a part of the parent combatant's game object, either spawning the body part's combatant prefab " +
				"or using a child object of the parent combatant.")]
		public BodyPartObjectType objectType = BodyPartObjectType.Parent;
		[EditorHelp("Child Object", "The defined child object of the parent's game object that will be used.\n" +
			"When spawning the prefab or creating an empty game object, it'll be mounted to the child object.\n" +
			"Otherwise the child object will be used as the body part's game object, adding a combatant component to it.")]
		[EditorLabel("Using 'Parent' body part object requires using a child object.\nOtherwise the body part will not be added to the parent combatant's game object.")]
		public ChildObjectSettings childObject = new ChildObjectSettings();
		/// <summary>
		/// Shown when objectType is Prefab or Empty, the two cases that create a new object.
		/// </summary>
		[EditorHelp("Spawn Offset", "Offset added to the body part's game object position.")]
		[EditorCondition("objectType", BodyPartObjectType.Prefab)]
		[EditorCondition("objectType", BodyPartObjectType.Empty)]
		public Vector3 spawnOffset = Vector3.zero;
		/// <summary>
		/// Has no help attribute of its own and sits in the same Prefab/Empty condition block,
		/// which closes at useParentRotation.
		/// </summary>
		public LocalSpace localSpace = new LocalSpace(false);
		[EditorHelp("Use Rotation", "Use the rotation of the parent's game object (child object).\n" +
			"If disabled, the prefab's rotation will be used (or no rotation for empty game object).")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public bool useParentRotation = false;
		
		[EditorHelp("Remove On Death", "Remove this body part from it's parent upon death.\n" +
			"Please keep in mind that the base combatant's death settings are also used (e.g. destroying prefab or " +
			"removing from battle).")]
		[EditorFoldout("Death Status Changes", "Perform status changes on the body part's parent combatant upon death.\n" +
			"The status changes are used upon death of the body part (i.e. when the death action/schematic finished).")]
		public bool removeOnDeath = true;
		[EditorEndFoldout]
		public SimpleStatusChange deathStatusChanges = new SimpleStatusChange();

		/// <summary>
		/// Creates a new body part setting.
		/// </summary>
		public CombatantBodyPartSetting() {}

		/// <summary>
		/// Converts the combatant to its string representation.
		/// </summary>
		/// <returns>The combatant's string representation.</returns>
		public override string ToString()
		{
			// Names the type asset or the single combatant asset, whichever source
			// GetCombatantSetting reads.
			return (this.useType == true ? this.combatantType.ToString() : this.combatant.ToString());
		}
		
		/// <summary>
		/// Returns the combatant settings.
		/// </summary>
		/// <returns>The combatant settings.</returns>
		public CombatantSetting GetCombatantSetting()
		{
			// With useType on, the fixed combatant field is ignored even if set. Null is returned
			// when no asset is set or the type has no combatants; with 3 matches, Random.Range(0,
			// 3) yields index 0, 1 or 2 because the integer upper bound is exclusive.
			if (this.useType == true)
			{
				if (this.combatantType.StoredAsset != null)
				{
					List<CombatantSetting> cs = ORK.Combatants.GetByCombatantType(this.combatantType.StoredAsset.Settings,
						this.useSubTypes);
					if (cs.Count > 0)
					{
						return cs[UnityEngine.Random.Range(0, cs.Count)];
					}
				}
			}
			else if (this.combatant.StoredAsset != null)
			{
				return this.combatant.StoredAsset.Settings;
			}
			return null;
		}
		
		/// <summary>
		/// Init the combatant body part.
		/// </summary>
		/// <param name="bodyPart">The combatant body part.</param>
		public virtual void Init(CombatantBodyPart bodyPart)
		{
			// A null result skips everything below: no Init call, no prefab blocking and no
			// passive state.
			CombatantSetting cs = this.GetCombatantSetting();
			if (cs != null)
			{
				// Start values come from the base combatant and are then replaced; for example, a
				// parent at level 12 with class level 3 gives lvl 12 and classLvl 3 when sameLevel
				// is on.
				int lvl = cs.startLevel;
				int classLvl = cs.startClassLevel;
				if (this.sameLevel == true)
				{
					lvl = bodyPart.Parent.Level;
					classLvl = bodyPart.Parent.Class.Level;
				}
				else
				{
					lvl = this.level.GetLevel(lvl);
					classLvl = this.classLevel.GetClassLevel(classLvl);
				}
				// Clamped so a zero or negative result from the parent or the level settings still
				// gives 1; for example, -2 becomes 1.
				if (lvl < 1) {lvl = 1;}
				if (classLvl < 1) {classLvl = 1;}
				
				// isLoading is false and useStatusEffects is true here, so the body part's Init
				// always runs the class init, the death check and status effect registration.
				bodyPart.Init(lvl, classLvl, cs.GetStartClass(), false, this.learnAbilities, this.useStartInventory,
					this.useStartEquipment, this.useInitSchematic, true);
				
				// Set after Init; SetPassive is called only when isPassive is on, otherwise the
				// passive state is left untouched.
				bodyPart.Object.BlockConditionalPrefabs = this.blockConditionalPrefabs;
				if (this.isPassive == true)
				{
					bodyPart.SetPassive(true, this.passiveMustDefeat);
				}
			}
		}
	}
}

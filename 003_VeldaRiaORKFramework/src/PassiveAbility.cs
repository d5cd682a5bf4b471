/*
 * Holds the editor settings of a passive ability: toggle-on and toggle-off settings, equipment
 * slots to add or block, status bonuses and random status bonuses. It has no methods. Every field
 * starts with a new object, an empty array or a default value, so a fresh instance has no null
 * members.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    public class PassiveAbility : BaseData
    {
        /// <summary>
        /// The toggle-on and toggle-off foldouts each open and close on their own field.
        /// </summary>
        [EditorFoldout("Toggle On Settings", "Optionally use conditions and costs/status changes when this passive ability is toggled on.\nThe status changes are used as use cost for toggling.\nOnly used when the passive ability isn't always active. If the ability starts enabled, the costs will not be used."), EditorEndFoldout()]
        public PassiveAbilityToggleSettings toggleOn = new PassiveAbilityToggleSettings();
        [EditorFoldout("Toggle Off Settings", "Optionally use conditions and status changes when this passive ability is toggled off.\nThe status changes are used as use cost for toggling.\nOnly used when the passive ability isn't always active. If the ability starts disabled, the costs will not be used."), EditorEndFoldout()]
        public PassiveAbilityToggleSettings toggleOff = new PassiveAbilityToggleSettings();
        /// <summary>
        /// The Equipment Slot Changes foldout opened here closes at blockedEquipmentSlot, so both
        /// slot arrays appear in one group. Both arrays start empty, so a new passive ability adds
        /// and blocks no slots.
        /// </summary>
        [EditorFoldout("Equipment Slot Changes", "Passive abilities can add additional equipment slots and block/remove equipment slots.", ""),
        EditorHelp("Equipment Slot", "Select the equipment slot that will be added."), EditorTitleLabel("Additional Equipment Slots"),
        EditorArray("Add Equipment Slot", "Adds an additional equipment slot to the combatant.", "", "Remove", "Removes the equipment slot.", "", isCopy = true, isMove = true,
        foldout = true, foldoutText = new string[] { "Equipment Slot", "Select the equipment slot that will be used.", "" })]
        public AssetSelection<EquipmentSlotAsset>[] addEquipmentSlot = new AssetSelection<EquipmentSlotAsset>[0];
        /// <summary>
        /// Entries can be copied and moved in the editor like addEquipmentSlot. A separator follows
        /// because the foldout closes here.
        /// </summary>
        [EditorHelp("Blocked Slot", "Select the equipment slot that will be blocked."), EditorEndFoldout(), EditorSeparator(), EditorTitleLabel("Blocked Equipment Slots"),
        EditorArray("Add Blocked Slot", "Adds a blocked equipment slot to the combatant.", "", "Remove", "Removes the blocked equipment slot.", "", isCopy = true, isMove = true,
        foldout = true, foldoutText = new string[] { "Equipment Slot", "Select the equipment slot that will be used.", "" })]
        public AssetSelection<EquipmentSlotAsset>[] blockedEquipmentSlot = new AssetSelection<EquipmentSlotAsset>[0];
        /// <summary>
        /// The Status Bonuses foldout opens here and closes at bonus, grouping keepBonus with the
        /// bonus settings it applies to.
        /// </summary>
        [EditorFoldout("Status Bonuses", "Add bonus settings.\nBonuses can be given to chances, status values, attack/defence modifiers and change status effects.\nEach bonus setting can depend on the game's difficulty.", ""),
        EditorHelp("Keep Bonus", "Keep this level's status bonuses in higher levels.\nE.g. enable this to also use level 1 bonuses in level 2, 3, etc.")]
        public bool keepBonus = false;
        [EditorSeparator(), EditorEndFoldout()]
        public BonusSettings bonus = new BonusSettings();
        /// <summary>
        /// The Random Status Bonuses foldout opens here and closes at randomBonus. Adding previous
        /// levels is enabled by default.
        /// </summary>
        [EditorFoldout("Random Status Bonuses", "Add random status bonuses to this passive ability.\nThe bonuses are added to the ability when it's first created (e.g. learned by a combatant) and  when it's level changes.", ""), EditorHelp("Add Previous Levels", "Add the random bonuses of previous equipment levels when creating a new equipment in-game at this level.\nIf disabled, only the random bonuses of this level will be added to new equipment that's created at this level.")]
        public bool randomBonusAddPrevious = true;
        /// <summary>
        /// The editor creates the random bonus settings inside the foldout opened at
        /// randomBonusAddPrevious.
        /// </summary>
        [EditorEndFoldout()]
        public RandomStatusBonusSettings randomBonus = new RandomStatusBonusSettings();
    }
}

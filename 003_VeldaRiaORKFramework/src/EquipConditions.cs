using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Equip conditions.
    /// </summary>
    public class EquipConditions : BaseData
    {
        /// <summary>
        /// Determines whether the equipped items are unequipped when the conditions are invalid.
        /// </summary>
        [EditorHelp("Auto Unequip", "Automatically unequip the equipment if the conditions are invalid while equipped.", "")]
        public bool autoUnequip = false;

        /// <summary>
        /// The conditions settings.
        /// </summary>
        public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
    }
}

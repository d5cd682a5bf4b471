/*
 * Pairs an attack modifier attribute selection with its start value, and labels the editor foldout
 * with the selection's text.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    public class AttackModifierStartValue : BaseData, IFoldoutInfo
    {
        public AttackModifierAttributeSelection modifier = new AttackModifierAttributeSelection();
        [EditorHelp("Start Value", "Set the start value of the attack modifier attribute.")]
        public float startValue = 0.0f;

        public virtual string GetFoldoutInfo()
        {
            return this.modifier.ToString();
        }
    }
}

/*
 * Exposes attack modifier settings as a generic Makinom asset whose data name is "Attack
 * Modifier".
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    public class AttackModifierAsset : MakinomGenericAsset<AttackModifierSetting>
    {
        public override string DataName { get { return "Attack Modifier"; } }
    }
}

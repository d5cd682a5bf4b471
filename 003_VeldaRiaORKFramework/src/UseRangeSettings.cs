/*
 * Keeps an ordered list of use ranges and returns the first one whose battle system check passes
 * for the user. With an empty list or no match, it returns UseRange.NoneRange.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    public class UseRangeSettings : BaseData
    {
        [EditorArray("Add Range", "Add a range.", "", "Remove", "Remove this range.", "", isCopy = true, isMove = true,
        foldout = true, foldoutText = new string[] { "Range", "Define the range and battle systems it'll be used in.", "" })]
        public UseRange[] range = new UseRange[0];

        public virtual UseRange GetUseRange(Combatant user)
        {
            for (int index = 0; index < range.Length; ++index)
            {
                if (range[index].CheckBattleSystem(user))
                    return range[index];
            }
            return UseRange.NoneRange;
        }
    }
}

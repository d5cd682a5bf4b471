namespace Elsewhere.Battle
{
    /// <summary>
    /// A QTE judge's grade. The judges write it to qte_result as an int:
    /// 0=PERFECT 1=GOOD 2=MISS.
    /// </summary>
    public enum MoveResult
    {
        Perfect = 0,
        Good = 1,
        Miss = 2
    }
}

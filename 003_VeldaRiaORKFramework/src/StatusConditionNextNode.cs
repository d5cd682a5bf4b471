namespace VeldaRia.ORKFramework
{
    using Makinom;
    /// <summary>
    /// Status condition with a next node.
    /// </summary>
    public class StatusConditionNextNode : StatusCondition
    {
        /// <summary>
        /// The next node.
        /// </summary>
        [EditorHide]
        public int next = -1;
    }
}

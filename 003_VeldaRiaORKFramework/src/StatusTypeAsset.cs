/*
 * Stores StatusType data as a Makinom generic asset and gives the asset type a fixed data name.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Asset for the StatusType.cs.
    /// </summary>
    public class StatusTypeAsset : MakinomGenericAsset<StatusType>
    {
        public override string DataName
        {
            get
            {
                return "Status Type";
            }
        }
    }
}

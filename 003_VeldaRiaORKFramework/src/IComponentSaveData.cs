using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Description:
    /// Interface for save data with component save key.
    /// </summary>
	public interface IComponentSaveData : ISaveData
	{
        /// <summary>
        /// Retruns the component save key.
        /// </summary>
        string GetSaveKey();
    }
}

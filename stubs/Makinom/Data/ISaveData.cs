// Stand-in for the base framework (VeldaRia.Makinom): data that is stored in save games.

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Stores its state in a data object and restores it from one.
	/// </summary>
	public interface ISaveData
	{
		/// <summary>
		/// Returns the state to save.
		/// </summary>
		DataObject SaveGame();

		/// <summary>
		/// Restores the state from saved data.
		/// </summary>
		void LoadGame(DataObject data);
	}
}

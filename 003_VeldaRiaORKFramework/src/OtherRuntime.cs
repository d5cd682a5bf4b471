using VeldaRia.Makinom;
using VeldaRia.Makinom.Formulas;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Custom settings for local use.
	/// </summary>
	public interface ICustomSettingsInstance : ISaveData
	{
		/// <summary>
		/// Init the settings.
		/// </summary>
		void Init(object source);

		/// <summary>
		/// Init the settings with loaded.
		/// </summary>
		void InitLoad(object source);

		/// <summary>
		/// Uses the custom settings.
		/// </summary>
		/// <param name="source">Source object.</param>
		/// <param name="user">User combatant.</param>
		/// <param name="target">Target combatant.</param>
		/// <param name="info">Information string or null.</param>
		/// <param name="variables">Local variables.</param>
		/// <param name="selectedData">Local selected data.</param>
		void Use(
			object source, object user, object target, string info, 
			VariableHandler variables, SelectedDataHandler selectedData);
	}

	/// <summary>
	/// Custom settings for runtime use.
	/// </summary>
	public interface IGlobalCustomSettingsInstance : ISaveData
	{
		/// <summary>
		/// Uses the custom settings.
		/// </summary>
		/// <param name="user">User combatant.</param>
		/// <param name="target">Target combatant.</param>
		/// <param name="info">Information string or null.</param>
		/// <param name="variables">Local variables.</param>
		/// <param name="selectedData">Local selected data.</param>
		void Use(
			object user, object target, string info, 
			VariableHandler variables, SelectedDataHandler selectedData);
		
		/// <summary>
		/// Unload the settings.
		/// </summary>
		void Unload();
	}
}

using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Formulas;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface used for adding random status bonuses.
	/// </summary>
	public interface IAddRandomStatusBonus
	{
		/// <summary>
		/// Add a random status bonus.
		/// </summary>
		/// <param name="settings">Random status bonus settings.</param>
		void AddRandomStatusBonus(RandomStatusBonusSettings settings);

		/// <summary>
		/// Remove all status bonuses.
		/// </summary>
		void RemoveAllStatusBonuses();
	}

	/// <summary>
	/// Interface used for contents with a cast time.
	/// </summary>
	public interface ICastTime
	{
		/// <summary>
		/// Get the cast time settings.
		/// </summary>
		/// <param name="user">User combatant.</param>
		/// <returns>Cast time settings.</returns>
		CastTime GetCastTimeSetting(Combatant user);

		/// <summary>
		/// Show the casting console text.
		/// </summary>
		/// <param name="user">User combatant.</param>
		/// <param name="target">Target combatants.</param>
		/// <param name="statusChangesTarget">Status changes of the targets.</param>
		void ShowCastingConsoleText(Combatant user, List<Combatant> target, Dictionary<Combatant, StatusChangeInformation> statusChangesTarget);

		/// <summary>
		/// Show the cancel casting console text.
		/// </summary>
		/// <param name="user">User combatant.</param>
		/// <param name="target">Target combatants.</param>
		/// <param name="statusChangesTarget">Status changes of the targets.</param>
		void ShowCancelCastingConsoleText(Combatant user, List<Combatant> target, Dictionary<Combatant, StatusChangeInformation> statusChangesTarget);
	}

	/// <summary>
	/// Interface used for battle action combatant and status content for highlighting the current combatant.
	/// </summary>
	public interface ICombatantHighlightCursorPrefab
	{
		/// <summary>
		/// Start cursor display on combatant.
		/// </summary>
		/// <param name="combatant">Combatant to display the cursor at.</param>
		void StartSelection(Combatant combatant);

		/// <summary>
		/// Stop all selection cursors.
		/// </summary>
		void StopSelection();
	}

	/// <summary>
	/// Battle content for standard conditioned checks.
	/// </summary>
	public interface IContentCombatantInfo
	{
		/// <summary>
		/// Get information of a combatant.
		/// </summary>
		/// <param name="c">Source combatant.</param>
		/// <returns>Information label string.</returns>
		string GetInfo(Combatant c);
	}

	/// <summary>
	/// Interface used for activating custom settings.
	/// </summary>
	public interface ICustomSettings
	{
		/// <summary>
		/// Use the custom settings.
		/// </summary>
		/// <param name="key">Settings to use key (guid or name).</param>
		/// <param name="user">User combatant.</param>
		/// <param name="target">Target combatant.</param>
		/// <param name="info">Information string.</param>
		/// <param name="variables">Local variables.</param>
		/// <param name="selectedData">Local selected data.</param>
		void UseCustomSettings(string key, object user, object target, string info, VariableHandler variables, SelectedDataHandler selectedData);

		/// <summary>
		/// Get a new custom settings instance.
		/// </summary>
		/// <param name="key">Key (guid or name) of the settings.</param>
		/// <returns>Custom settings instance.</returns>
		ICustomSettingsInstance GetCustomSettingsInstance(string key);
	}

	/// <summary>
	/// Interface used for contents with a GUID.
	/// </summary>
	public interface IGUID
	{
		/// GUID.
		string GUID
		{
			// The interface requires both a getter and a setter, so an implementer cannot make
			// GUID read-only. Any code holding an IGUID reference can replace the value.
			get;
			set;
		}
	}
}

using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Something that adds status bonuses to a combatant (abilities, classes, equipment, status effects).
	/// </summary>
	public interface IStatusBonus
	{
		/// <summary>
		/// Gets the status bonus in a new preview information.
		/// </summary>
		/// <returns>The status bonus.</returns>
		StatusPreviewInformation GetStatusBonus();

		/// <summary>
		/// Adds the status bonus to the preview information.
		/// </summary>
		/// <param name="info">The preview information.</param>
		void GetStatusBonus(ref StatusPreviewInformation info);
	}

	/// <summary>
	/// Listens to the status changes of a combatant (used by conditional prefabs and portraits).
	/// </summary>
	public interface IStatusChanged
	{
		/// <summary>
		/// Notifies a status change.
		/// </summary>
		void NotifyStatusChanged();

		/// <summary>
		/// Notifies a modifier attribute change.
		/// </summary>
		void NotifyStatusChanged(Combatant combatant, int id, int id2, float change);

		/// <summary>
		/// Notifies a defence modifier ID change.
		/// </summary>
		void NotifyStatusChanged(Combatant combatant, int id, int id2);

		/// <summary>
		/// Notifies a combatant change.
		/// </summary>
		void NotifyStatusChanged(Combatant combatant);

		/// <summary>
		/// Notifies a status value change.
		/// </summary>
		void NotifyStatusChanged(Combatant combatant, StatusValue statusValue, int change);

		/// <summary>
		/// Notifies a status effect change.
		/// </summary>
		void NotifyStatusChanged(Combatant combatant, StatusEffect effect);

		/// <summary>
		/// Notifies a class level change.
		/// </summary>
		void NotifyStatusChanged(Combatant combatant, ClassShortcut instance);
	}

	/// <summary>
	/// Something with a level.
	/// </summary>
	public interface ILevel
	{
		/// <summary>
		/// The current level.
		/// </summary>
		int Level { get; }

		/// <summary>
		/// The maximum level.
		/// </summary>
		int MaxLevel { get; }
	}

	/// <summary>
	/// Something with a level that can be upgraded.
	/// </summary>
	public interface ILevelUpgrade
	{
		/// <summary>
		/// Returns true if a next level upgrade exists.
		/// </summary>
		bool HasLevelUpgrade();

		/// <summary>
		/// Returns true if the combatant can upgrade the level.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		bool CanUpgradeLevel(Combatant combatant);

		/// <summary>
		/// Adds the costs of the next level upgrade for the combatant to a list (e.g. for a HUD's cost list).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="list">The list the costs are added to.</param>
		void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list);
	}

	/// <summary>
	/// Something that displays the costs of its level up.
	/// </summary>
	public interface ILevelUpCostText
	{
		/// <summary>
		/// Gets the level up cost text for the combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		string GetLevelUpCostString(Combatant combatant);
	}

	/// <summary>
	/// Something that levels up by spending experience.
	/// </summary>
	public interface ILevelUpSpend
	{
		/// <summary>
		/// Returns true if the combatant can spend experience for the level up.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		bool CanLevelUpSpend(Combatant combatant);
	}

	/// <summary>
	/// How a status effect is cast on a combatant (hit chance, duration and requirements).
	/// </summary>
	public interface IStatusEffectCast
	{
		/// <summary>
		/// Adds, removes or toggles the effect.
		/// </summary>
		EffectCast CastType { get; }

		/// <summary>
		/// True if the cast uses its own hit chance.
		/// </summary>
		bool OwnHitChance { get; }

		/// <summary>
		/// True if the cast uses its own duration.
		/// </summary>
		bool OwnDuration { get; }

		/// <summary>
		/// True if the cast uses another maximum duration.
		/// </summary>
		bool OtherMaxDuration { get; }

		/// <summary>
		/// Checks if the cast hits.
		/// </summary>
		bool CheckHit(Combatant user, Combatant target);

		/// <summary>
		/// Checks the requirements of the cast.
		/// </summary>
		bool CheckRequirements(Combatant user, Combatant target, VariableHandler handler, SelectedDataHandler selectedData);

		/// <summary>
		/// Gets the duration.
		/// </summary>
		float GetDuration(IDataCall call);

		/// <summary>
		/// Gets the hit chance.
		/// </summary>
		float GetHitChance(Combatant user, Combatant target);

		/// <summary>
		/// Gets the maximum duration.
		/// </summary>
		float GetMaxDuration(IDataCall call);
	}

	/// <summary>
	/// A menu that opens a combatant selection (e.g. a shop choosing the receiving combatant).
	/// </summary>
	public interface ICombatantSelectionOrigin
	{
		/// <summary>
		/// The combatant using the selection.
		/// </summary>
		Combatant SelectionUser { get; }

		/// <summary>
		/// The selection pauses the game like its origin.
		/// </summary>
		bool InPause { get; }

		/// <summary>
		/// The selection closed.
		/// </summary>
		/// <param name="canceled">The selection was canceled.</param>
		void CombatantChoiceClosed(bool canceled);
	}
}

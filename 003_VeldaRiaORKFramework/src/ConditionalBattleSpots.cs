using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defines a list of battle spots used for arenas with seperate battle spots for combatants of the same group.
	/// </summary>
	public class ConditionalBattleSpots : BaseData
	{
		/// <summary>
		/// The local battle spot settings configured for combatants of the same group, indexed by the index of
		/// the combatant in the group.
		/// </summary>
		[EditorArray("Add Spot", "Adds a battle spot.", "", "Remove", "Removes this battle spot.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] {"Member", "Define the battle spot for this member of a group.", ""})]
		public BattleSpotSettings[] spot = new BattleSpotSettings[0];

		/// <summary>
		/// Battle spot settings for combatants exceeding the number of local spots used by combatants of the same group.
		/// <para>Used to define different random positions (e.g. a specific offset).</para>
		/// </summary>
		[EditorLabel("Additional battle spots are used when a spot exceeding the number of defined spots is needed.\n" +
			"Use the random offset to vary different positions.")]
		[EditorFoldout("Additional Spot", "Define how additional spots exceeding the defined number " +
			"of spots will be placed.")]
		[EditorEndFoldout]
		public BattleSpotSettings extraSpot = new BattleSpotSettings();

		/// <summary>
		/// The conditions to check for this conditional battle spot setting.
		/// <para>The spots are checked individually for each combatant, i.e. it's possible to combine battle spots
		/// from the default spots and different conditional battle spots.</para>
		/// </summary>
		[EditorLabel("The 'Local' origin for variables and selected data will refer to the combatant who will be " +
			"placed on a battle spot.\nThe combatant is also available as 'User' and 'Target' origins.")]
		[EditorFoldout("Conditions", "Check for valid conditions to determine if these battle spots will be used.\n" +
			"Each combatant placed on battle spots is checked individually, i.e. it's possible to combine battle " +
				"spots from the default spots and different conditional battle spots.")]
		[EditorEndFoldout]
		public GeneralConditionSetting<GameObjectSelection> conditions = new GeneralConditionSetting<GameObjectSelection>();

		/// <summary>
		/// Creates a new instance of a ConditionalBattleSpots.
		/// </summary>
		public ConditionalBattleSpots()
		{
		}

		/// <summary>
		/// Checks if the combatant can use this conditional battle spots.
		/// </summary>
		/// <param name="combatant">The combatant to be checked for.</param>
		/// <returns>True if conditions returned true.
		/// <para>False otherwise.</para></returns>
		public virtual bool Check(Combatant combatant)
		{
			// An empty condition set always passes, so the spots then apply to every combatant.
			return (false == this.conditions.Has || this.conditions.Check(combatant.Call));
		}

		/// <summary>
		/// Uses the battle spot for this combatant (if allowed) with the given spot index of the combatant in the group.
		/// </summary>
		/// <param name="combatant">The combatant to be used.</param>
		/// <param name="index">The index of the combatant in the group.</param>
		/// <param name="advantage">The advantage type of the spot.</param>
		/// <param name="arenaTransform">The arena transform, defines the base transform for parenting.</param>
		/// <param name="spotTransform">The object binding the spot, defines the base transform for position.</param>
		/// <return>True if the combatant was allowed to use this spot and the spot's object was instantiated
		/// and binded to the spot transform using settings.
		/// <para>False otherwise.</para></return>
		public virtual bool Use(Combatant combatant, int index, GroupAdvantageType advantage,
			Transform arenaTransform, Transform spotTransform)
		{
			// Conditions are checked for each combatant, so members of one group can end up using
			// different spot settings.
			if (this.Check(combatant))
			{
				// Indices outside the spot array, including negative ones, fall back to extraSpot.
				// With two spots, index 2 and above share the extra spot settings.
				if (index >= 0 && index < this.spot.Length)
				{
					this.spot[index].SetSpot(advantage,  arenaTransform, spotTransform);
				}
				else
				{
					this.extraSpot.SetSpot(advantage, arenaTransform, spotTransform);
				}
				// True means the combatant passed the conditions and was placed, whichever spot
				// was used.
				return true;
			}
			return false;
		}
	}
}

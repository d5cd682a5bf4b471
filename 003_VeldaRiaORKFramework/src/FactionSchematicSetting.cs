using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Faction schematic setting.
	/// </summary>
	public class FactionSchematicSetting : BaseData
	{
		/// <summary>
		/// The player's schematic.
		/// </summary>
		[EditorHelp("Player Schematic", "Select the schematic asset used for combatants of the player group.\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> playerSchematic = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The ally schematic.
		/// </summary>
		[EditorHelp("Ally Schematic", "Select the schematic asset used for groups that are allies of the player.\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> allySchematic = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The enemy schematic.
		/// </summary>
		[EditorHelp("Enemy Schematic", "Select the schematic asset used for groups that are enemies of the player.\nThe combatant will be used as 'Machine Object' and 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> enemySchematic = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Determines whether this schematic has a schematic for the specified combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance has a schematic for the specified combatant; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		public bool HasSchematic(Combatant combatant)
		{
			var schematic = (MakinomSchematicAsset)null;
			if (combatant != null)
			{
				// Player control is tested first, so a player-controlled combatant always gets the
				// player schematic; enemies are judged against the active group's leader, and
				// everyone else gets the ally schematic.
				if (combatant.IsPlayerControlled())
				{
					schematic = this.playerSchematic.StoredAsset;
				}
				else if (combatant.IsEnemy(ORK.Game.ActiveGroup.Leader))
				{
					schematic = this.enemySchematic.StoredAsset;
				}
				else
				{
					schematic = this.allySchematic.StoredAsset;
				}
			}
			// False for a null combatant or when the matching side has no asset set.
			return schematic != null;
		}

		/// <summary>
		/// Starts the schematic.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="finishedCallback">Finished callback.</param>
		public void StartSchematic(Combatant combatant, Notify finishedCallback)
		{
			var isRunning = false;
			// Nothing runs outside play mode.
			if (combatant != null && Application.isPlaying == true)
			{
				var schematic = (MakinomSchematicAsset)null;
				// Same side selection as HasSchematic; keep both in step.
				if (combatant.IsPlayerControlled())
				{
					schematic = this.playerSchematic.StoredAsset;
				}
				else if (combatant.IsEnemy(ORK.Game.ActiveGroup.Leader))
				{
					schematic = this.enemySchematic.StoredAsset;
				}
				else
				{
					schematic = this.allySchematic.StoredAsset;
				}
				if (schematic != null)
				{
					isRunning = true;
					var instance = new Schematic(schematic);
					instance.Notify(finishedCallback);
					// The combatant is both machine object and starting object.
					instance.PlaySchematic(this, (ISchematicStarter)null, combatant, combatant, false, MachineUpdateType.None, combatant.InputID);
				}
			}
			// When nothing was started, the callback fires at once, so the caller is still
			// notified.
			if (isRunning == false && finishedCallback != null)
			{
				finishedCallback();
			}
		}
	}
}

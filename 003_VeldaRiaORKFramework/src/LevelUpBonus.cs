/*
 * Applies a level-up bonus to one combatant in a fixed order: status effect changes first, then an
 * optional full recovery, then an optional schematic start gated by player-group checks. The
 * public fields are editor-set data, and LevelUp only reads them, so one instance can be shared by
 * every combatant that uses it.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Level up bonus.
	/// </summary>
	public class LevelUpBonus : BaseData
	{
		/// <summary>
		/// Recovers the status values?
		/// </summary>
		[EditorHelp("Full Recovery", "All 'Consumable' type status values will be set to their maximum when reaching a new level.", "")]
		public bool		recover = false;
		/// <summary>
		/// Revive?
		/// </summary>
		[EditorHelp("Revive", "Revive a dead combatant.\n" +
		"If disabled, dead combatants will not recover.", "")]
		[EditorIndent]
		[EditorCondition("recover", true), EditorEndCondition]
		public bool		revive = false;

		/// <summary>
		/// The schematic asset.
		/// </summary>
		[EditorHelp("Schematic Asset", "Select the schematic asset that will be used.\n" +
		"The schematic will start after adding status value bonuses and learning abilities," +
		" using the combatant as 'Maschine Object' and 'Starting Object'.", "")]
		[EditorSeparator, EditorTitleLabel("Start Schematic")]
		public AssetSource<MakinomSchematicAsset>	schematicAsset = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// Only player group?
		/// </summary>
		[EditorHelp("Only Player Group", "The schematic will only start if the combatant is a member of the player group.", "")]
		[EditorCondition("schematicAsset.HasAsset", true)]
		public bool		onlyPlayerGroup = false;
		/// <summary>
		/// Only player?
		/// </summary>
		[EditorHelp("Only Player", "The schematic will only start if the combatant is the player.", "")]
		[EditorCondition("onlyPlayerGroup", true), EditorEndCondition(2)]
		public bool		onlyPlayer = false;

		/// <summary>
		/// The effects.
		/// </summary>
		[EditorArray("Add Status Effect Change", "Add a status effect change.\n" +
		"The status effect is added/removed when reaching a new level.", "",
		"Remove", "Remove this status effect change.", "",
		foldout = true, foldoutText =
			new string[] { "Status Effect Change", "Define the status effect that will be added/removed when reaching a new level.", ""})]
		public StatusEffectChange[]		effect = new StatusEffectChange[0];

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.LevelUpBonus"/> class.
		/// </summary>
		public LevelUpBonus()
		{
		}

		/// <summary>
		/// Level up the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void LevelUp(Combatant combatant)
		{
			// Each effect change uses the combatant as both source and target and runs before
			// recovery, so recovery happens after any effects this bonus adds or removes.
			for(var n = 0; n < this.effect.Length; ++n)
			{
				this.effect[n].ChangeEffect(combatant, combatant, false, null, null, null);
			}
			if(this.recover == true)
			{
				// The status reset runs whether or not the combatant is dead; only the
				// regeneration call below depends on death.
				combatant.Status.ResetStatus(false);
				// A living combatant regenerates with the revive flag false; a dead one
				// regenerates with true only when revive is enabled, and otherwise no regeneration
				// call is made.
				if(combatant.Status.IsDead == false)
				{
					ORK.Access.Combatant.Regenerate(combatant, false);
				}
				else if(this.revive == true)
				{
					ORK.Access.Combatant.Regenerate(combatant, true);
				}
			}
			// When onlyPlayerGroup is false, onlyPlayer is ignored and the schematic plays for
			// anyone. Example: onlyPlayerGroup true and onlyPlayer false means any
			// player-controlled combatant qualifies; with both true, it must also be the active
			// group's leader.
			if(this.onlyPlayerGroup == false ||
				(combatant.IsPlayerControlled() == true && (this.onlyPlayer == false || combatant == ORK.Game.ActiveGroup.Leader)))
			{
				var schematic = this.schematicAsset.StoredAsset;
				// An unset asset source simply skips the schematic.
				if(schematic != null)
				{
					Schematic.Play(schematic, this, null, combatant, combatant);
				}
			}
		}
	}
}

/*
 * Configures a schematic that a status effect runs at one chosen moment: apply, remove, turn or
 * battle turn start and end, action start and end, or a repeating time. An optional random chance
 * can gate it. Callers test the On predicates against the current event, read GetTime for the
 * interval of time-based use and ask CanChangeTime whether timing runs for the target's current
 * state. StartSchematic then rolls the chance and plays the asset with the applying combatant and
 * the affected target.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	public class StatusEffectSchematic : BaseData, IFoldoutInfo
	{
		/// <summary>
		/// Shown in the editor only when useOn is ActionStart or ActionEnd.
		/// </summary>
		[EditorFoldout("Action Checks", "Define which actions will be allowed." + "\n" + "Don't add any action check to use any action.")]
		[EditorEndFoldout]
		[EditorCondition("setOn", EffectStatusValueSetOn.ActionStart)]
		[EditorCondition("setOn", EffectStatusValueSetOn.ActionEnd)]
		[EditorEndCondition()]
		[EditorAutoInit]
		public EffectActionCheckSettings actionCheck;

		/// <summary>
		/// Interval in seconds, read by GetTime only when useOn is Time and evaluated with the
		/// caller's data call, so it can vary per context.
		/// </summary>
		[EditorHelp("Use Every (s)", "The time between uses in seconds.")]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> useEvery;

		/// <summary>
		/// Percent passed to CheckRandom in StartSchematic when useChance is set; per the help
		/// text, a roll at or below this value passes.
		/// </summary>
		[EditorHelp("Chance (%)", "The chance that will be used.")]
		[EditorEndFoldout]
		[EditorCondition("useChance", true)]
		[EditorEndCondition()]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> chance;
		
		/// <summary>
		/// StartSchematic does nothing when this source holds no stored asset.
		/// </summary>
		[EditorHelp("Schematic Asset", "Select the schematic asset that will be used.\n" +
		                               "The user (combatant who applied the effect) will be used as " +
		                               "'Maschine Object', the target (combatant with the applied effect) " +
		                               "will be used as 'Starting Object'.", "")]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

		[EditorHelp("Use On", "Select when the schematic will be used:\n" +
		            "- Apply: When the status effect is applied.\n" +
		            "- Remove: When the status effect is removed.\n" +
		            "- Turn Start: At the start of every turn (while applied).\n" +
		            "- Turn End: At the end of every turn (while applied).\n" +
		            "- Time: Every defined seconds.\n" +
		            "- Action Start: When the target starts an action (while applied).\n" +
		            "- Action End: When the target ends an action (while applied).\n" +
		            "- Battle Turn Start: At the start of every battle turn (while applied).\n" +
		            "- Battle Turn End: At the end of every battle turn (while applied).\n\n" +
		            "Please note that battle turns are only used in 'Turn Based', 'Active Time' and 'Phase' battles " +
		            "and are independent of individual combatants.\n" +
		            "In 'Active Time' battles, a battle turn lasts until each combatant (that's able to) has performed " +
		            "1 action.\n" +
		            "End and start happen at the same time, as when a battle turn ends, " +
		            "the next starts immediately.", "")]
		public EffectStatusValueSetOn useOn = EffectStatusValueSetOn.Apply;

		[EditorHelp("Initial Use", "The first use happens when the status effect is applied.\n" +
		            "If disabled, the first use happens after the defined time.", "")]
		[EditorCondition("useOn", EffectStatusValueSetOn.Time)]
		public bool timeInitialUse = true;

		[EditorHelp("Only Once", "The schematic will only be used once.", "")]
		public bool timeOnlyOnce = false;

		/// <summary>
		/// CanChangeTime picks between this flag and timeInBattle according to whether the target
		/// is in battle.
		/// </summary>
		[EditorHelp("In Field", "The time will be reduced and start the schematic in the field.\n" +
		            "This also includes the 'Initial Use' setting.")]
		[EditorIndent]
		public bool timeInField = true;

		[EditorHelp("In Battle", "The time will be reduced and start the schematic in battles.\n" +
		            "This also includes the 'Initial Use' setting.")]
		[EditorIndent]
		[EditorEndCondition()]
		public bool timeInBattle = true;

		/// <summary>
		/// When false, StartSchematic skips the chance roll and goes straight to the asset check.
		/// </summary>
		[EditorHelp("Use Chance", "A chance is used to determine if the schematic is used.", "")]
		[EditorFoldout("Chance", "Optionally use a chance check to determine if the schematic is used.\n"+
		               "The schematic will be performed if a random float number between two values " +
		               "(default 0 and 100, you can change this in the game settings) is less or equal to this value.", "")]
		public bool useChance = false;

		public StatusEffectSchematic()
		{
			
		}

		public virtual string GetFoldoutInfo()
		{
			return this.schematicAsset.ToString();
		}

		/// <summary>
		/// Each On predicate compares useOn with a single value, so at most one of these nine
		/// returns true for a given setting.
		/// </summary>
		public bool OnApply()
		{
			return this.useOn == EffectStatusValueSetOn.Apply;
		}

		public bool OnRemove()
		{
			return EffectStatusValueSetOn.Remove == this.useOn;
		}

		public bool OnTurnStart()
		{
			return EffectStatusValueSetOn.TurnStart == this.useOn;
		}

		public bool OnTurnEnd()
		{
			return EffectStatusValueSetOn.TurnEnd == this.useOn;
		}

		public bool OnBattleTurnStart()
		{
			return EffectStatusValueSetOn.BattleTurnStart == this.useOn;
		}

		public bool OnBattleTurnEnd()
		{
			return EffectStatusValueSetOn.BattleTurnEnd == this.useOn;
		}

		public bool OnTime()
		{
			return EffectStatusValueSetOn.Time == this.useOn;
		}

		public bool OnActionStart()
		{
			return EffectStatusValueSetOn.ActionStart == this.useOn;
		}

		public bool OnActionEnd()
		{
			return EffectStatusValueSetOn.ActionEnd == this.useOn;
		}

		/// <summary>
		/// Returns timeInBattle while the target's Battle reports InBattle, otherwise timeInField.
		/// Both target and its Battle are dereferenced without checks, so neither may be null.
		/// </summary>
		public bool CanChangeTime(Combatant target)
		{
			return target.Battle.InBattle ? this.timeInBattle : this.timeInField;
		}

		/// <summary>
		/// -1 marks a setting that is not time based; for Time, the interval comes from useEvery
		/// evaluated with call.
		/// </summary>
		public float GetTime(DataCall call)
		{
			if (this.OnTime() == true)
			{
				return this.useEvery.GetValue(call);
			}
			return -1f;
		}

		/// <summary>
		/// The chance is rolled first. Playback then also requires a stored asset and
		/// Application.isPlaying, so calls made outside play mode never start it. Per the editor
		/// help, user becomes the machine object and target the starting object.
		/// </summary>
		public void StartSchematic(Combatant user, Combatant target, DataCall call,
		                           VariableHandler castLocalVariables, SelectedDataHandler castSelectedData)
		{
			if (this.useChance == false || Maki.GameSettings.CheckRandom(this.chance.GetValue(call)) == true)
			{
				MakinomSchematicAsset schematic = this.schematicAsset.StoredAsset;
				if (schematic != null && UnityEngine.Application.isPlaying == true)
				{
					Schematic.Play(schematic, this, (ISchematicStarter)null, user, target, true, castLocalVariables, castSelectedData);
				}
			}
		}
	}
}

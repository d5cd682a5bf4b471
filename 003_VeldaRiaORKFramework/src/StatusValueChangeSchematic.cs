/*
 * Decides whether a configured schematic asset runs after a combatant's status value changes, and
 * if so starts it with the details of the change. StartSchematic first filters by the changed
 * combatant's group through CheckCombatant. It then runs the optional chance roll, the critical,
 * blocked and source filters, the optional change-value check and the general conditions, stopping
 * at the first one that fails. Only when all of them pass does it fill a variable handler with the
 * change data and pass the asset, the causing combatant and the target to Schematic.Play. Each
 * Consider field acts as a Yes/No/Ignore filter that one of the small Check methods evaluates.
 */
using System;
using System.Linq;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// The status value change schematic class.
    /// </summary>
    public class StatusValueChangeSchematic : BaseData, IFoldoutInfo
    {
        #region public fields

        /// <summary>
        /// Read only when useChance is on; its value goes to the game settings' random check, so a
        /// roll at or under it lets the schematic run. It gets a DataCall built from the causing
        /// combatant and the target only when it reports that it needs one.
        /// </summary>
        [EditorHelp("Chance (%)", "The chance that will be used.")]
        [EditorEndFoldout]
        [EditorCondition("useChance", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<GameObjectSelection> chance;

        /// <summary>
        /// Loaded through StoredAsset at play time; if nothing is stored, every filter can pass and
        /// still nothing is started.
        /// </summary>
        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.\n"
                    + "The combatant who caused the change (if available) will be used as 'Maschine Object', the combatant who's status value was changed will be used as 'Starting Object'.\n"
                    + "The change value is available as a local int/float variable via the variable key 'change', the old value as 'oldValue' and the new value as 'newValue'. "
                    + "If the change was critical, the local bool variable 'critical' is set to 'true'. If the change was blocked, the local bool variable 'blocked' is set to 'true'.", "")]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

        /// <summary>
        /// CheckCombatant tests player control first, so a player-controlled combatant is judged
        /// only by this flag, even if it would also count as an enemy.
        /// </summary>
        [EditorHelp("Player", "The schematic is used by members of the active player group.", "")]
        [EditorSeparator]
        public bool player = true;

        [EditorHelp("Ally", "The schematic is used by  members of ally groups.", "")]
        public bool ally = true;

        [EditorHelp("Enemy", "The schematic is used by  members of enemy groups.", "")]
        public bool enemy = true;

        [EditorHelp("From Ability", "Select if the status value change comes from an ability:\n"
                    + "- Yes: The change comes from an ability.\n- No: The change doesn't come from an ability.\n- Ignore: The ability source is ignored.", "")]
        [EditorSeparator]
        public Consider fromAbility = Consider.Ignore;

        [EditorHelp("From Item", "Select if the status value change comes from an item:\n"
                    + "- Yes: The change comes from an item.\n- No: The change doesn't come from an item.\n- Ignore: The item source is ignored.", "")]
        public Consider fromItem = Consider.Ignore;

        [EditorHelp("From Status Effect", "Select if the status value change comes from a status effect:\n"
                    + "- Yes: The change comes from a status effect.\n- No: The change doesn't come from a status effect.\n- Ignore: The status effect source is ignored.", "")]
        public Consider fromStatusEffect = Consider.Ignore;

        [EditorHelp("From Schematic", "Select if the status value change comes from schematics:\n"
                    + "- Yes: The change comes from schematics.\n- No: The change doesn't come from schematics.\n- Ignore: The schematic source is ignored.", "")]
        public Consider fromSchematic = Consider.Ignore;

        /// <summary>
        /// Ignore by default, so critical and non-critical changes both pass unless this is set to
        /// Yes or No.
        /// </summary>
        [EditorHelp("Is Critical", "Select if the status value change is a critical hit:\n"
                    + "- Yes: The change is a critical hit.\n- No: The change isn't a critical hit.\n- Ignore: This is ignored.", "")]
        [EditorSeparator]
        public Consider isCritical = Consider.Ignore;

        /// <summary>
        /// Defaults to No, so out of the box a blocked change never starts the schematic.
        /// </summary>
        [EditorHelp("Is Blocked", "Select if the status value change is blocked:\n"
                    + "- Yes: The change is blocked.\n- No: The change isn't blocked.\n- Ignore: This is ignored.", "")]
        public Consider isBlocked = Consider.No;

        [EditorHelp("Use Chance", "A chance is used to determine if the schematic is used.", "")]
        [EditorFoldout("Chance", "Optionally use a chance check to determine if the schematic is used.\n"
                + "The schematic will be performed if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value.", "")]
        public bool useChance = false;

        /// <summary>
        /// When on, check compares the integer change passed to StartSchematic; the old and new
        /// values are not compared.
        /// </summary>
        [EditorHelp("Use Change Check", "Check the status value's change to determine if the schematic is used.\nE.g. only use the schematic if the change was negative (less than 0).", "")]
        [EditorFoldout("Value Change Check", "Optionally check the status value's change to determine if the schematic is used.\n"
                       + "E.g. only use the schematic if the change was negative (less than 0).", "")]
        public bool useChangeCheck = false;

        /// <summary>
        /// Its NeedsCall is one of the two inputs that decide whether StartSchematic builds a
        /// DataCall.
        /// </summary>
        [EditorEndFoldout]
        [EditorCondition("useChangeCheck", true)]
        [EditorEndCondition]
        public ValueCheck<GameObjectSelection> check = new ValueCheck<GameObjectSelection>();

        /// <summary>
        /// Evaluated against the changed combatant only, and last, after every other filter has
        /// already passed.
        /// </summary>
        [EditorFoldout("Conditions", "Optionally use conditions to determine if the schematic will be used, e.g. combatant status or variable conditions.\n"
                        + "The combatant who's status value was changed will be used for the checks.", "")]
        [EditorEndFoldout]
        public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();

        #endregion

        #region public interface implementations

        public virtual string GetFoldoutInfo()
        {
            // The asset source's string form serves as the foldout label in the editor.
            return this.schematicAsset + "";
        }

        #endregion

        #region public methods

        /// <summary>
        /// Starts the schematic.
        /// </summary>
        /// <param name="value">The rounded value that will be used for the schematic.</param>
        /// <param name="oldValue">The old value that will be used for the schematic.</param>
        /// <param name="newValue">The new value that will be used for the schematic.</param>
        /// <param name="isCritical">If set to <c>true</c> cause of a critical hit.</param>
        /// <param name="isBlocked">If set to <c>true</c> blocked.</param>
        /// <param name="source">The status value change source.</param>
        /// <param name="target">The combatant who's status value was changed.</param>
        public void StartSchematic(int value, int oldValue, int newValue, bool isCritical, bool isBlocked, StatusValueChangeSource source, Combatant target)
        {
            // The group filter runs before anything else, so an excluded group never reaches the
            // DataCall, the random roll or the conditions.
            if (this.CheckCombatant(target))
            {
                // The causing combatant becomes the Maschine Object. With no source, or a source
                // without a combatant, the target stands in, so the machine is only null when the
                // target is.
                var maschine = source != null ? source.combatant : target;
                if (maschine == null)
                {
                    maschine = target;
                }
                // A DataCall is built only if an enabled chance or change check needs one;
                // otherwise both are evaluated with null.
                var dataTarget = (this.useChance && this.chance.NeedsCall) || (this.useChangeCheck && this.check.NeedsCall)
                                    ? new DataCall(maschine, target)
                                    : null;
                // The chance roll comes first, so with useChance on a random number is drawn for
                // every combatant that passes the group filter, even when a later filter rejects
                // the change. A null source is handed to CheckSource as null and lands in its
                // unknown-source branch.
                if ((!this.useChance || Maki.GameSettings.CheckRandom(this.chance.GetValue(dataTarget)))
                    && this.CheckCritical(isCritical) && this.CheckBlocked(isBlocked)
                    && this.CheckSource(source != null ? source.source : null)
                    && (!this.useChangeCheck || this.check.Check(value, dataTarget))
                    && this.conditions.Check(target))
                {
                    var schematic = this.schematicAsset.StoredAsset;
                    if (schematic != null)
                    {
                        // When the source carries local variables, the change keys are written
                        // into that same handler, so its existing entries reach the schematic too.
                        // Otherwise a new handler holds only the keys below.
                        var variables = source != null && source.localVariables != null ? source.localVariables : new VariableHandler();
                        // Each value is set once as int and again as float under the same key, so
                        // the schematic can read it as either type; e.g. value 12 gives int 12 and
                        // float 12.0.
                        variables.Set("change", value);
                        variables.Set("oldValue", oldValue);
                        variables.Set("newValue", newValue);
                        variables.Set("change", (float)value);
                        variables.Set("oldValue", (float)oldValue);
                        variables.Set("newValue", (float)newValue);
                        // These flags hold the raw inputs, so they are set even when the critical
                        // and blocked filters are on Ignore.
                        variables.Set("critical", isCritical);
                        variables.Set("blocked", isBlocked);
                        // Passes the source's selected data when there is a source, otherwise
                        // null.
                        Schematic.Play(schematic, this, null,
                                               maschine, target, true, variables,
                                               source != null ? source.selectedData : null);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the combatant's group.
        /// </summary>
        /// <returns><c>true</c>, if combatant was checked, <c>false</c> otherwise.</returns>
        /// <param name="combatant">The combatant to check.</param>
        public bool CheckCombatant(Combatant combatant)
        {
            // Player control is tested first. Only combatants that are neither player-controlled
            // nor enemies of the active group's leader fall through to the ally flag.
            if (combatant.IsPlayerControlled())
            {
                return this.player;
            }
            else if (combatant.IsEnemy(ORK.Game.ActiveGroup.Leader))
            {
                return this.enemy;
            }
            else
            {
                return this.ally;
            }
        }

        /// <summary>
        /// Checks the source.
        /// </summary>
        /// <returns><c>true</c>, if source was checked, <c>false</c> otherwise.</returns>
        /// <param name="source">The source to check.</param>
        public bool CheckSource(System.Object source)
        {
            // For a recognised source type, only that type's own filter matters and only No
            // rejects it, so Yes and Ignore both pass. For example, an item source passes with
            // fromItem on Yes even when fromAbility is also on Yes.
            if (source is AbilityShortcut)
            {
                return this.fromAbility != Consider.No;
            }
            else if (source is ItemShortcut)
            {
                return this.fromItem != Consider.No;
            }
            else if (source is StatusEffect)
            {
                return this.fromStatusEffect != Consider.No;
            }
            else if (source is Schematic)
            {
                return this.fromSchematic != Consider.No;
            }
            else
            {
                // An unknown or null source passes only when no source filter is Yes; a
                // single Yes on any of them rejects it.
                return this.fromAbility != Consider.Yes
                    && this.fromItem != Consider.Yes
                    && this.fromStatusEffect != Consider.Yes
                    && this.fromSchematic != Consider.Yes;
            }
        }

        /// <summary>
        /// Checks the critical.
        /// </summary>
        /// <returns><c>true</c>, if critical was checked, <c>false</c> otherwise.</returns>
        /// <param name="isCritical">If set to <c>true</c> cause of a critical hit.</param>
        public bool CheckCritical(bool isCritical)
        {
            // Ignore accepts both outcomes; otherwise Yes needs a critical change and No needs a
            // non-critical one. For example, with this set to No, a critical hit returns false.
            if(Consider.Ignore == this.isCritical)
            {
                return true;
            }
            return isCritical ? this.isCritical == Consider.Yes : Consider.No == this.isCritical;
        }

        /// <summary>
        /// Checks the block.
        /// </summary>
        /// <returns><c>true</c>, if block was checked, <c>false</c> otherwise.</returns>
        /// <param name="isBlocked">If set to <c>true</c> blocked.</param>
        public bool CheckBlocked(bool isBlocked)
        {
            // Follows the same rule for blocking. With the default No, a blocked change returns
            // false and an unblocked one returns true.
            if (Consider.Ignore == this.isBlocked)
            {
                return true;
            }
            return isBlocked ? this.isBlocked == Consider.Yes : Consider.No == this.isBlocked;
        }

        #endregion
    }
}

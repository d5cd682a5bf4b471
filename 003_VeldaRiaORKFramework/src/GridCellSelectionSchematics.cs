using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
    /// <summary>Settings, which schematics will be executed on grid cell selection events.</summary>
    public class GridCellSelectionSchematics : BaseData
    {
        //########################################################################
        //# vars #################################################################
        //########################################################################

        /// <summary>Schematic, which is currently running.</summary>
        protected Schematic runningSchematic;

        //########################################################################
        //# settings #############################################################
        //########################################################################

        /// <summary>Schematic to execute when a valid cell was selected.
        /// The user will be the machine object, the cell the starting object.</summary>
        [EditorHelp("Valid Cell Schematic Asset", "Select the schematic asset that will be performed when a valid cell was selected.\n" +
            "The user will be used as 'Machine Object', the selected cell as 'Starting Object'.")]
        public AssetSource<MakinomSchematicAsset> validCellSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>Flag, if the running valid schematic will be stopped before starting a new schematic.</summary>
        [EditorHelp("Stop Running", "A running valid cell schematic will be stopped before starting a new schematic.\n" +
            "If disabled, the running schematic will continue even if a new schematic is started.")]
        [EditorIndent]
        [EditorCondition("validCellSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool stopRunningValid = true;

        /// <summary>Schematic to execute when no valid cell was selected.
        /// The user will be the machine object, the cell the starting object.</summary>
        [EditorHelp("Invalid Cell Schematic Asset", "Select the schematic asset that will be performed when an invalid cell was selected.\n" +
            "The user will be used as 'Machine Object', the selected cell as 'Starting Object'.")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> invalidCellSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>Flag, if the running invalid schematic will be stopped before starting a new schematic.</summary>
        [EditorHelp("Stop Running", "A running invalid cell schematic will be stopped before starting a new schematic.\n" +
            "If disabled, the running schematic will continue even if a new schematic is started.")]
        [EditorIndent]
        [EditorCondition("invalidCellSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool stopRunningInvalid = true;

        /// <summary>Schematic to execute when the cell selection wants to accept.
        /// The user will be the machine object, the cell the starting object.</summary>
        [EditorHelp("Accept Schematic Asset", "Select the schematic asset that will be performed when accepting a selected cell.\n" +
            "The user will be used as 'Machine Object', the selected cell as 'Starting Object'.")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> acceptSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>Wait until the schematic finished playing, before executing the accept event (only valid if accept schematic is assigned).</summary>
        [EditorHelp("Wait", "Wait for the accept schematic to finish before accepting is executed.")]
        [EditorIndent]
        [EditorCondition("acceptSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool waitAccept = true;

        /// <summary>Schematic to execute when the action selection does want to cancel the battle grid cell selection.
        /// The user will be the machine object, the cell the starting object.</summary>
        [EditorHelp("Cancel Schematic Asset", "Select the schematic asset that will be performed when canceling the cell selection.\n" +
            "The user will be used as 'Machine Object', the selected cell as 'Starting Object'.")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> cancelSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>Wait until the schematic finished playing, before executing the cancel event (only valid if cancel schematic is assigned).</summary>
        [EditorHelp("Wait", "Wait for the cancel schematic to finish before canceling is executed.")]
        [EditorIndent]
        [EditorCondition("cancelSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool waitCancel = true;

        //########################################################################
        //# functions ############################################################
        //########################################################################

        /// <summary>Stop running the battle grid schematic if any schematic is running.</summary>
        public virtual void StopRunningSchematic()
        {
            // Only one schematic is tracked at a time, so at most one previous valid or invalid
            // schematic is stopped here.
            if (this.runningSchematic != null)
            {
                // A schematic that already stopped or finished only needs its reference dropped;
                // calling Stop() on it again is skipped.
                if (this.runningSchematic.State == SchematicState.Stopped || this.runningSchematic.State == SchematicState.Finished)
                {
                    this.runningSchematic = null;
                    return;
                }
                // If the schematic is already stopping, the reference is kept, so a later call
                // still sees it and drops it once its state reaches Stopped or Finished.
                if (!this.runningSchematic.Stopping)
                {
                    Schematic current = this.runningSchematic;
                    this.runningSchematic = null;
                    // The field is cleared before Stop() so that anything Stop() triggers sees no
                    // running schematic and cannot stop or track it a second time.
                    current.Stop();
                }
            }
        }

        /// <summary>Start the schematic for valid cell selection.</summary>
        /// <param name="combatant">The combatant, that wants to select a cell.</param>
        /// <param name="cell">The battle grid cell, that was selected.</param>
        /// <param name="localVariables">Local copy of the project variables for the schematic.</param>
        /// <param name="selectedData">Previous selection data to use in the schematic.</param>
        public virtual void StartValidCellSchematic(Combatant combatant, BattleGridCellComponent cell, VariableHandler localVariables, SelectedDataHandler selectedData)
        {
            // Any tracked schematic is stopped even when no valid cell asset is set, so selecting
            // a cell always ends the previous tracked schematic.
            this.StopRunningSchematic();
            if (this.validCellSchematicAsset.StoredAsset != null)
            {
                Schematic schematic = new Schematic(this.validCellSchematicAsset.StoredAsset);
                schematic.Variables = localVariables;
                schematic.SelectedData = selectedData;
                // The combatant is the machine object and the cell the starting object; the
                // combatant's InputID is passed on, so combatant must not be null.
                schematic.PlaySchematic(null, null, combatant, cell, false, MachineUpdateType.Normal, combatant.InputID);
                // The schematic is tracked only when stopping is enabled; otherwise it runs
                // untracked and no later selection can stop it.
                if (this.stopRunningValid)
                {
                    this.runningSchematic = schematic;
                }
            }
        }

        /// <summary>Start the schematic for no valid cell selection.</summary>
        /// <param name="combatant">The combatant, that wants to select a cell.</param>
        /// <param name="cell">The battle grid cell, that was selected.</param>
        /// <param name="localVariables">Local copy of the project variables for the schematic.</param>
        /// <param name="selectedData">Previous selection data to use in the schematic.</param>
        public virtual void StartInvalidCellSchematic(Combatant combatant, BattleGridCellComponent cell, VariableHandler localVariables, SelectedDataHandler selectedData)
        {
            // Any tracked schematic is stopped even when no invalid cell asset is set, so
            // selecting a cell always ends the previous tracked schematic.
            this.StopRunningSchematic();
            if (this.invalidCellSchematicAsset.StoredAsset != null)
            {
                Schematic schematic = new Schematic(this.invalidCellSchematicAsset.StoredAsset);
                schematic.Variables = localVariables;
                schematic.SelectedData = selectedData;
                schematic.PlaySchematic(null, null, combatant, cell, false, MachineUpdateType.Normal, combatant.InputID);
                // With stopping disabled the invalid cell schematic runs untracked and keeps
                // playing through later selections.
                if (this.stopRunningInvalid)
                {
                    this.runningSchematic = schematic;
                }
            }
        }

        /// <summary>Start the schematic for accepting  cell selection.</summary>
        /// <param name="combatant">The combatant, that wants to select a cell.</param>
        /// <param name="cell">The battle grid cell, that was selected.</param>
        /// <param name="localVariables">Local copy of the project variables for the schematic.</param>
        /// <param name="selectedData">Previous selection data to use in the schematic.</param>
        /// <param name="notify">Notify to wait for the schematic to finish.</param>
        /// <returns>True if an accept schematic is set and waiting.</returns>
        public virtual bool StartAcceptCellSchematic(Combatant combatant, BattleGridCellComponent cell, VariableHandler localVariables, SelectedDataHandler selectedData, Notify notify)
        {
            // Accepting stops the tracked valid or invalid schematic first, so it cannot keep
            // running alongside the accept schematic.
            this.StopRunningSchematic();
            if (this.acceptSchematicAsset.StoredAsset != null)
            {
                // The accept schematic is never stored in runningSchematic, so
                // StopRunningSchematic cannot interrupt it.
                Schematic schematic = new Schematic(this.acceptSchematicAsset.StoredAsset);
                schematic.Variables = localVariables;
                schematic.SelectedData = selectedData;
                // The notify callback is registered before PlaySchematic, so a schematic that
                // finishes during the play call still reports back.
                if (this.waitAccept && notify != null)
                {
                    schematic.Notify(notify);
                }
                schematic.PlaySchematic(null, null, combatant, cell, false, MachineUpdateType.Normal, combatant.InputID);
                // The result matches whether notify was registered: true tells the caller to wait
                // for the callback, false tells it to accept at once. A missing notify gives false
                // even when waitAccept is enabled.
                return this.waitAccept && notify != null;
            }
            // With no accept asset nothing plays and the caller proceeds at once.
            return false;
        }

        /// <summary>Start the schematic for cell selection cancel.</summary>
        /// <param name="combatant">The combatant, that wants to select a cell.</param>
        /// <param name="cell">The battle grid cell, that was selected.</param>
        /// <param name="localVariables">Local copy of the project variables for the schematic.</param>
        /// <param name="selectedData">Previous selection data to use in the schematic.</param>
        /// <param name="notify">Notify to wait for the schematic to finish.</param>
        /// <returns>True if a cancel schematic is set and waiting.</returns>
        public virtual bool StartCancelCellSchematic(Combatant combatant, BattleGridCellComponent cell, VariableHandler localVariables, SelectedDataHandler selectedData, Notify notify)
        {
            // Canceling stops the tracked valid or invalid schematic first, so it cannot keep
            // running alongside the cancel schematic.
            this.StopRunningSchematic();
            if (this.cancelSchematicAsset.StoredAsset != null)
            {
                // The cancel schematic is never tracked, so a later selection does not stop it.
                Schematic schematic = new Schematic(this.cancelSchematicAsset.StoredAsset);
                schematic.Variables = localVariables;
                schematic.SelectedData = selectedData;
                // The notify callback is registered before PlaySchematic, so a schematic that
                // finishes during the play call still reports back.
                if (this.waitCancel && notify != null)
                {
                    schematic.Notify(notify);
                }
                schematic.PlaySchematic(null, null, combatant, cell, false, MachineUpdateType.Normal, combatant.InputID);
                // True only when notify was registered; the caller must then wait for it before
                // canceling, and a missing notify means no wait.
                return this.waitCancel && notify != null;
            }
            return false;
        }
    }
}

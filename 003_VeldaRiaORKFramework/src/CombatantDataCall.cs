using UnityEngine;

namespace VeldaRia.ORKFramework
  {
  /// <summary>
  /// Class for combatant data calls.
  /// </summary>
  public class CombatantDataCall : Makinom.DataCall
    {
    /// <summary>
    /// The current combatant.
    /// </summary>
    public Combatant combatant;

    /// <summary>
    /// Initializes a new instance of the <see cref="CombatantDataCall"/> class.
    /// </summary>
    /// <param name="combatant">The combatant.</param>
    public CombatantDataCall(Combatant combatant)
      {
      // The combatant fills all three roles, so user and target calls both resolve to this
      // combatant.
      this.combatant = combatant;
      this.user = combatant;
      this.target = combatant;
      // Maki.Control is only read while the game runs; in the editor the input ID keeps its
      // default.
      if (Application.isPlaying == true)
        {
        this.inputID = Makinom.Maki.Control.InputID;
        }
      }

    /// <value>
    /// The input ID of the user.
    /// </value>
    public override int InputID
      {
      get
        {
        // The combatant's own input ID wins; the stored ID is only a fallback when no combatant is
        // set.
        if (this.combatant != null)
          {
          return this.combatant.InputID;
          }
        else
          {
          return this.inputID;
          }
        }
      set
        {
        if (this.combatant != null)
          {
          this.combatant.InputID = value;
          }
        else
          {
          this.inputID = value;
          }
        }
      }

    /// <value>
    /// The current user.
    /// </value>
    public override object User
      {
      get
        {
        return this.combatant;
        }
      // Ignored on purpose: user and target always stay the combatant given to the constructor.
      set
        {
        }
      }

    /// <value>
    /// The game object of the current user.
    /// </value>
    public override GameObject UserGameObject
      {
      get
        {
        // Assumes a combatant is set; a null combatant throws here and in the other
        // combatant-backed getters.
        return this.combatant.GameObject;
        }
      }

    /// <value>
    /// The current target.
    /// </value>
    public override object Target
      {
      get
        {
        return this.combatant;
        }
      set
        {
        }
      }

    /// <value>
    /// The game object of the current target.
    /// </value>
    public override GameObject TargetGameObject
      {
      get
        {
        return this.combatant.GameObject;
        }
      }

    /// <value>
    /// The variable handler.
    /// </value>
    public override Makinom.VariableHandler Variables
      {
      get
        {
        return this.combatant.Variables;
        }
      }

    /// <value>
    /// The selected data handler.
    /// </value>
    public  override Makinom.SelectedDataHandler SelectedData
      {
      get
        {
        return this.combatant.SelectedData;
        }
      }
    }
  }

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
  {
  /// <summary>
  /// Class for combatant move speed settings.
  /// </summary>
  public class CombatantMoveSpeedSettings : BaseData
    {
    /// <summary>
    /// Minimum speed in world units per second.
    /// </summary>
    [EditorHelp("Minimum Speed", "The minimum move speed of the combatant.\nSince status effects and equipment can change the move speed you may want to set it to a realistic value (e.g. 1-2), otherwise the combatant could need a long time get anywhere.")]
    [EditorLimit(0.0f)]
    public float min = 1.0f;

    /// <summary>
    /// Maximum speed in world units per second.
    /// </summary>
    [EditorHelp("Maximum Speed", "The maximum move speed of the combatant.\nSince status effects and equipment can change the move speed you may want to limit it to a realistic value (e.g. 10-12), otherwise the combatant could move too fast.")]
    [EditorLimit(0.0f)]
    public float max = 10.0f;

    /// <summary>
    /// Set the real speed of the combatant.
    /// </summary>
    [EditorHelp("Use Position Change", "The change of the combatant's position will be used to determine the real speed of the combatant's movement. The real speed is used for auto move animations, control maps and other things.\nIf disabled, other components will be used in that order: CharacterController > Rigidbody > Rigidbody2D > NavMeshAgent > Position Change\nEnable this setting if you have problems with auto move animations not playing properly.")]
    public bool usePositionChange = true;

    /// <summary>
    /// Walk speed in world units per second.
    /// </summary>
    [EditorHelp("Walk Speed", "The walk speed in world units per second.")]
    public FloatValue<GameObjectSelection> walkSpeed = new FloatValue<GameObjectSelection>(3.0f);

    /// <summary>
    /// Run speed in world units per second.
    /// </summary>
    [EditorHelp("Run Speed", "The run speed in world units per second.")]
    public FloatValue<GameObjectSelection> runSpeed = new FloatValue<GameObjectSelection>(6.0f);

    /// <summary>
    /// Sprint speed in world units per second.
    /// </summary>
    [EditorHelp("Sprint Speed", "The sprint speed in world units per second.")]
    public FloatValue<GameObjectSelection> sprintSpeed = new FloatValue<GameObjectSelection>(9.0f);

    /// <summary>
    /// Gets the walk speed.
    /// </summary>
    /// <returns>The walk speed.</returns>
    /// <param name="combatant">Combatant.</param>
    public float GetWalkSpeed(Combatant combatant)
      {
      // Bonuses from status are added before limiting, so min and max bound the final speed, not
      // the base value.
      float walkSpeed = this.walkSpeed.GetValue(combatant.Call) +
          combatant.Status.GetWalkBonus();

      // Example: base 3 with a bonus of -2.5 gives 0.5, raised to the minimum of 1; base 9 with a
      // bonus of 4 gives 13, cut to the maximum of 10.
      ValueHelper.Limit(ref walkSpeed, this.min, this.max);

      return walkSpeed;
      }

    /// <summary>
    /// Gets the run speed.
    /// </summary>
    /// <returns>The run speed.</returns>
    /// <param name="combatant">Combatant.</param>
    public float GetRunSpeed(Combatant combatant)
      {
      // Same rule as walk speed: base value plus run bonus, then clamped into the min to max
      // range.
      float runSpeed = this.runSpeed.GetValue(combatant.Call) +
          combatant.Status.GetRunBonus();

      ValueHelper.Limit(ref runSpeed, this.min, this.max);

      return runSpeed;
      }

    /// <summary>
    /// Gets the sprint speed.
    /// </summary>
    /// <returns>The sprint speed.</returns>
    /// <param name="combatant">Combatant.</param>
    public float GetSprintSpeed(Combatant combatant)
      {
      // Same rule as walk speed: base value plus sprint bonus, then clamped into the min to max
      // range.
      float sprintSpeed = this.sprintSpeed.GetValue(combatant.Call) +
          combatant.Status.GetSprintBonus();

      ValueHelper.Limit(ref sprintSpeed, this.min, this.max);

      return sprintSpeed;
      }
    }
  }

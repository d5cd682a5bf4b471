using VeldaRia.Makinom;

using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
  {
  /// <summary>
  /// Class for combatant move ai settings.
  /// </summary>
  public class CombatantMoveAISettings : BaseData
    {
    /// <summary>
    /// The use move ai selection.
    /// </summary>
    [EditorHelp("Use Move AI", "The combatant uses a move AI to determine it's movement behaviour.")]
    public bool useMoveAI = false;

    /// <summary>
    /// The move ai.
    /// </summary>
    [EditorHelp("Move AI", "Select the move AI that will be used.")]
    [EditorCondition("useMoveAI", true)]
    [EditorAutoInit]
    public AssetSelection<MoveAIAsset> moveAI;

    /// <summary>
    /// The use battle move ai selection.
    /// </summary>
    [EditorHelp("Use Battle Move AI", "Use a different move AI when the combatant is in battle.")]
    public bool useBattleMoveAI = false;

    /// <summary>
    /// The battle move ai.
    /// </summary>
    [EditorHelp("Battle Move AI", "Select the move AI that will be used in battle.")]
    [EditorCondition("useBattleMoveAI", true)]
    [EditorEndCondition(2)]
    [EditorAutoInit]
    public AssetSelection<MoveAIAsset> battleMoveAI;
    }
  }

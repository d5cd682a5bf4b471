using UnityEngine;

namespace Elsewhere.Battle
{
    /// <summary>
    /// Plays a named effect on a GameObject. "Hit" plays the hit feedbacks of the target's
    /// FeelFeedbackHolder (on the target or a child).
    /// </summary>
    public static class EffectManager
    {
        public static void Play(string effectName, GameObject target)
        {
            if (effectName != "Hit")
            {
                throw new System.ArgumentException($"[EffectManager] 등록되지 않은 이펙트: '{effectName}'", nameof(effectName));
            }

            // A target without a FeelFeedbackHolder plays nothing.
            target.GetComponentInChildren<FeelFeedbackHolder>()?.PlayHitEffects();
        }
    }
}

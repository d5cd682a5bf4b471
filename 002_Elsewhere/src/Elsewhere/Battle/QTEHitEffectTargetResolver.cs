/*
 * Picks the GameObject a QTE hit effect should play on, preferring an explicit target and
 * otherwise falling back through ORK's current target selections. If none yields a GameObject it
 * throws instead of returning null.
 */
using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using UnityEngine;

namespace Elsewhere.Battle
{
    internal static class QTEHitEffectTargetResolver
    {
        public static GameObject Resolve(GameObject explicitTarget, string callerName, int qteActive)
        {
            if (explicitTarget != null)
            {
                return explicitTarget;
            }

            // The fallback order is the leader's selected targets, then the leader's group
            // selections, then the leader's battle's last targets. A missing active group, leader,
            // group or battle just makes that step yield null.
            Combatant activeLeader = ORK.Game.ActiveGroup?.Leader;
            GameObject orkTarget = FirstTarget(activeLeader?.SelectedTargets);
            if (orkTarget == null)
            {
                orkTarget = FirstTarget(activeLeader?.Group?.SelectedTargets)
                    ?? FirstTarget(activeLeader?.Battle?.LastTargets);
            }

            if (orkTarget != null)
            {
                return orkTarget;
            }

            throw new InvalidOperationException(
                $"[{callerName}] Hit effect target missing. qte_active={qteActive} only starts the QTE mode; no ORK selected/last target was available.");
        }

        /// <summary>
        /// Returns the first entry that has a GameObject, skipping null entries; null or empty
        /// input gives null.
        /// </summary>
        private static GameObject FirstTarget(SelectedTargets targets)
        {
            if (targets == null)
            {
                return null;
            }

            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i]?.GameObject != null)
                {
                    return targets[i].GameObject;
                }
            }

            return null;
        }

        private static GameObject FirstTarget(List<Combatant> targets)
        {
            if (targets == null)
            {
                return null;
            }

            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i]?.GameObject != null)
                {
                    return targets[i].GameObject;
                }
            }

            return null;
        }
    }
}

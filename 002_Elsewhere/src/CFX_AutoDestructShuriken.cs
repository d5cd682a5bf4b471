/*
 * Cleans up a finished particle effect: each time the object is enabled, a coroutine checks every
 * half second and then deactivates or destroys it.
 */
using UnityEngine;
using System.Collections;

// Universal Script. AutoDestruction for particles (Shuriken)
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        while (ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            // IsAlive(true) also counts child particle systems, so nested effects must all finish
            // first.
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    gameObject.SetActive(false);
                    break;

                } else {
                    Destroy(gameObject);
                    break;
                }
            }
        }
    }
}

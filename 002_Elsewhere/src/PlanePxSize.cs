/*
 * Logs the renderer's world-space bounds width along x and depth along z on Start, in units, not
 * pixels.
 */
using UnityEngine;

public class PlanePxSize : MonoBehaviour
{
    void Start()
    {
        GetPlaneSizeInPixels();
    }

    void GetPlaneSizeInPixels()
    {
        Renderer    rend   = GetComponent<Renderer>();
        Bounds     bounds       = rend.bounds;
        UnityEngine.Debug.Log($"월드 크기: {bounds.size.x} x {bounds.size.z} 유닛");
    }
}

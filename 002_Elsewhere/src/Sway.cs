/*
 * Makes a mesh wobble when a Player-tagged collider enters its trigger: DOTween drives
 * currentShear through a decaying back-and-forth sequence, and each step shifts the mesh's upper
 * vertices sideways from the copy taken in Start. Leaving the trigger eases the shear back to
 * zero, and finishing either tween restores the original vertices. Start must run before any
 * trigger so that mesh and originalVertices exist.
 */
using UnityEngine;
using DG.Tweening;

public class Sway : MonoBehaviour
{
    [SerializeField] private float swayDuration = 0.15f;
    [SerializeField] private int swayLoops = 4;
    [SerializeField] private float shearAmount = 0.3f;

    private float currentShear = 0f;
    private Tween swayTween;
    private Mesh mesh;
    private Vector3[] originalVertices;

    private void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        originalVertices = mesh.vertices;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) return;
        SwayBush();
    }

    // 트리거 이탈
    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player")) return;
        swayTween?.Kill();
        swayTween = DOTween.To(() => currentShear, x =>
        {
            currentShear = x;
            ShearMesh(x);
        }, 0f, swayDuration).SetEase(Ease.InOutSine).OnComplete(ResetSway);
    }

    private void SwayBush()
    {
        swayTween?.Kill();
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < swayLoops; i++)
        {
            // With defaults (4 loops, 0.15 s, 0.3 shear) the steps run 0.15, 0.125, 0.1, 0.075 s
            // toward 0.3, -0.225, 0.15, -0.075, alternating sign and shrinking.
            float duration = swayDuration * (1f - i / (swayLoops * 1.5f));
            float targetShear = i % 2 == 0 ? shearAmount * (1f - (float)i / swayLoops) : -shearAmount * (1f - (float)i / swayLoops);
            seq.Append(DOTween.To(() => currentShear, x =>
            {
                currentShear = x;
                ShearMesh(x);
            }, targetShear, duration).SetEase(i == 0 ? Ease.InOutQuad : Ease.InOutSine));
        }
        seq.OnComplete(ResetSway);
        swayTween = seq;
    }

    private void ShearMesh(float amount)
    {
        Vector3[] vertices = mesh.vertices;
        for (int i = 0; i < originalVertices.Length; i++)
        {
            // Vertices at or below local y 0 stay fixed, so the base stays planted while the top
            // slides along x.
            if (originalVertices[i].y <= 0f)
            { vertices[i] = originalVertices[i]; continue; }

            vertices[i] = originalVertices[i] + new Vector3(amount, 0f, 0f);
        }
        mesh.vertices = vertices;
    }

    private void ResetVertices()
    {
        mesh.vertices = originalVertices;
    }

    private void ResetSway()
    {
        ResetVertices();
    }

    private void OnDestroy()
    {
        swayTween?.Kill();
        ResetVertices();
    }
}

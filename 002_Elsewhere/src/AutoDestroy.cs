/*
 * Destroys its GameObject lifetime seconds after Start, two by default.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    [SerializeField] private float lifetime = 2f;

    private void Start() => Destroy(gameObject, lifetime);
}

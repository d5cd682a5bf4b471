using UnityEngine;

[RequireComponent(typeof(Camera))]
// Alters camera's forward vector as a tranparency sort axis.
public class CameraTransparencySortAxis : MonoBehaviour
{
	void Awake()
	{
		Camera cam = GetComponent<Camera>();
		cam.transparencySortMode = TransparencySortMode.CustomAxis;
		// Transparent objects then sort along world Z instead of by camera distance.
		cam.transparencySortAxis = Vector3.forward;
	}
}

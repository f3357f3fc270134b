using UnityEngine;

/// <summary>
/// Zooms in like ZoomIn, and turned off sets the camera back to its initial size.
/// </summary>
public class ZoomInOut : ZoomIn {

	void OnDisable () {
		Camera.main.orthographicSize = Camera.main.GetComponent<SmoothCameraTest>().initialCamSize;
	}
}

using UnityEngine;

/// <summary>
/// While enabled, eases the main camera's size toward zoomSize.
/// </summary>
public class ZoomIn : MonoBehaviour {

	public float zoomSize = 3f;
	public float zoomSpeed = 2f;

	void Update () {
		Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, zoomSize, zoomSpeed * Time.deltaTime);
	}
}

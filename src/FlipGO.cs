using UnityEngine;

public class FlipGO : MonoBehaviour {

	/// <summary>
	/// Mirrors the object in x, for dust spawned on the left of a cat facing left.
	/// </summary>
	public void FlipGameObject () {
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
}

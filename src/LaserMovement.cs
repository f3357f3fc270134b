/*
 * Patrols an object along one axis through a looping list of waypoints, setting its Rigidbody2D
 * velocity every physics step and leaving the other axis's velocity as it was.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class LaserMovement : MonoBehaviour {
	public Transform[] wayPoints;
	/// <summary>
	/// Index of the current target waypoint; it wraps to 0 after the last one.
	/// </summary>
	private int currentWayPoint;

	public float speed;

	public bool verticalMovement;

	public virtual void FixedUpdate () {
		if (verticalMovement) {
			float distance = wayPoints[currentWayPoint].position.y - transform.position.y;
			GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, Mathf.Sign(distance) * speed);
			// The target switches once within 1 unit. Speed never eases off, because Mathf.Sign
			// returns 1 even at zero distance.
			if (Mathf.Abs (distance) < 1) {
				currentWayPoint++;
				if (currentWayPoint >= wayPoints.Length)
					currentWayPoint = 0;
			}
		} else {
			float distance2 = wayPoints[currentWayPoint].position.x - transform.position.x;
			GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sign(distance2) * speed, GetComponent<Rigidbody2D>().velocity.y);
			if (Mathf.Abs (distance2) < 1) {
				currentWayPoint++;
				if (currentWayPoint >= wayPoints.Length)
					currentWayPoint = 0;
			}
		}
	}
}

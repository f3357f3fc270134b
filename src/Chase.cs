using UnityEngine;

/// <summary>
/// Moves a Focus toward the cat each physics step, until StopFocus turns it off.
/// </summary>
public class Chase : MonoBehaviour {

	public float speed = 3f;

	private GameObject player;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
	}

	void FixedUpdate () {
		Vector2 toPlayer = player.transform.position - transform.position;
		GetComponent<Rigidbody2D>().velocity = toPlayer.normalized * speed;
	}
}

using UnityEngine;

/// <summary>
/// The level's music. Its pitch follows factor, which slow motion lowers to 0.7.
/// </summary>
public class BackgroundMusic : MonoBehaviour {

	public float factor = 1;

	private AudioSource music;

	void Start () {
		music = GetComponent<AudioSource>();
		// The volume stored before the last restart carries over into the reloaded level.
		music.volume = GameManager.gameManager.volumeBeforeDeath;
	}

	void Update () {
		music.pitch = factor;
	}
}

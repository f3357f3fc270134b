using UnityEngine;

[System.Serializable]
public class SurveillanceCameraSound : MonoBehaviour{
	public Transform laser;
	public AudioClip cameraFx;

	// Use this for initialization
	public virtual void  Start (){
	}

	// Update is called once per frame
	public virtual void  Update (){

		// rotation.z is a quaternion component, sin(θ/2), so 0.01–0.7 is about 1.1° to 88.9° of z
		// rotation.
		if(laser.rotation.z > 0.01f && laser.rotation.z < 0.7f){
			GetComponent<AudioSource>().clip = cameraFx;
			// The isPlaying check keeps the clip from restarting every frame.
			if(!GetComponent<AudioSource>().isPlaying)
				GetComponent<AudioSource>().Play();
		}else
			GetComponent<AudioSource>().Stop();


	}

}

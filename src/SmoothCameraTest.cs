using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SmoothCameraTest : MonoBehaviour{
	//Target width defines the game's artistic resolution
	public int targetWidth ;
	
	//How many pixels on your sprite sheet equals one Unity unit. PixelsToUnits + TargetWidth defines your camera's size
	public float pixelsToUnits ;
	
	//The unity Camera component
	public Camera _camera ;
	
	//The object to follow
	public GameObject followTarget ;
	public float verticalOffset ;
	
	public float minX ;
	public float maxX ;
	
	public float initialCamSize ;
	
	//Current screen width
	float width ;
	
	//Current screen height
	int height ;
	
	public float smoothTime ;
	
	Vector3 velocity ;
	
	public SmoothCameraTest (){
		targetWidth = 1920 ;
		pixelsToUnits = 100 ;
		verticalOffset = 2.0f;
		minX = 14;
		smoothTime = 0.3f ; 
		velocity = Vector3.zero ; 
	}
	
	public virtual void  Awake (){
		// Caps the frame rate at 60 for all scenes once this object wakes.
		Application.targetFrameRate = 60 ;
	}
	
	// Use this for initialization
	public virtual void  Start (){
		//Get access to the camera component
		_camera = GetComponent<Camera>() ;
		
		//Get the screen size
		width = Screen.width ;
		// Screen height rescaled to targetWidth. For example, a 1280x720 screen gives
		// 1920/1280*720 = 1080, so the size is 1080/100/2 = 5.4 units.
		height = Mathf.RoundToInt((targetWidth /width)*Screen.height);
		initialCamSize = (height/pixelsToUnits)/2 ;
		
		//Resize the camera
		_camera.orthographicSize = height/pixelsToUnits/2 ;

	}
	
	// Update is called once per frame
	public virtual void  Update (){

	}
	
	//LateUpdate is called after Update
	public virtual void  LateUpdate (){
		//If we don't have a target, don't do anything
		if(followTarget){
			Vector2 v = new Vector2(followTarget.transform.position.x, followTarget.transform.position.y + verticalOffset);
			
			//calc smooth damp time difference
			_camera.transform.position = Vector3.SmoothDamp(transform.position, v, ref velocity, smoothTime);
			
			// v is a Vector2 that converts with z 0, so z is forced back to -10 after smoothing.
			// set new position
			Vector3 position = _camera.transform.position;
			position.z = -10;
			_camera.transform.position = position;
			
		}
	}

}

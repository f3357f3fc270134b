using UnityEngine;

[System.Serializable]
public class ShowControllerPiano : MonoBehaviour{
	
	// Objects to show/hide
	//keyboard
	public GameObject keyA;
	public GameObject keyS;
	public GameObject keyD;
	public GameObject keyF;
	//pad
	public GameObject padA;
	public GameObject padB;
	public GameObject padY;
	public GameObject padX;
	
	// Current state of the conttroller: keyboard or pad
	public int currentControl; //0 - keyboard; 1 - pad;
	
	
	// Use this for initialization
	public virtual void  Start (){
		// Sets the starting group from whether the pad is present.
		if(IsPadConnected()){
			currentControl = 1;  
			padA.SetActive(true);
			padB.SetActive(true);
			padY.SetActive(true);
			padX.SetActive(true);
			keyA.SetActive(false);
			keyS.SetActive(false);
			keyD.SetActive(false);
			keyF.SetActive(false);
		}else{
			currentControl = 0;
			padA.SetActive(false);
			padB.SetActive(false);
			padY.SetActive(false);
			padX.SetActive(false);
			keyA.SetActive(true);
			keyS.SetActive(true);
			keyD.SetActive(true);
			keyF.SetActive(true);
		}
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// Polls every frame and calls ChangeButtons only when the state changes, so SetActive
		// isn't repeated.
		if(IsPadConnected()){
			if(currentControl == 0){
				currentControl = 1;	
				ChangeButtons();
			}
		}else{
			if(!IsPadConnected() && currentControl == 1){
				currentControl = 0;	
				ChangeButtons();
			}
		}
	}
	
	//Change between keyboard and pad buttons in the sprites shown
	public virtual void  ChangeButtons (){
		// currentControl 1 shows the pad prompts and any other value shows the keyboard prompts.
		if(currentControl == 1){
			padA.SetActive(true);
			padB.SetActive(true);
			padY.SetActive(true);
			padX.SetActive(true);
			keyA.SetActive(false);
			keyS.SetActive(false);
			keyD.SetActive(false);
			keyF.SetActive(false);
		}else{
			padA.SetActive(false);
			padB.SetActive(false);
			padY.SetActive(false);
			padX.SetActive(false);
			keyA.SetActive(true);
			keyS.SetActive(true);
			keyD.SetActive(true);
			keyF.SetActive(true);
		}
	}

	//True when the first connected joystick is the pad
	private bool IsPadConnected (){
		// Only the first joystick slot counts, and it must match this exact name.
		string[] joysticks = Input.GetJoystickNames();
		return joysticks.Length > 0 && joysticks[0] == "XBOX 360 For Windows (Controller)";
	}


}

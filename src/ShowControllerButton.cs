using UnityEngine;

[System.Serializable]
public class ShowControllerButton : MonoBehaviour{

	// Objects to show/hide
	public GameObject key;
	public GameObject pad;

	// Current state of the conttroller: keyboard or pad
	public int currentControl; //0 - keyboard; 1 - pad;


	// Use this for initialization
	public virtual void  Start (){
		// Sets the starting prompts to match whether the pad is present.
		if(IsPadConnected()){
			currentControl = 1;  
			pad.SetActive(true);
			key.SetActive(false);
		}else{
			currentControl = 0;
			pad.SetActive(false);
			key.SetActive(true);
		}
	}

	// Update is called once per frame
	public virtual void  Update (){
		// The joystick list is polled every frame, but prompts are swapped only when the state
		// changes.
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
		if(currentControl == 1){
			pad.SetActive(true);
			key.SetActive(false);
		}else{
			pad.SetActive(false);
			key.SetActive(true);	
		}
	}

	//True when the first connected joystick is the pad
	private bool IsPadConnected (){
		// Only the first joystick name is compared, and it must match exactly. Any other pad, or
		// this pad in a later slot, counts as keyboard.
		string[] joysticks = Input.GetJoystickNames();
		return joysticks.Length > 0 && joysticks[0] == "XBOX 360 For Windows (Controller)";
	}

}

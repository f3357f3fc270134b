using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class CultureSelect : MonoBehaviour{

	public AudioClip buttonFx;

	//Culture Select Screen
	public Button spanishButton;			//Store a reference to the Button that for Spanish
	public Button englishButton;			//Store a reference to the Button that for English
	public Button frenchButton;				//Store a reference to the Button that for French
	public GameObject spanishGo;			//Store a reference to the Button that for Spanish
	public GameObject englishGo;			//Store a reference to the Button that for English
	public GameObject frenchGo;
	
	// Use this for initialization
	public virtual void  Start (){
		Cursor.visible = true;

		// English starts selected so keyboard or pad navigation has a starting button.
		EventSystem.current.SetSelectedGameObject(englishGo);

	}

	/// <summary>
	/// Stores the chosen language index on GameManager.gameManager, then loads the StartScreen
	/// scene.
	/// </summary>
	public virtual void SetLanguage (int language){

		GameManager.gameManager.language = language;
		Application.LoadLevel ("StartScreen");
	}

	public virtual void PlayButtonFx (){
		GetComponent<AudioSource>().PlayOneShot ( buttonFx );
	}

	/// <summary>
	/// Spanish, English and French only play the click and move selection; none of them sets the
	/// language. They need an AudioSource here.
	/// </summary>
	public virtual void Spanish (){

		GetComponent<AudioSource>().PlayOneShot ( buttonFx );
		spanishButton.Select ();
	}

	public virtual void English (){
		
		GetComponent<AudioSource>().PlayOneShot ( buttonFx );
		englishButton.Select ();
	}

	public virtual void French (){
		
		GetComponent<AudioSource>().PlayOneShot ( buttonFx );
		frenchButton.Select ();
	}


}

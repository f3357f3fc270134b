/*
 * Reads player input each frame and hands it to KimchiControl.Move on the physics step. Update
 * latches one-shot presses such as jump, attack and box. FixedUpdate passes them to Move and then
 * clears them, so a press is kept until a physics step consumes it.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(KimchiControl))]
public class KimchiUserInput : MonoBehaviour
{
	private KimchiControl kimchi;
	
	private bool jump;
	private bool superjump;
	
	private bool downButtonPressed;
	private bool upButtonPressed;
	
	private float idleTime;

	private bool slash;
	
	private bool boxed;
	
	private	bool dragButtonPressed;
	
	private float h;
	private float v;

	public virtual void Awake ()
	{
		kimchi = GetComponent<KimchiControl>();
	}
	
	public virtual void Update ()
	{
		//if there is no user input, I'm idling.
		if (!Input.anyKey && h == 0) idleTime += Time.deltaTime;
		else idleTime=0;
		
		if (Input.GetButton("Down")) downButtonPressed = true;
		else downButtonPressed = false;

		// Holding Down while pressing Jump gives a super jump instead of a jump. Setting one flag
		// clears the other, so the two are never both set.
		if (Input.GetButton("Down") && Input.GetButtonDown("Jump")){
			superjump = true; jump = false;	
		}
		else if (!Input.GetButton("Down") && Input.GetButtonDown("Jump")){
			jump = true; superjump = false;
		}

		if (Input.GetButton("Up")) upButtonPressed = true;
		else upButtonPressed = false;
		
		if (Input.GetButtonDown("Attack")) slash = true;
		
		if (Input.GetButtonDown("Box")) boxed = true;
		
		if (Input.GetButton("Grab")) dragButtonPressed = true;
		else dragButtonPressed = false;
	}
	
	public virtual void FixedUpdate ()
	{
		h = Input.GetAxis("Horizontal");
		v = Input.GetAxis("Vertical");
		
		kimchi.Move(h, v, jump, superjump, downButtonPressed, upButtonPressed, slash, boxed, dragButtonPressed, idleTime);
		// One-shot flags are cleared only after Move has seen them. Held-button flags are
		// recomputed in Update every frame instead.
		jump = false;
		superjump = false;
		slash = false;
		boxed = false;
	}
}

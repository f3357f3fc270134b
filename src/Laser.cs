/*
 * Draws the laser as a two-point line from begin to end, refreshed every frame, including in edit
 * mode.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Laser : MonoBehaviour
{
	public Transform end;
	public Transform begin;
	
	public LineRenderer laser;
	
	public virtual void Start ()
	{
		laser = GetComponent<LineRenderer>();
	}
	public virtual void Update ()
	{
		laser.SetPosition(0, begin.position);
		laser.SetPosition(1, end.position);
	}
}

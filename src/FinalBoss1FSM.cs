using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Empty component; Start and Update do nothing.
/// </summary>
[Serializable]
public class FinalBoss1FSM : MonoBehaviour
{


	// Start is called before the first frame update
	public virtual void Start ()
	{
	}

	// Update is called once per frame
	public virtual void Update ()
	{
	}
}

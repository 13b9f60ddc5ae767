/*
 * Exit point that, after MakeItAnExit, passes a PLR-tagged entry and its animation to
 * GameManager.RegisterPlayerExitAttempt; MakeExit and MakeEntrance both play OpenElevator.
 */
using UnityEngine;
using UnityEngine.UI;

public class Elevator : MonoBehaviour, IExitPoint
{
	public GameManager gm;
	public Animation _myAnim;
	public Transform _exitTarget;

	private bool isNowAnExit = false;
	
	public Animation MyAnim{ get { return _myAnim; } }
	public Transform ExitTarget { get { return _exitTarget; } }
	
	// Use this for initialization
	void Start ()
	{
		// Overwrites any Inspector-assigned gm with the GameManager singleton.
		gm = GameManager.instance;
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (isNowAnExit && col.gameObject.tag == "PLR") {

			gm.RegisterPlayerExitAttempt(this, MyAnim);
		}
	}
	
	public void MakeExit ()
	{
		// Setting clip first makes the parameterless Play start OpenElevator.
		_myAnim.clip = _myAnim.GetClip ("OpenElevator");
		_myAnim.Play ();
	}
	public void MakeEntrance ()
	{
		_myAnim.clip = _myAnim.GetClip ("OpenElevator");
		_myAnim.Play ();
	}

	public void MakeItAnExit ()
	{
		isNowAnExit = true;
	}


}

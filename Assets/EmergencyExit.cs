using UnityEngine;
using UnityEngine.UI;

public class EmergencyExit : MonoBehaviour, IExitPoint
{
	public GameManager gm;
	public Animation _myAnim;
	public Transform _exitTarget;
	
	public Animation MyAnim{ get { return _myAnim; } }
	public Transform ExitTarget { get { return _exitTarget; } }
	
	// Use this for initialization
	void Start ()
	{
		gm = GameManager.instance;
	}

	void OnTriggerEnter (Collider col)
	{
		// Only the player can leave; an emergency exit needs no flag to be an exit.
		if (col.gameObject.tag == "PLR") {
			gm.RegisterPlayerExitAttempt(this, MyAnim);
		}
	}

	public void MakeExit ()
	{
		_myAnim.clip = _myAnim.GetClip ("OpenEmergency"); 
		_myAnim.Play ();
	}
}

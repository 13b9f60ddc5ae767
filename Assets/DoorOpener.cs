/*
 * Raises OnDoorOpener when a PLR-tagged collider enters after SetActive, or, when Item.OnKeyCard
 * fires while one is inside and both events have subscribers, raises it and then the static
 * OnKeyCardOpened.
 */
using UnityEngine;

public class DoorOpener : MonoBehaviour {

	private bool isActive = false;
	private bool isPlayerInMe = false;

	public event System.Action OnDoorOpener;
	public static event System.Action OnKeyCardOpened;

	public void Awake(){
		Item.OnKeyCard += KeyCardRequest;
	}

	/// <summary>
	/// Unsubscribing keeps the static Item event from holding a delegate to a destroyed door.
	/// </summary>
	public void OnDestroy(){
		Item.OnKeyCard -= KeyCardRequest;
	}

	public void SetActive () {
		isActive = true;
	}

	void KeyCardRequest () {
		if (isPlayerInMe && OnKeyCardOpened != null && OnDoorOpener != null)
		{
			OnDoorOpener();
			OnKeyCardOpened();
		}
	}


	public void OnTriggerEnter (Collider other) {

		if (other.gameObject.tag == "PLR") {
			isPlayerInMe = true;
			if (isActive && OnDoorOpener != null) OnDoorOpener();
		}
	}
	

	public void OnTriggerExit (Collider other) {
		
		if (other.gameObject.tag == "PLR") {
			isPlayerInMe = false;
		}
	}
}

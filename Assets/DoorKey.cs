/*
 * When a PLR-tagged collider enters, raises OnDoorKey if subscribed, then destroys this object.
 */
using UnityEngine;


public class DoorKey : MonoBehaviour {

	
	
	public event System.Action OnDoorKey;
	public void OnTriggerEnter (Collider other)
	{	
		if (other.gameObject.tag == "PLR") 
		{
			if (OnDoorKey != null)
				OnDoorKey();
			
			Destroy(this.gameObject);
		}
	}
}

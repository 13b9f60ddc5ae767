using UnityEngine;

/// <summary>
/// Coin pickup collected by touching the player.
/// </summary>
public class Reward : MonoBehaviour {

    public int myValue;
    public GameObject sfxPickup;// We need a handpicked soundeffect for different monsters collecting rewards on the battlefield

	// Use this for initialization
	void Start () {
	
	}
	
	// Collide with players
	void OnTriggerEnter(Collider other) {
        // PLR is the player tag; any other collider is ignored and the coin stays.
        if(other.gameObject.tag == "PLR") {
            GameManager.instance.RegisterMoneyReward(myValue, false);

            if(sfxPickup != null) Instantiate(sfxPickup, transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);

            Destroy(gameObject);
        }
    }
}

using UnityEngine;

/// <summary>
/// A vending machine in the level. The hero walking into its trigger opens the small shop with
/// the items it sells (by item id), each at the machine's own price.
/// </summary>
public class VendingMachine : MonoBehaviour {

	public GameManager gm;
	public string[] itemIDs;
	public int[] prices;

	void Start () {
		gm = GameManager.instance;
	}

	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "PLR") {
			gm.RegisterPlayerShopAttempt(this);
		}
	}
}

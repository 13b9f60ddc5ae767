/*
 * A coin pile that shows up to coinCount of its coin objects and scales its blob shadow with that
 * count. When a PLR-tagged collider enters while freshLoot is set, it plays its first audio source
 * and reports coinCount times the current coin value to the game manager along with the chest
 * flag. It then spawns an optional effect and destroys itself.
 */
using UnityEngine;

public class LootPile : MonoBehaviour {

	public GameObject[] theLootPile;
	public Transform blobShadow;
	
	public GameObject sfxPickup;
	
	private AudioSource standardSound;
	public AudioSource[] sourceArray;
	
	public bool freshLoot = true;
	public int coinCount = 3;
	private int coinValue = 1;

	private bool _IsFromChest = false;

	public bool IsFromChest{
		get{ return _IsFromChest;}
		set{ _IsFromChest = value;}
	}
	
	void Start(){
		// The shadow grows by 0.1 per coin from a base of 1.5, so 3 coins give 1.8 on each axis.
		blobShadow.localScale = new Vector3(1.5f+(coinCount*0.1f), 1.5f+(coinCount*0.1f), 1.5f+(coinCount*0.1f));
		
		for(int a = 0; a < theLootPile.Length; a++){
			if(a < coinCount){
				theLootPile[a].SetActive(true);
			} else {
				theLootPile[a].SetActive(false);
			}
		}
		
		// sourceArray must hold at least one source.
		standardSound = sourceArray[0];
	
	}
	
	void OnTriggerEnter(Collider other){
		
		if(freshLoot == true && other.gameObject.tag == "PLR"){
			
			standardSound.Play();
			
			
			// The coin value is read at pickup time, not when the pile is set up.
			coinValue = FactSheet.CoinValue;
			GameManager.instance.RegisterMoneyReward (coinValue * coinCount, _IsFromChest);
			
			if(sfxPickup != null)
				Instantiate(sfxPickup, transform.position + new Vector3(0,0.5f,0), Quaternion.identity);
			
			Destroy(this.gameObject);
		}
		
	}
	
	/// <summary>
	/// Repeats Start's setup for a new count; counts above theLootPile.Length show every coin
	/// object but still raise the value and the shadow size.
	/// </summary>
	public void SetUpLootPile(int numberOfCoins){
		coinCount = numberOfCoins;
		
		blobShadow.localScale = new Vector3(1.5f+(coinCount*0.1f), 1.5f+(coinCount*0.1f), 1.5f+(coinCount*0.1f));
		
		for(int a = 0; a < theLootPile.Length; a++){
			if(a < coinCount){
				theLootPile[a].SetActive(true);
			} else {
				theLootPile[a].SetActive(false);
			}
		}
		
		standardSound = sourceArray[0];
	}
	
}

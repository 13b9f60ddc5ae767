/*
 * When a PLR-tagged collider enters the trigger, the chest plays its Open clip, waits for the
 * clip's length, then spawns loot piles 0.2 seconds apart. Each pile flies in an arc from the
 * chest to its matching lootplaces point with its sphere collider off, so its pickup trigger
 * cannot fire mid-flight. The collider is turned back on when the pile lands.
 */
using UnityEngine;
using System.Collections;

public class LootChest : MonoBehaviour {

	public Animation openanim;
	public GameObject loot;
	public Transform[] lootplaces;
	private bool opened;
	
	public int lootAmmount = 3;

	public bool isBigChest = false;
	private float flySpeed = 0.5f;
	private float flyHeight = 1.5f;
	
	private SaveGame sds;
	
	void Start(){
		sds = SaveGame.instance;
	}
	
	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "PLR" && !opened){
			StartCoroutine(Open());
			// The flag is set right after the coroutine starts, so later trigger entries don't
			// restart the opening.
			opened = true;
		}
	}
	
	public IEnumerator Open(){
		openanim.clip = openanim.GetClip("Open");
		openanim.Play();
		yield return new WaitForSeconds(openanim.GetClip("Open").length);
		StartCoroutine(SpawnLoot(lootAmmount));
	}
	
	public IEnumerator SpawnLoot(int ammount){

		for(int a = 0; a< ammount; a++){
			GameObject newLoot = Instantiate(loot, transform.position, Quaternion.identity);
			LootPile lootPileScript = newLoot.GetComponent<LootPile>();
			lootPileScript.IsFromChest = true;
			// Each pile holds the selected mission index plus one coins, so index 2 gives 3 coins;
			// without a SaveGame the pile keeps its own coinCount.
			if(sds != null)
				lootPileScript.SetUpLootPile(sds.selectedMissionToBuild + 1);
			newLoot.GetComponent<SphereCollider>().enabled = false;
			// lootplaces needs at least ammount entries, because pile a flies to lootplaces[a].
			StartCoroutine(AnimateLoot(newLoot, transform.position, lootplaces[a].position, flySpeed));
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	public IEnumerator AnimateLoot(GameObject theLoot, Vector3 startPosition, Vector3 endPosition, float speed){
		
		float myTimer = 0f;
		while(myTimer < speed){
			if(theLoot == null)
				yield break;
			// This is the fraction of the flight done: with speed 0.5 and 0.25 s elapsed it is
			// 0.5, where the sine arc peaks at flyHeight above the straight path.
			float timepercentage = (1/speed) * myTimer;
			Vector3 newPosition = Vector3.Lerp(startPosition, endPosition, timepercentage);
			
			float newy = newPosition.y +(flyHeight*Mathf.Sin(timepercentage*Mathf.PI));
			
			Vector3 archPosition = new Vector3(newPosition.x, newy, newPosition.z);
			theLoot.transform.position = archPosition;
			yield return new WaitForEndOfFrame();
			myTimer += Time.deltaTime;
		}
		
		if(theLoot == null)
			yield break;
		// The loop stops before the fraction reaches 1, so the pile is snapped to the exact end
		// point.
		theLoot.transform.position = endPosition;
		theLoot.GetComponent<SphereCollider>().enabled = true;
	}
}

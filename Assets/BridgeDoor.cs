/*
 * Runs a locked door whose key drops from a chosen enemy. SetKey hooks that enemy's death, and
 * DropKey spawns a key tinted with the door colour. Picking up the key arms the door opener, and
 * the opener plays the animation, removes the door, rescans pathfinding and spends the UI key
 * card. Each handler unsubscribes itself, so each step fires only once. ActivateDoor must set the
 * colour first, and LevelParent must be set before the key drops.
 */
using UnityEngine;

public class BridgeDoor : MonoBehaviour {

	public GameObject myDoor;
	public Color KeyColor { get; private set;}
	public GameObject myDoorOpener;
	public GameObject keyPrefab;
	public GameObject myDoorVis;
	private PrototypeEnemy myEnemy;
	private DoorKey keyScript;
	private DoorOpener doorOpenerScript;
	public GameObject LevelParent { get; set;}

	// Use this for initialization
	void Awake () {
		ToggleDoor(false);
		myDoorVis.transform.parent.gameObject.SetActive(false);
		myDoorOpener.SetActive(true);
		doorOpenerScript = myDoorOpener.GetComponent<DoorOpener>();
		// Removed again in OnDestroy or once the door opens.
		doorOpenerScript.OnDoorOpener += OpenDoor;

	}

	public void OnDestroy(){
		doorOpenerScript.OnDoorOpener -= OpenDoor;
	}

	public void ActivateDoor(Color newColor){
		myDoor.SetActive(true);
		myDoorVis.transform.parent.gameObject.SetActive(true);
		Renderer visRender = myDoorVis.GetComponent<Renderer>();
		visRender.material.color = newColor;
		var frameVis = myDoorVis.transform.parent.gameObject.GetComponent<Renderer>();
		frameVis.material.color = newColor;
		KeyColor = newColor;
	}

	public void ToggleDoor(bool targetState){
		myDoor.SetActive(targetState);
	}

	//Registers the key drop with the enemy that carries the key.
	public void SetKey(PrototypeEnemy enemyScript){
		enemyScript.OnEnemyDying += DropKey;
		myEnemy = enemyScript;
	}



	//Called by EventDelegate
	public void DropKey(){
		myEnemy.OnEnemyDying -= DropKey;
		GameObject newObject = Instantiate(keyPrefab, myEnemy.transform.position, Quaternion.identity);
		newObject.transform.SetParent(LevelParent.transform);
		newObject.GetComponent<Renderer>().material.color = KeyColor;
		keyScript = newObject.GetComponent<DoorKey>();
		keyScript.OnDoorKey += ActivateDoorOpener;
	}

	public void ActivateDoorOpener(){
		keyScript.OnDoorKey -= ActivateDoorOpener;
		doorOpenerScript.SetActive();
		Canvasmanager.instance.ShowAKeyCard(KeyColor);

	}

	private void OpenDoor(){
		doorOpenerScript.OnDoorOpener -= OpenDoor;
		DoorAnimation();
		ToggleDoor(false);
		// The rescan lets pathfinding use the gap left by the disabled door.
		AstarPath.active.Scan();
		Canvasmanager.instance.UseAKeyCard(KeyColor);
	}

	private void DoorAnimation(){
		var myanim = myDoorVis.GetComponent<Animation>();
		myanim.Play();
	}
}

/*
 * Moves a fired projectile forward once SetUp gives it an attack and a speed, and stops moving
 * while the game is paused. Trigger hits are resolved by tag. A hit sends the attack value as
 * MetronomSaysHit, spawns a short-lived particle effect and destroys the bullet.
 */
using UnityEngine;

public class BulletShot : MonoBehaviour {

	public AudioClip explosionAudio;
	public AudioClip[] crashSounds;
	public GameObject hitParticles;
	public GameObject initiator;

	private int localAtk;
	private float localSpeed;
	private bool isSetUp;
	
	public void Awake(){
	}

	public void SetUp(int atk, float bulletSpeed){
		localAtk = atk;
		localSpeed = bulletSpeed;
		isSetUp = true;
	}
	
	public void OnTriggerEnter(Collider other){
		//Falls Spieler getroffen wird 
		if(other.gameObject.tag =="PLR"){
			other.gameObject.SendMessage("MetronomSaysHit", localAtk);
			GameObject hpObj = Instantiate(hitParticles, transform.position, Quaternion.identity);
			Destroy(hpObj, 3.0f);
			Destroy(gameObject);
			
		}else if (other.gameObject.tag =="Enemy"){
			other.gameObject.SendMessage("MetronomSaysHit", localAtk);
			GameObject hpObj = Instantiate(hitParticles, transform.position, Quaternion.identity);
			Destroy(hpObj, 5.0f);
			Destroy(other.gameObject);
			Destroy(gameObject);
			
		}else if (other.gameObject.tag =="ENE" || other.gameObject.tag =="ENE1" || other.gameObject.tag =="ENE2" || other.gameObject.tag =="ENE3" || other.gameObject.tag =="ENE4" || other.gameObject.tag =="ENE5" || other.gameObject.tag =="ENE6"){
			// The shooter itself is skipped, so an enemy's bullet leaves its own collider with no
			// effect.
			if(other.gameObject != initiator) {
				other.gameObject.SendMessage("MetronomSaysHit", localAtk);
				GameObject hpObj = Instantiate(hitParticles, transform.position, Quaternion.identity);
				Destroy (hpObj, 5.0f);
				Destroy (gameObject);
			}
		//Wenn Objekt keins der obigen Tags hat. Dann wird nur die Hit-Effekt Animation abgespielt und das Bullet gelöscht
		}else if (other.gameObject != initiator && other.gameObject.tag !="BLT" && other.gameObject != initiator && other.gameObject.tag !="FLR" && other.gameObject.tag !="RWR"){
			GameObject hpObj = Instantiate(hitParticles, transform.position, Quaternion.identity);
			Destroy(hpObj, 5.0f);
			Destroy(gameObject);
		}

	}
	
	void Update () {
		if (GameManager.instance.myState == GameManager.GameStatus.paused) return;
		
		//falls das Bullet gesetupt wird
		if(isSetUp){
			//translatiert deinen Bullet
			transform.Translate(Vector3.forward * localSpeed * Time.deltaTime);
		}
	}

}

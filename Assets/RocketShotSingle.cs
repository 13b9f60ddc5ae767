/*
 * Moves one rocket and applies its hit. After SetUp, Update advances a timer only while the game
 * is unpaused, flies the rocket along its local z axis after startdelay and destroys it at
 * deletetime. OnTriggerEnter sends MetronomSaysHit with localAtk to players and enemies, chosen by
 * tag, and removes the rocket.
 */
using UnityEngine;

public class RocketShotSingle : MonoBehaviour {

    public AudioClip explosionAudio;
    public AudioClip[] crashSounds;
    public GameObject hitParticles;
    public GameObject initiator;

    public int localAtk;
    private float localSpeed;
    public bool isSetUp;

    private float timer;
    public float startdelay;

    public float flyspeed = 40f;
    public float deletetime = 3f;

    public void Awake() {
    }

    public void SetUp(int atk, float bulletSpeed) {

        localAtk = atk;
        localSpeed = bulletSpeed;
        isSetUp = true;
    }

    /// <summary>
    /// Tags decide the outcome. PLR and Enemy are always hit, and an Enemy target is also
    /// destroyed; ENE through ENE6 are hit unless they are the initiator; any other collider,
    /// except BLT-tagged ones and the initiator, just explodes the rocket. The rocket is destroyed
    /// in every branch that spawns particles.
    /// </summary>
    public void OnTriggerEnter(Collider other) {

        // if player
        if(other.gameObject.tag == "PLR") {

            print("BS: " + name + " hit= " + other.gameObject.tag);

            // Send Damage to Player
            other.gameObject.SendMessage("MetronomSaysHit", localAtk);
            GameObject particleClone = Instantiate(hitParticles, transform.position,
                Quaternion.identity);
            Destroy(particleClone, 3f);

            // Delete Bullet
            Destroy(gameObject);
        } else if(other.gameObject.tag == "Enemy") {

            // Send Damage to Enemy
            other.gameObject.SendMessage("MetronomSaysHit", localAtk);
            GameObject particleClone = Instantiate(hitParticles, transform.position,
                Quaternion.identity);
            Destroy(particleClone, 5.0f);

            // Delete Enemy & Bullet
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
        else if(other.gameObject.tag == "ENE" || other.gameObject.tag == "ENE1" || other.gameObject.tag == "ENE2" 
            || other.gameObject.tag == "ENE3" || other.gameObject.tag == "ENE4" 
            || other.gameObject.tag == "ENE5" || other.gameObject.tag == "ENE6") { 

            // Send Damage to Enemy
            if(other.gameObject != initiator) {
                other.gameObject.SendMessage("MetronomSaysHit", localAtk);

                // Create particle
                GameObject particleClone = Instantiate(hitParticles, transform.position,
                    Quaternion.identity);
                Destroy(particleClone, 5.0f);

                // Delete Bullet
                Destroy(gameObject);
            }
        } else if(other.gameObject != initiator && other.gameObject.tag != "BLT" 
            && other.gameObject != initiator) {

            print("BS: " + name + " hit= " + other.gameObject.name);

            // Create particle
            GameObject particleClone = Instantiate(hitParticles, transform.position,
                Quaternion.identity);
            Destroy(particleClone, 5.0f);

            // Delete Bullet
            Destroy(gameObject);
        }
    }
    void Update() {

        // The timer counts from SetUp, not from launch, so the flight lasts deletetime minus
        // startdelay: with startdelay 0.5, deletetime 3 and flyspeed 40, the rocket flies for 2.5
        // s and covers about 100 units.
        if(isSetUp) {

            // Pause the Flying of the Rocket
            if(GameManager.instance.myState == GameManager.GameStatus.paused){
                return;
            }

            //Progress the bullet
            timer = timer + Time.deltaTime;

            // The Main Driving Force for the Rocket
            if(timer >= startdelay) transform.Translate(0f, 0f, flyspeed * Time.deltaTime);

            // after a while delete
            if(timer >= deletetime) Destroy(gameObject);
        }
    }
}

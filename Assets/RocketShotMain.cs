/*
 * Fans a multi-rocket shot out to its RocketShotSingle children: SetUp passes attack and speed to
 * each child, including inactive ones, and copies initiator, so initiator must be set before SetUp
 * is called.
 */
using UnityEngine;

public class RocketShotMain : MonoBehaviour {

    public AudioClip explosionAudio;
    public AudioClip[] crashSounds;
    public GameObject hitParticles;
    public GameObject initiator;

    private int localAtk;
    private float localSpeed;
    private bool isSetUp;
    public RocketShotSingle[] rsArray;

    public void Awake() {
    }

    public void SetUp(int atk, float bulletSpeed) {

        isSetUp = true;
        localAtk = atk;
        localSpeed = bulletSpeed;

        // Getting all sub rocket scripts
        rsArray = gameObject.GetComponentsInChildren<RocketShotSingle>(true);

        // call their Setups
        foreach(RocketShotSingle rs in rsArray) {
            rs.SetUp(atk, bulletSpeed);
            rs.initiator = initiator;
        }
    }
}

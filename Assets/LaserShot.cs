/*
 * Handles a projectile hit. SetUp stores the attack value, and when the shot enters a trigger
 * tagged PLR or Enemy it sends MetronomSaysHit with that attack and spawns a hit effect at the
 * target.
 */
using UnityEngine;

public class LaserShot : MonoBehaviour 
{
	public AudioClip explosionAudio;
	public AudioClip[] crashSounds;
	public GameObject hitParticles;

	[System.NonSerialized]
	public GameObject initiator;

	private int localAtk;
	private float localSpeed;

	private bool isSetUp = false;

	public void Awake ()
	{
		
	}

	public void SetUp(int atk, float bulletSpeed)
	{
		localAtk = atk;
		localSpeed = bulletSpeed;
		isSetUp = true;
	}
	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "PLR") //send him for hit
		{
			other.gameObject.SendMessage("MetronomSaysHit", localAtk);
			GameObject hitEffect = Instantiate(hitParticles, other.gameObject.transform.position, Quaternion.identity);
			// The hit effect is removed after three seconds on the player and after five seconds
			// on enemies.
			Destroy(hitEffect, 3f);
		}
		else if(other.gameObject.tag == "Enemy" ) //send them for hit
		{
			other.gameObject.SendMessage("MetronomSaysHit", localAtk);	
			GameObject hitEffect = Instantiate(hitParticles, other.gameObject.transform.position, Quaternion.identity);
			Destroy(hitEffect, 5f);
		}
	}
}

using UnityEngine;
using System.Collections;
using Pathfinding;
using System.Collections.Generic;

public class EnemySpawner : MonoBehaviour
{
	//using separate coords and a down moving script instead of just using one translate call seemed neccessary for the specific way the getting closer function of our camera works
	private bool testSpawning;
	public GameObject capsule;
	public float downwardTime = 0.5f;
	private float theOffset = 26f;
	public enemyType selectedEnemy;
	public GameObject[] theEnemies;
	public GameObject theExplosion;
	public GameObject theImpact;
	public GameObject smoke1;
	public GameObject fire1;
	public Vector3 startPosition;
	private bool started = false;
	private bool levelBuilt;
	DragCamera cam; 
	private AudioSource crashSound;
	private AudioSource[] sourceArray;
	private GameObject enemyObject;


	public enum enemyType
	{
		Drone,
		TinyRobo,
		ShieldBot,
		Bouncer,
		Samurai,
		TitanJR
	}
	
	public void Awake()
	{
		LevelBuilder.OnLevelBuilt += OnLevelBuilt;
	}
	
	public void OnDestroy()
	{
		LevelBuilder.OnLevelBuilt -= OnLevelBuilt;
	}
	
	// Use this for initialization
	void Start ()
	{
		startPosition = capsule.transform.position;
		theExplosion.SetActive (false);
		theImpact.SetActive (false);
		cam = DragCamera.instance;
		sourceArray = GetComponents<AudioSource>();
		if (testSpawning == true) 
		{
			capsule.SetActive(false);
			for (int i = 0; i < sourceArray.Length; i++)
			{
				sourceArray[i].volume = 0f;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (levelBuilt && !started && !testSpawning)
		{
			// The drop starts once the camera is left of the spawner's x plus 26, and only after
			// the level is built.
			if (cam.transform.position.x < gameObject.transform.position.x + theOffset)
			{
				StartCoroutine (StartCrescendo ());
				started = true;
			}
		}
	}
	
	void OnLevelBuilt()
	{
		levelBuilt = true;
	}
	
	private IEnumerator StartCrescendo() // do as it says
	{
		float myTimer = 0f;//timer for desired animation duration
		while(myTimer < downwardTime)//while the animation time has not expired, do this
		{
			
			// Lerp from the capsule's start to the spawner over downwardTime; t reaches 1 exactly
			// at the end.
			capsule.transform.position = Vector3.Lerp(startPosition, gameObject.transform.position, (1f/downwardTime) * myTimer);
			
			yield return new WaitForEndOfFrame();
			myTimer = myTimer + Time.deltaTime;//basically our timer ticking
		}
		

		capsule.SetActive(false);
		theExplosion.SetActive (true);
		// Random.Range with ints excludes the upper bound, so only sources 0 and 1 are picked.
		crashSound = sourceArray[Random.Range(0,2)];
		crashSound.pitch = 0.9f+0.2f *Random.value;
		crashSound.Play ();

		// enemyObject is set by Initialize, so Initialize must be called before the drop finishes.
		enemyObject.SetActive (true);
		theImpact.SetActive (true);
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon (this.transform.position, "robo.png", true);
	}
	
	public GameObject Initialize(int enemyTypeInt)
	{
		this.selectedEnemy = (enemyType)enemyTypeInt;

		// The enemy is placed at a fixed height of -0.822 below the spawner's x and z.
		Vector3 spawnPosition = new Vector3(this.transform.position.x, -0.822f, this.transform.position.z);

		GameObject inst = Instantiate (theEnemies[(int)selectedEnemy], spawnPosition, transform.rotation);
		inst.transform.parent = this.transform;
		if (testSpawning == true) 
		{
			capsule.SetActive(false);
			theExplosion.SetActive(true);
		}
		else 
		{
			// Outside test spawning the enemy stays hidden until the capsule lands.
			inst.SetActive (false);
		}		



		enemyObject = inst;

		return inst;

	}

}   

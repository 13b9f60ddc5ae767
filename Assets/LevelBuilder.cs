using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine.UI;

/// <summary>
/// Builds a level in a row of segments: start piece, tier+1 middle pieces, end arena, then chests,
/// exits, a vending machine, enemies and door keys.
/// </summary>
public class LevelBuilder : MonoBehaviour
{
	//masterscripts
	public GameManager gm;
	public AstarPath astarMechanic;
	public SaveGame sg;
	private DragCamera dragCam;

	public int currentLevel; //set by save game selected mission, always +1 to current level!
	public float segmentWidth;
	public static event System.Action OnLevelBuilt;
	public LevelSegment[] madeLevel;

	public GameObject[] startPool;
	public LevelSegment[] startScriptsPool;
	public GameObject[] levelSegmentPool;
	public LevelSegment[] levelSegmentScriptsPool;
	public GameObject[] endArenaPool;
	public LevelSegment[] endArenaScriptsPool;
	public GameObject[] bridgesPool;
	public GameObject[] chestPool;
	public GameObject[] emergencyPool;

	private GameObject endPiece;
	private int lastusedpiece;
	public GameObject startObject;

	public bool testing;
	public bool inGame;
	public Text theTriesText;
	public Text theTierText;
	public Text theStatusText;
	public Text timerText;
	public Text cycleText;
	public int cycles;
	public int successfulTries;

	public float testTimer;

	private List<Color> doorColors = new List<Color>();
	private int doorCount;
	[Tooltip("Colors the doors can have. Also defines how many doors at max.")]
	public Color[] doorColorsEditor;
	[Tooltip("Chance in percent to create a door on a bridge")]
	public float createDoorChance;
	private List<BridgeDoor> doorList = new List<BridgeDoor>(); 


	private List<KeyValuePair<GameObject,Vector3>> enemyList = new List<KeyValuePair<GameObject,Vector3>>(); 
	private List<KeyValuePair<GameObject,Vector3>> enemyListNoKeys = new List<KeyValuePair<GameObject,Vector3>>(); 
	private bool KeyListSetup;

	[Tooltip("Chance in percent to create a vending machine in the level.")]
	public float createVendingMachineChance;
	public GameObject vendingMachinePrefab;


	//Spawn rate dictionaries
	int importantdoor = 2;

	/// <summary>
	/// Enemy counts per type index 0 to 5 for each tier; spawns are filled from the highest index
	/// down.
	/// </summary>
	int[] t01distribution = new int[]{4,6,0,0,0,0};
	int[] t02distribution = new int[]{6,8,2,0,0,0};
	int[] t03distribution = new int[]{6,10,4,0,0,0};
	int[] t04distribution = new int[]{4,12,6,4,0,0};
	int[] t05distribution = new int[]{2,12,8,8,0,0};
	int[] t06distribution = new int[]{2,10,8,12,2,0};
	int[] t07distribution = new int[]{2,8,8,14,8,0};
	int[] t08distribution = new int[]{2,4,10,14,14,2};
	int[] t09distribution = new int[]{2,2,6,14,20,8};
	int[] t10distribution = new int[]{2,2,2,10,18,20};

	void Start ()
	{
		//first some start setups
		if(inGame)
			{
			gm = GameManager.instance;
			sg = SaveGame.instance;
			if( sg != null)
				currentLevel = sg.selectedMissionToBuild;
			// The selected mission is zero-based, so the tier built is one higher.
			currentLevel++;
			// Start piece, tier+1 middle pieces and end arena give tier+3 slots.
			madeLevel = new LevelSegment[currentLevel+3];

			StartCoroutine(BuildALevel(currentLevel));
			// Filled after the build coroutine starts, but the coroutine only reaches its first
			// bridge after yielding, so the colors are present by then.
			doorColors.AddRange(doorColorsEditor);
		}
	}
	void Update()
	{
		if(testing)
		{
			testTimer += Time.deltaTime;
			timerText.text = "Time: " + Mathf.FloorToInt(testTimer / 60) + ":" + Mathf.FloorToInt(testTimer % 60).ToString("00");
		}
	}
	/// <summary>
	/// Endless test loop: build a random tier, wait for the build to finish, clear it and start
	/// again.
	/// </summary>
	public IEnumerator MakeAMassiveTest()
	{
			
		int randomnumber = Random.Range (1,11);

		testTimer = 0;
		timerText.text = "Time: " + testTimer.ToString("0:00");
		theTierText.text = "Testing Tier: " + randomnumber;
		theStatusText.text = "The Status: Calculating....";

		madeLevel = new LevelSegment[randomnumber+3];
		StartCoroutine(BuildALevel(randomnumber));

		testing = true;
		while(testing)
		{
			yield return new WaitForEndOfFrame();
		}
			successfulTries++;
			theTriesText.text = "Suceesful Tries: " + successfulTries;

			//delete level
			foreach (Transform children in startObject.transform)
			{
				Destroy(children.gameObject);
				// Resets the door the next build must continue from.
				importantdoor = 2;
			}

			//restart test
			StartCoroutine (MakeAMassiveTest ());
	}


	public IEnumerator BuildALevel(int tier) //das muss wohl als coroutine laufen
	{
		int currentObject = 0;

		GameObject startPiece = Instantiate (startPool [Random.Range (0, startPool.Length)], startObject.transform.position, Quaternion.identity);
		LevelSegment lastSegmentScript = startPiece.GetComponent<LevelSegment> ();
		startPiece.transform.parent = startObject.transform;
		madeLevel [0] = lastSegmentScript;

		cycles = 0;

	
		for (int i = 0; i <= tier; i++) 
		{
			//find random level above level!
			//is it a valid model according to entrance and exit and not so simple (forbidden pieces can place a resaction like here still not affecting start or end of a level, just for sneaky)

			bool possible = false;
			int diceroll = 0;
			// Rerolls until a piece joins the previous exit on the same lane, differs from the
			// last piece and passes AcceptsDoorPair; yields each try so the frame is not blocked.
			while (!possible) 
				{
					diceroll = Random.Range (0, levelSegmentPool.Length);
					cycles++;
					if(!inGame)
						cycleText.text = "Cycles: " + cycles;
					if ((i == tier)) //last segment, just have a door and not be the forbidden piece
					{
						for (int w = 0; w < 3; w++) 
						{
							// The last middle piece must also have the centre exit and may not be
							// pool index 10.
							if (lastSegmentScript.segExits [w] && levelSegmentScriptsPool [diceroll].segEntrances [w] && (lastusedpiece != diceroll) && (levelSegmentScriptsPool [diceroll].segExits [1]) && (diceroll != 10) && lastSegmentScript.AcceptsDoorPair(importantdoor,w+1)) 
							{
									importantdoor = w+1;
									lastusedpiece = diceroll; 
									possible = true;
							}
						}
						yield return new WaitForEndOfFrame();
					}
					else
					{
						for (int w = 0; w < 3; w++) 
						{
							if (lastSegmentScript.segExits [w] && levelSegmentScriptsPool [diceroll].segEntrances [w] && ( lastusedpiece != diceroll)&& lastSegmentScript.AcceptsDoorPair(importantdoor,w+1)) 
							{
									importantdoor = w+1;
									lastusedpiece = diceroll; 
									possible = true;
							}
						}
					yield return new WaitForEndOfFrame(); 
					}
				}
			
			currentObject += 1;
			// Segments sit in a line along x, each segmentWidth past the previous.
			GameObject currentPiece = Instantiate (levelSegmentPool [diceroll], startObject.transform.position + new Vector3 (segmentWidth * currentObject, 0, 0), Quaternion.identity);
			LevelSegment currentSegmentScript = currentPiece.GetComponent<LevelSegment> ();
			currentPiece.transform.parent = startObject.transform;

			BuildBridges(lastSegmentScript, currentSegmentScript);

			madeLevel [i + 1] = currentSegmentScript;
			lastSegmentScript = currentSegmentScript;
			if(!inGame)
				yield return new WaitForSeconds (0.05f); //slow down the build, so my computer doesn't crash

		}
		currentObject += 1;
		endPiece = Instantiate (endArenaPool [Random.Range (0, endArenaPool.Length)], startObject.transform.position + new Vector3 (segmentWidth * currentObject, 0, 0), Quaternion.identity);
		endPiece.transform.parent = startObject.transform;
		LevelSegment endSegmentScript = endPiece.GetComponent<LevelSegment>();

		// The arena always takes the final slot.
		madeLevel [madeLevel.Length - 1] = endSegmentScript;
		// connect bridges to elements
		BuildBridges(lastSegmentScript, endSegmentScript);

		if(inGame)
		{
			GameObject levelCam = GameObject.FindGameObjectWithTag("CameraParent");
			dragCam = levelCam.GetComponent<DragCamera>();
			// Lets the camera drag up to 20 units past the arena and starts it on the arena.
			dragCam.boundaries = new Vector2(dragCam.boundaries.x, endPiece.transform.position.x + 20);
			levelCam.transform.position = new Vector3(endPiece.transform.position.x, endPiece.transform.position.y ,0 );
			astarMechanic.Scan ();
		}


		//chest opener:
		int chestAmmount = 0;
		switch (tier)
		{
		case 1:
			chestAmmount = 1;
			break;
		case 2:
			chestAmmount = 1 + Random.Range (0,2);
			break;
		case 3:
			chestAmmount = 2;
			break;
		case 4:
			chestAmmount = 2 + Random.Range (0,2);
			break;
		case 5:
			chestAmmount = 3;
			break;
		case 6:
			chestAmmount = 3 + Random.Range (0,2);
			break;
		case 7:
			chestAmmount = 4;
			break;
		case 8:
			chestAmmount = 4 + Random.Range (0,2);
			break;
		case 9:
			chestAmmount = 5 + Random.Range (0,3);
			break;
		case 10:
			chestAmmount = 5 + Random.Range (0,4);
			break;
		}
		// Integer division before rounding spreads chests evenly, e.g. tier 3 with 2 chests gives
		// 6/3=2, so chests go into slots 2 and 4.
		int chestPlacementFactor = Mathf.RoundToInt((tier+3)/(chestAmmount+1));


		for (int i =0; i < chestAmmount; i++)
		{
			GameObject theChest = Instantiate(chestPool[Random.Range(0, chestPool.Length)], madeLevel[(i+1)*chestPlacementFactor].myChest.transform.position, Quaternion.identity);
			theChest.transform.parent = madeLevel[(i+1)*chestPlacementFactor].transform;

			if(!inGame)
				yield return new WaitForSeconds (0.05f);
		}


		//Exit spots
		int exitAmmount =  Mathf.FloorToInt((tier -1)/2f);
		// The +1 in the index shifts exits one slot after the spacing used for chests; pieces
		// without a spot are skipped.
		int exitPlacementFactor = Mathf.RoundToInt((tier+3)/(exitAmmount+1));
		for (int i =0; i < exitAmmount; i++)
		{
			if(madeLevel[(i+1)*exitPlacementFactor+1].myEmergencySpot != null)
			{
				int selectedPiece = Random.Range(0,emergencyPool.Length);
				GameObject theExit = Instantiate(emergencyPool[selectedPiece], madeLevel[(i+1)*exitPlacementFactor+1].myEmergencySpot.transform.position, emergencyPool[selectedPiece].transform.rotation);
				theExit.transform.parent = madeLevel[(i+1)*exitPlacementFactor+1].transform;
				madeLevel [(i + 1) * exitPlacementFactor + 1].myEmergencySpot.SetActive (false);
			}

			if(!inGame)
				yield return new WaitForSeconds (0.05f);
		}

		// Setup of vendingMachines
		CreateVendingMachine();
		

		
		//  ENEMY DISTRIBUTION    //
		LevelSegment endPieceScript = endPiece.GetComponent<LevelSegment>();
		// The arena's first spawn point is its boss, set to the zero-based mission number.
		BossSpawner bossSpawner = endPieceScript.enemySpawns[0].GetComponent<BossSpawner>();
		bossSpawner.Initialize(tier-1);

		int currentEnemyType = 5;
		int[] enemiesLeftPerType = new int[6]; 
		int[] tierDistribution = new int[6];

		bool finished = false;
		switch (tier)
		{
		case 1:
			tierDistribution = t01distribution;
			break;
		case 2:
			tierDistribution = t02distribution;
			break;
		case 3:
			tierDistribution = t03distribution;
			break;
		case 4:
			tierDistribution = t04distribution;
			break;
		case 5:
			tierDistribution = t05distribution;
			break;
		case 6:
			tierDistribution = t06distribution;
			break;
		case 7:
			tierDistribution = t07distribution;
			break;
		case 8:
			tierDistribution = t08distribution;
			break;
		case 9:
			tierDistribution = t09distribution;
			break;
		case 10:
			tierDistribution = t10distribution;
			break;
		}
		// Copied so the counters can be used up without changing the tier tables.
		for(int i = 0; i < tierDistribution.Length; i++)
			enemiesLeftPerType[i] = tierDistribution[i];
		
		List<int> enemiesToSpawn = new List<int>();
		List<GameObject> spawnPointList = new List<GameObject>();

		// Walks from the last middle piece back to the start, so the heaviest types go toward the
		// arena before the later shuffle.
		for (int i = madeLevel.Length-2; i >= 0; i--) //don't set spawns on last piece
		{
			for (int j = 0; j < madeLevel[i].enemySpawns.Length; j++) 
			{
				//if..
				//		... current enemyType is not needed anymore => try the next enemy type
				//			...still no enemy type possible => something went wrong, set object nonactive
				//...else activate everything that's still nessesary:

				if(enemiesLeftPerType[currentEnemyType] > 0) //Type exists
				{
					enemiesLeftPerType[currentEnemyType] -= 1;
				}
				else //create new Type, slowly working downwards until we can use this spawnpoint 
				{
					// Steps down to the next type with count left; once all are used, every
					// remaining spawn point is turned off.
					while(currentEnemyType > 0 && enemiesLeftPerType[currentEnemyType] <= 0)
					{
						currentEnemyType--;
					}
					if(currentEnemyType >= 0 && enemiesLeftPerType[currentEnemyType] > 0) //we found a new type to use
					{
						enemiesLeftPerType[currentEnemyType] -= 1;
					}
					else //couldn't use the remaining spawnpoints
					{
						finished = true;
					}
				}
				if(!finished)
				{
					madeLevel[i].enemySpawns[j].SetActive(true);
					spawnPointList.Add(madeLevel[i].enemySpawns[j]);
					enemiesToSpawn.Add(currentEnemyType);
				}
				else
					madeLevel[i].enemySpawns[j].SetActive(false);
				
				yield return new WaitForEndOfFrame ();
			}
		}

		// because the spawns are now randomly ordered, this will make sure that not all large enemies spawn in the emd, or at the start
		spawnPointList = spawnPointList.OrderBy(p => Random.value).ToList();

		for (int i = 0; i < enemiesToSpawn.Count; i++)
		{
			EnemySpawner enemySpawner = spawnPointList[i].GetComponent<EnemySpawner>();
			enemyList.Add(new KeyValuePair<GameObject, Vector3> (enemySpawner.Initialize(enemiesToSpawn[i]), spawnPointList[i].transform.position)); // returns the enemy object to save in a dictionary abd coresponding position
		}
		
		// Runs after enemies exist, since keys are given to spawned enemies; the game starts
		// once every door has its key.
		yield return StartCoroutine(SetDoorKeys());

		if(!inGame)
		{
			theStatusText.text = "The Status: SUCESSFUL!";
			yield return new WaitForSeconds(4f);
		}

		else if(inGame)
		{
			// Rescans once the level is fully built, before the game starts.
			AstarPath.active.Scan ();
			if(OnLevelBuilt != null)
				OnLevelBuilt();
			dragCam.startAnimation = true;

			// Setup of Level music
			if (LevelMusik.instance != null)
			{
				// Music track changes every four tiers, e.g. tiers 4 to 7 use track 1.
				LevelMusik.instance.SwitchTrack(Mathf.FloorToInt (tier / 4f));
			}
			gm.StartGame(); //Start Level running loops
		}
		testing = false;
	}

	/// <summary>
	/// Joins two neighbours on every lane where one exits and the other enters, opening both walls
	/// and laying a bridge.
	/// </summary>
	void BuildBridges(LevelSegment lastSegmentScript,LevelSegment currentSegmentScript)
	{
		for (int w = 0; w < lastSegmentScript.segExits.Length; w++) 
		{
			if (lastSegmentScript.segExits [w] && currentSegmentScript.segEntrances [w]) 
			{
				lastSegmentScript.wallExits[w].SetActive(false);
				currentSegmentScript.wallEntrances[w].SetActive(false);

				GameObject theBridge = Instantiate(bridgesPool[Random.Range(0, bridgesPool.Length)], lastSegmentScript.wallExits[w].transform.position, Quaternion.identity);
				theBridge.transform.parent = startObject.transform;

				//Door Distribution:
				if(lastSegmentScript.segmentNr >= 1 && doorColors.Count > 0)
				{
					if(Random.Range(0.0f, 100.0f) <= createDoorChance)
					{
						BuildDoor(theBridge);
					}
				}
			}
		}
	}

	/// <summary>
	/// Each color is used once and removed, so two doors never share a color.
	/// </summary>
	void BuildDoor(GameObject theBridge)
	{
		// this only works with more bridges than doors!

		//get a random door color from the list:
		int randomNumber = Random.Range(0, doorColors.Count);

		BridgeDoor theBridgeScript = theBridge.GetComponent<BridgeDoor>();
		theBridgeScript.ActivateDoor(doorColors[randomNumber]);
		theBridgeScript.LevelParent = startObject;
		doorColors.RemoveAt(randomNumber);
		doorList.Add(theBridgeScript);
	}

	void fillEnemyKeys()
	{
		// Both names now refer to the same list, so removing a key holder here also removes it
		// from enemyList.
		enemyListNoKeys = enemyList;
	}

	/// <summary>
	/// Gives each door a key on an enemy the player can reach with that door and all later doors
	/// closed.
	/// </summary>
	IEnumerator SetDoorKeys()
	{
		GameObject player = GameObject.FindGameObjectWithTag("PLR");
		if(!KeyListSetup)
		{
			fillEnemyKeys();
			KeyListSetup = true;
		}

		//inactivate all doors to not distrubt the path finder
		foreach ( BridgeDoor bd in doorList)
		{
			bd.ToggleDoor(false);
		}

		for(int i = doorList.Count-1;  i >= 0; i--)
		{
			//reactivate 1 door
			doorList[i].ToggleDoor(true);

			//check if we can find a way to any of the remaining keys from player
			bool canReach = false;
			// Tries the enemies without a key in random order until one is reachable, rescanning
			// the graph each try; a door that none of them can be reached for is left open.
			List<KeyValuePair<GameObject, Vector3>> untried = new List<KeyValuePair<GameObject, Vector3>>(enemyListNoKeys);
			while(!canReach && untried.Count > 0)
			{
				int randomNumber = Random.Range(0, untried.Count);
				//check if it's reachable
				KeyValuePair<GameObject, Vector3> targetEnemy = untried[randomNumber];

				//post search path
				AstarPath.active.Scan();

				canReach = CheckPath(player.transform.position, targetEnemy.Value);
				
				PrototypePlayer playerScript = player.gameObject.GetComponent<PrototypePlayer>();

				//if true, make this enemy of type ccard
				if(canReach)
				{
					doorList[i].SetKey(targetEnemy.Key.GetComponent<PrototypeEnemy>() );
					
					Debug.DrawRay(targetEnemy.Value, Vector3.up*20, doorList[i].KeyColor, 10);

					playerScript.cardEnemies.Add(targetEnemy.Key.gameObject);
					targetEnemy.Key.GetComponent<PrototypeEnemy>().hasCard = true;
					// Removed so one enemy never holds two keys.
					enemyListNoKeys.Remove(targetEnemy);
				}
				else
				{
					untried.RemoveAt(randomNumber);
					yield return new WaitForEndOfFrame();
				}
			}
			if(!canReach)
				doorList[i].ToggleDoor(false);
		}
		AstarPath.active.Scan();
		yield return null;
	}

	/// <summary>
	/// Tests if the nodes nearest both points are connected in the current graph.
	/// </summary>
	private bool CheckPath(Vector3 startPos, Vector3 endPos)
	{
		GraphNode startNode = AstarPath.active.GetNearest(startPos).node;
		GraphNode endNode = AstarPath.active.GetNearest(endPos).node;
		
		bool isReachable = PathUtilities.IsPathPossible(startNode, endNode);

		return isReachable;
	}

	private void CreateVendingMachine()
	{
		// Overwrites the inspector value, so a machine is placed whenever a spot exists.
		createVendingMachineChance = 100.0f;
		//find all applicable positions
		GameObject[] vendingMachinePositions = GameObject.FindGameObjectsWithTag("VendingMachine");
		
		//do dice roll whether to create a vending machine or not:
		if(vendingMachinePositions.Length > 0 && Random.Range(0.0f, 100.0f) <= createVendingMachineChance)
		{
			// select the random vending machine positions
			GameObject vendingMachinePosition = vendingMachinePositions[Random.Range(0, vendingMachinePositions.Length)];
			
			// create vending machine at location and as child to the level
			GameObject vendingMachineObject = Instantiate(vendingMachinePrefab, vendingMachinePosition.transform.position, vendingMachinePosition.transform.rotation);
			vendingMachineObject.transform.SetParent(startObject.transform);
		}
		
		//set all potential vending machine locations inactiv to not make them pickable
		foreach (GameObject theGameObject in vendingMachinePositions)
		{
			theGameObject.SetActive(false);
		}
	}
}

/*
 * Spawns a boss chosen by an enemyType index at the spawner's position and parents it to the
 * spawner. If medals were already won on that mission, the boss's attack and hit points are scaled
 * by a progression factor, and one or two extra enemies are placed beside it. StartCrescendo is a
 * separate path that drops a capsule over time and then spawns the boss.
 */
using UnityEngine;
using System.Collections;

public class BossSpawner : MonoBehaviour {

	/// <summary>
	/// Enum values serve as indexes into both theEnemies and SaveGame.instance.missionmedals.
	/// </summary>
	public enum enemyType{BouncerBoss, Droneking, Safebuster, TitanJRBoss, Spider, Titan, HydraTank, Ultratron, MissRocket, DrVioletta};
	public GameObject capsule;
	public GameObject[] theEnemies;
	public Vector3 startPosition;
	public GameObject[] baseEnemies;

	bool testSpawning = true;
	public enemyType selectedEnemy= enemyType.Droneking;
	/// <summary>
	/// Offsets for up to two extra enemies, matching the most that AdditionalEnemies returns.
	/// </summary>
	private Vector3[] additionalPositions = new Vector3[]{new Vector3 (-3,0,3), new Vector3 (-3, 0, -3) };


	public float downwardTime = 0.5f;

	void Start () {

	}

	
	void Update () {

	}
		

	IEnumerator StartCrescendo(){
		//Objekt fällt vom sichtbaren Himmel beim Lärm.
		float myTimer = 0;
		while(myTimer < downwardTime){
			// The factor myTimer / downwardTime climbs from 0 toward 1, so the capsule reaches the
			// spawner after about downwardTime seconds.
			capsule.transform.position = Vector3.Lerp(startPosition, transform.position, (1/downwardTime) * myTimer);
			yield return new WaitForEndOfFrame();
			myTimer+=Time.deltaTime;

		}

		//Instantiates the Boss.
		Object.Instantiate(theEnemies[(int)selectedEnemy], transform.position, transform.rotation);

	}

	void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position, "robo.png", true);
	}

	public void Initialize(int enemyTypeInt){
		selectedEnemy = (enemyType)enemyTypeInt;
		if(testSpawning){
			int bossMedalsWon = SaveGame.instance.missionmedals[enemyTypeInt];
			GameObject newBoss = Instantiate(theEnemies[(int)selectedEnemy], transform.position, transform.rotation);
			newBoss.transform.parent = gameObject.transform;

			if(SaveGame.instance.missionmedals[(int)selectedEnemy]>0){
				PrototypeEnemy bossScr = newBoss.GetComponent<PrototypeEnemy>();
				// A medal count of 1 picks factor index 0, and counts beyond the table reuse its
				// last factor.
				bossScr.atk = Mathf.RoundToInt(bossScr.atk * FactSheet.BossMedalProgression[Mathf.Clamp(bossMedalsWon-1, 0, FactSheet.BossMedalProgression.Length-1)]);
				bossScr.hitPoints = Mathf.RoundToInt(bossScr.hitPoints * FactSheet.BossMedalProgression[Mathf.Clamp(bossMedalsWon-1, 0, FactSheet.BossMedalProgression.Length-1)]);

				GameObject[] additionalAdds;

				// Boss index 6 with 3 medals gives 6 - 2 = 4, which adds theEnemies[4] and
				// theEnemies[2]. Index 2 with 1 medal gives 2 - 4 = -2, which adds baseEnemies[2]
				// twice.
				if(bossMedalsWon < 2){
					additionalAdds = AdditionalEnemies(enemyTypeInt, 4, 0 );
				}
				else{
					additionalAdds = AdditionalEnemies(enemyTypeInt, 2, 2);
				}

				for(int myCounter = 0; myCounter < additionalAdds.Length; myCounter ++){
					GameObject newFoot = Instantiate(additionalAdds[myCounter], transform.position + additionalPositions[myCounter], transform.rotation);
					newFoot.transform.parent = gameObject.transform;

					// Adds without an "ENE" tag are retagged "ENE6", one of the enemy tags that
					// BulletShot checks.
					if(!newFoot.tag.Contains("ENE")){
						newFoot.tag = "ENE6";
					}
				}
			}
		}else{
		}
	}

	GameObject[] AdditionalEnemies(int currentLevel, int subtractor, int baseAdder){
		int additionalFoot =  currentLevel - subtractor;
		if(additionalFoot <= 0){
			int indexSafe = Mathf.Clamp(currentLevel + baseAdder, 0, baseEnemies.Length);
			return new GameObject[]{ baseEnemies[currentLevel + baseAdder],  baseEnemies[currentLevel + baseAdder] };
		}
		if(additionalFoot > 1){
			return new GameObject[]{ theEnemies[additionalFoot], theEnemies[additionalFoot - 2] };
		}
		return new GameObject[]{ theEnemies[additionalFoot] };
	}
}

/*
 * Debug keys acting on the SaveGame singleton: C adds 10000 mission money on each press, while M,
 * only once per component, adds 30000 in three saved grants and calls UpdateMissionFinish three
 * times for indices 0 and 1, twice for 2 to 4, and once for 5 to 8.
 */
using UnityEngine;

public class Developer_Cheats : MonoBehaviour {

	public SaveGame sg;
	bool missionCheatActivated = false;
	// Use this for initialization
	void Start () {
		// Overwrites any Inspector-assigned sg with the singleton.
		sg = SaveGame.instance;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.C)) {
			sg.GetMissionMoney(10000);
				}
		if (Input.GetKeyDown(KeyCode.M) && !missionCheatActivated){
			for (int i = 0; i<3; i++){
				sg.GetMissionMoney(10000);
				sg.Save();
			}
			for (int i = 0; i<3; i++){sg.UpdateMissionFinish(0, true, false);}
			for (int i = 0; i<3; i++){sg.UpdateMissionFinish(1, true, false);}
			for (int i = 0; i<2; i++){sg.UpdateMissionFinish(2, true, false);}
			for (int i = 0; i<2; i++){sg.UpdateMissionFinish(3, true, false);}
			for (int i = 0; i<2; i++){sg.UpdateMissionFinish(4, true, false);}
			for (int i = 0; i<1; i++){sg.UpdateMissionFinish(5, true, false);}
			for (int i = 0; i<1; i++){sg.UpdateMissionFinish(6, true, false);}
			for (int i = 0; i<1; i++){sg.UpdateMissionFinish(7, true, false);}
			sg.UpdateMissionFinish(8, true, false);
			missionCheatActivated = true;

		}

	}
}

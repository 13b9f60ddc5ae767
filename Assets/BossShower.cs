/*
 * Keeps a persistent boss camera and shows one boss model at a time. ShowABoss takes a 1-based
 * number, so 1 selects the first entry in bosses.
 */
using UnityEngine;

public class BossShower : MonoBehaviour {
	
	public static BossShower instance { get; private set; }
	public GameObject bossCamera;
	public GameObject[] bosses;
	public Canvasmanager cm;

	void Start () {
		DontDestroyOnLoad(this.gameObject);
		cm = Canvasmanager.instance;
	}

	void Awake() {
		instance = this;
	}

	public void ShowABoss(int bossnr){
		bossCamera.SetActive(true);
		for(int i =0;i<bosses.Length;i++){
			bosses[i].SetActive(false);
		}
		bosses[bossnr-1].SetActive(true);
	}
}

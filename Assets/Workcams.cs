using UnityEngine;

/// <summary>
/// The evening planner's learning and job scenes. SetCam(n) shows scene n (1 to 3) and hides the
/// others; any other number, such as 0, hides all three.
/// </summary>
public class Workcams : MonoBehaviour {

	public static Workcams instance { get; private set; }

	public GameObject parentVisual1;
	public GameObject parentVisual2;
	public GameObject parentVisual3;

	void Awake () {
		// A duplicate GUI object (the first scene loaded again) leaves instance on the kept one.
		if (instance == null) instance = this;
	}

	public void SetCam (int camnr) {
		parentVisual1.SetActive(camnr == 1);
		parentVisual2.SetActive(camnr == 2);
		parentVisual3.SetActive(camnr == 3);
	}
}

/*
 * Moves its object forward along local z at flyspeed once startdelay has passed, and destroys the
 * object when the timer reaches deletetime.
 */
using UnityEngine;

public class ShootAndDelete : MonoBehaviour {

    public float startdelay;
    public float flyspeed=40f;
    public float deletetime = 3f;
    float timer;
	void Update () {
        timer+= Time.deltaTime;
        if(timer >= startdelay) {
            transform.Translate(0, 0, flyspeed * Time.deltaTime);
        }
        
        if(timer >= deletetime) {
            Destroy(gameObject);
        }
	}
}

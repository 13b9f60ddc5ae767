/*
 * Keeps a random 2D shake offset in shakeoffset that decays each frame; AddShakeAmmount adds
 * strength.
 */
using UnityEngine;

public class Screenshake : MonoBehaviour {

    public static Screenshake instance { get; private set; }
    void Awake() {
        instance = this;
    }

    public Vector2 shakeoffset = new Vector2(0,0);
    float cooldownfactor = 0.9f;

    float shakeAmount = .5f;

    /// <summary>
    /// Strength shrinks by 10% per frame. From 0.5 it drops below 0.02 after 31 frames, and the
    /// next frame snaps it to 0 with a zero offset.
    /// </summary>
    void Update() {
        if(shakeAmount > 0.02f)
        {
            shakeAmount = shakeAmount * cooldownfactor;
            SetShakePosition();
        }
        else if(shakeAmount != 0f)
        {
            shakeAmount = 0f;
            SetShakePosition();
        }
    }

    public void AddShakeAmmount(float ammount) {
        shakeAmount += ammount;
    }

    void SetShakePosition() {
        shakeoffset = new Vector2(Random.insideUnitSphere.x * shakeAmount, Random.insideUnitSphere.y * shakeAmount);
    }
}

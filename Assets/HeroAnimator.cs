/*
 * Drives a hero's Animator: on start it picks a random weapon type and passes it to the
 * controller, and AnimatorStuff sets the trigger, bool, integer and float parameters by name.
 */
using UnityEngine;

public class HeroAnimator : MonoBehaviour {
	private Animator heroAnimator;
	private float heroSpeed;
	private int weaponType = 1;

	// Use this for initialization
	void Start () {
		heroAnimator = GetComponent<Animator> ();
		// Integer Random.Range excludes its upper bound, so weaponType is 1, 2 or 3.
		weaponType = Random.Range (1, 4);
		heroAnimator.SetInteger ("WeaponType", weaponType);
	}

	void AnimatorStuff() {
		heroAnimator.SetTrigger("Attack");
		heroAnimator.SetTrigger("Hit");
		heroAnimator.SetTrigger("Idle");
		heroAnimator.SetTrigger("VictorySmall");
		heroAnimator.SetTrigger("UseItem");
		heroAnimator.SetBool("Death", true);
		heroAnimator.SetBool("BattleActive", true);
		heroAnimator.SetBool("VictoryBig", true);
		heroAnimator.SetInteger("RandomIdle", Random.Range(1, 3));
		heroAnimator.SetInteger("RandomHit", Random.Range(1, 3));
		heroAnimator.SetInteger("WeaponType", weaponType);
		heroAnimator.SetFloat("WalkSpeed", heroSpeed);
	}
}

using UnityEngine;

/// <summary>
/// Animator state behaviour that plays a particle and sound flag for the state's duration.
/// </summary>
public class SBMoveWait : StateMachineBehaviour {

    public GameObject particle;
    protected GameObject clone;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.gameObject.SendMessage("SpecialSound", true);
        // Spawns the particle facing opposite the animated object.
        clone = Instantiate(particle, animator.rootPosition, 
            animator.gameObject.transform.rotation * Quaternion.Euler(0f, 180f, 0f));
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // The animated object must have a SpecialSound receiver, or SendMessage logs an error.
        animator.gameObject.SendMessage("SpecialSound", false);
        Destroy(clone);
    }

    void OnDestroy() {

        // Also removes the particle if the behaviour is destroyed before the state exits.
        Destroy(clone);
    }
}

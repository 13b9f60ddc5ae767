using UnityEngine;

/// <summary>
/// The animator clips the fighters' scripts expect, with the animation events that land their
/// hits: the hero's attack calls PlayerEventManager.ActionAttack; an enemy's calls
/// EnemyEventManager.ActionAttack, and its special (trigger Attack while the bool Special holds)
/// fires rockets, a laser, or a charge or area strike between SpecialStart and SpecialEnd, wound
/// up in the SpecialPre state that carries SBMoveWait.
/// </summary>
public static class Fighting {
    public static void HeroClips(Animator animator) {
        animator.clips.Add(Clip("Attack", "Attack", null, 0.6f, Event(0.3f, "ActionAttack")));
    }

    /// <summary>Clips for an enemy of that style (see Prefabs): C and S wind up and strike, R fires rockets, L a laser.</summary>
    public static void EnemyClips(Animator animator, char style, GameObject chargeParticle) {
        if (style == 'R') animator.clips.Add(Clip("Rockets", "Attack", "Special", 1f, Event(0.5f, "ActionRockets")));
        if (style == 'L') animator.clips.Add(Clip("Laser", "Attack", "Special", 1.6f, Event(0.3f, "ActionLaser", 1), Event(1.5f, "ActionLaser", 0)));
        if (style == 'C' || style == 'S') {
            animator.clips.Add(Clip("Special", "Attack", "Special", 1.3f, Event(0.1f, "SpecialStart"), Event(0.6f, "ActionAttack"),
                Event(style == 'S' ? 0.6f : -1f, "ActionEffect", 1), Event(1.2f, "SpecialEnd")));
            AnimationClip windUp = Clip("SpecialPre", null, "SpecialPre", 1f);
            SBMoveWait wait = new SBMoveWait();
            wait.particle = chargeParticle;
            windUp.behaviours = new StateMachineBehaviour[] { wait };
            animator.clips.Add(windUp);
        }
        animator.clips.Add(Clip("Attack", "Attack", null, 0.8f, Event(0.4f, "ActionAttack"), Event(style == 'S' ? 0.4f : -1f, "ActionEffect", 0)));
    }

    static AnimationClip Clip(string name, string trigger, string boolParameter, float length, params AnimationEvent[] events) {
        return new AnimationClip { name = name, trigger = trigger, boolParameter = boolParameter, length = length, events = System.Array.FindAll(events, e => e.time >= 0f) };
    }

    static AnimationEvent Event(float time, string function, int argument = 0) {
        return new AnimationEvent { time = time, functionName = function, intParameter = argument };
    }
}

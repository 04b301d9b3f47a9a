/*
 * Animator state callbacks for the player. Entering one of the four attack states asks the
 * PlayerColliderScript on the animated object to finish that attack after a delay. Leaving the
 * FireBreath state undoes what PlayerUserControl.OnFireBreathButtonClick set up. Both callbacks
 * look up components on the Animator's own GameObject each time, and if a component is missing
 * they return without doing anything.
 */
using UnityEngine;

public class PlayerCombat : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Attacks 3 and 4 get a 0.46 second delay and attacks 1 and 2 a 0.26 second one; the first
        // argument is the attack number.
        if (stateInfo.IsName("Attack3"))
        {
            PlayerColliderScript playerColliderScript = animator.gameObject.GetComponent<PlayerColliderScript>();
            if (playerColliderScript == null)
                return;
            playerColliderScript.DelayAttackFinish(3, 0.46f);
        }
        else if (stateInfo.IsName("Attack4"))
        {
            PlayerColliderScript playerColliderScript = animator.gameObject.GetComponent<PlayerColliderScript>();
            if (playerColliderScript == null)
                return;
            playerColliderScript.DelayAttackFinish(4, 0.46f);
        }
        else if (stateInfo.IsName("Attack1"))
        {
            PlayerColliderScript playerColliderScript = animator.gameObject.GetComponent<PlayerColliderScript>();
            if (playerColliderScript == null)
                return;
            playerColliderScript.DelayAttackFinish(1, 0.26f);
        }
        else if (stateInfo.IsName("Attack2"))
        {
            PlayerColliderScript playerColliderScript = animator.gameObject.GetComponent<PlayerColliderScript>();
            if (playerColliderScript == null)
                return;
            playerColliderScript.DelayAttackFinish(2, 0.26f);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Restores the three things set when fire breath started: FireBreathTime goes from 3 back
        // to 0, motor speed from 0 back to 1, and the collider script's breath is stopped. Both
        // components are checked first, so a missing one leaves all three untouched.
        if (stateInfo.IsName("FireBreath"))
        {
            PlayerCharacterControl playerMotor = animator.gameObject.GetComponent<PlayerCharacterControl>();
            if (playerMotor == null)
                return;
            PlayerColliderScript playerColliderScript = animator.gameObject.GetComponent<PlayerColliderScript>();
            if (playerColliderScript == null)
                return;
            animator.SetFloat("FireBreathTime", 0f);
            playerMotor.m_Speed = 1f;
            playerColliderScript.FireBreathStop();
        }
    }

}

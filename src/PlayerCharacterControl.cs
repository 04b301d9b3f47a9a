/*
 * Moves a Rigidbody character from a world-space input vector. Move turns the input into a local
 * turn angle and forward amount, and adds extra yaw on top of the animation. It translates the
 * transform only while a walking or running Animator state is playing. It then passes Forward and
 * Turn to the Animator.
 */
using UnityEngine;

//Control for old iOs version. Script is deprecated
public class PlayerCharacterControl : MonoBehaviour
{

    [SerializeField]
    private float m_MovingTurnSpeed = 360;
    [SerializeField]
    private float m_StationaryTurnSpeed = 180;
    [HideInInspector]
    public float m_Speed = 1.0f;

    [SerializeField]
    private float m_RageSpeed = 10.0f;
    [SerializeField]
    private float m_GroundCheckDistance = 0.1f;

    Rigidbody m_Rigidbody;
    Animator m_Animator;
    float m_TurnAmount;
    float m_ForwardAmount;
    Vector3 m_GroundNormal;


    void Start()
    {
        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
        // With physics rotation frozen, heading changes come only from transform.Rotate and root
        // motion.
        m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
    }

    public void Move(Vector3 move, bool rageOn)
    {
        // convert the world relative moveInput vector into a local-relative
        // turn amount and forward amount required to head in the desired
        // direction.
        if (move.magnitude > 1f) move.Normalize();
        // Example: input (0,0,2) is first clamped to length 1. If the character faces world +x, it
        // becomes local (-1,0,0), which gives a turn of -pi/2 and a forward amount of 0.
        move = transform.InverseTransformDirection(move);
        move = Vector3.ProjectOnPlane(move, m_GroundNormal);
        // The turn amount is in radians, from -pi to pi.
        m_TurnAmount = Mathf.Atan2(move.x, move.z);
        m_ForwardAmount = move.z;
        // A backward forward component is cut to zero, but the turn amount computed above is kept.
        if (m_ForwardAmount < 0)
        {
            Debug.Log("going back " + m_ForwardAmount.ToString());
            m_ForwardAmount = 0;
            move.z = 0f;
        }



        ApplyExtraTurnRotation();

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("WalkLoop") ||
            m_Animator.GetCurrentAnimatorStateInfo(0).IsName("WalkStart") ||
            m_Animator.GetCurrentAnimatorStateInfo(0).IsName("UltimateRunLoop"))
        {
            // Rage replaces the upgraded speed with the fixed m_RageSpeed instead of scaling it.
            float speed = m_Speed * UpgradesManager.instance.SpeedValue;
            if (rageOn)
                speed = m_RageSpeed;
            // Translate works in local space by default, which matches the local move vector.
            transform.Translate(move * Time.deltaTime * speed);
        }
        UpdateAnimator(move);

    }

    /// <summary>
    /// The 0.1 damp time smooths both parameters over frames instead of setting them at once.
    /// </summary>
    void UpdateAnimator(Vector3 move)
    {
        // update the animator parameters
        m_Animator.SetFloat("Forward", m_ForwardAmount, 0.1f, Time.deltaTime);
        m_Animator.SetFloat("Turn", m_TurnAmount, 0.1f, Time.deltaTime);
    }


    void ApplyExtraTurnRotation()
    {
        // help the character turn faster (this is in addition to root rotation in the animation)
        float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
        transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
    }

    void CheckGroundStatus()
    {
        RaycastHit hitInfo;
        // The ray starts 0.1 above the pivot and is m_GroundCheckDistance long. On a hit, root
        // motion is enabled and the hit normal is used; on a miss, root motion is disabled and the
        // normal falls back to straight up.
        if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, m_GroundCheckDistance))
        {
            m_GroundNormal = hitInfo.normal;
            m_Animator.applyRootMotion = true;
        }
        else
        {
            m_GroundNormal = Vector3.up;
            m_Animator.applyRootMotion = false;
        }
    }
}

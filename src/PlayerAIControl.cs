/*
 * Steers the player automatically by setting the left and right button flags on the sibling
 * PlayerUserControl. A coroutine wakes every aiTimeTick seconds. When the current target is
 * missing or no longer alive, it picks a new one from the lists filled by two child AICollider
 * components. It then turns the player toward that target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAIControl : MonoBehaviour
{

    private PlayerUserControl control;

    public GameObject target;
    public float angle;
    public List<GameObject> nearObjects, farObjects;
    public float aiTimeTick = 0.5f;

    // Use this for initialization
    void Start()
    {
        control = GetComponent<PlayerUserControl>();
        var colliders = GetComponentsInChildren<AICollider>();
        // The first AICollider in hierarchy order supplies the near list and the second supplies
        // the far list. At least two are needed. The lists are taken by reference, so they stay
        // current as the colliders fill them.
        nearObjects = colliders[0].objects;
        farObjects = colliders[1].objects;
        StartCoroutine(UpdatePlayerMovement());
    }
	
	IEnumerator UpdatePlayerMovement ()
    {
        while (true)
        {
            yield return new WaitForSeconds(aiTimeTick);
            // Any target must carry a BuildingController, because IsAlive is read from it.
            if (target == null ||
                target.GetComponent<BuildingController>().IsAlive() == false)
            {
                FindNewTarget();
            }

            if (target != null)
            {
                FollowTarget();
            }
        }
    }

    void FindNewTarget()
    {
        // Near objects win over far ones, and the first entry is taken. If both lists are empty,
        // the old target stays as it was.
        if (nearObjects.Count > 0)
        {
            target = nearObjects[0];
        }
        else if (farObjects.Count > 0)
        {
            target = farObjects[0];
        }
        else
        {
            Debug.Log("AI: no target to set");
        }
        if (target != null)
        {
            Debug.Log("New target:" + target.name);
        }
    }

    void FollowTarget()
    {
        Vector3 targetDirectionFlat = (target.transform.position - transform.position).normalized;
        // y is zeroed after normalizing, so the vector is not unit length; SignedAngle depends
        // only on direction, so the result is unaffected.
        targetDirectionFlat.y = 0f;

        angle = Vector3.SignedAngle(transform.forward, targetDirectionFlat, Vector3.up);

        // The thresholds form a hysteresis band. Right is pressed above 30 degrees, released below
        // 10, and left unchanged in between. Example: 35 presses it, a later 20 keeps it pressed,
        // and 5 releases it. Left mirrors this with negative angles.
        if (angle < 10f)
        {
            control.rightButtonPressed = false;
        }
        if (angle > 30)
        {
            control.rightButtonPressed = true;
        }
        if (angle > -10)
        {
            control.leftButtonPressed = false;
        }
        if (angle < -30)
        {
            control.leftButtonPressed = true;
        }
    }
}

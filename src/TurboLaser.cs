/*
 * An auto-turret that, each frame, either searches for a target or fires at its current one. With
 * no target, it takes the first collider within 3 units of its parent that is tagged Building and
 * whose BuildingController reports alive, and aims at that building's box collider centre. With a
 * target, it drops the target once it is dead and otherwise aims and fires. Shots spawn at the
 * turret's pose, last 2 seconds and are limited by a 0.2 second cooldown.
 */
using System.Collections;
using UnityEngine;

public class TurboLaser : MonoBehaviour
{

    public GameObject shot;
    private WaitForSeconds delay;
    private GameObject target;
    private float lastShotTime;
    private float shotCooldown = 0.2f;
    private bool isShotReady = true;

    void Start()
    {
        lastShotTime = Time.time;
        delay = new WaitForSeconds(1);
    }

    void Update()
    {
        // Cooldown example: a shot at time 5.0 allows the next one on the first frame after 5.2.
        if (!isShotReady)
        {
            if (Time.time > lastShotTime + shotCooldown)
            {
                isShotReady = true;
            }
        }
        if (target == null)
        {
            Collider[] hitColliders = Physics.OverlapSphere(transform.parent.transform.position, 3f);
            if (hitColliders.Length > 0)
            {
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    // Building-tagged colliders must carry a BuildingController, and the aim line
                    // below also needs a BoxCollider.
                    if ((hitColliders[i].gameObject.tag == "Building") && (hitColliders[i].gameObject.GetComponent<BuildingController>().IsAlive()))
                    {
                        target = hitColliders[i].gameObject;
                        transform.LookAt(hitColliders[i].transform.TransformPoint(hitColliders[i].gameObject.GetComponent<BoxCollider>().center));
                        break;
                    }
                }
            }
        }
        else
        {
            if (!target.GetComponent<BuildingController>().IsAlive())
            {
                target = null;
                return;
            }
            // On the frame a target is found the turret only aims; firing starts on the next
            // frame.
            transform.LookAt(target.transform);
            Fire();
        }
    }

    void Fire()
    {
        if (!isShotReady)
        {
            return;
        }
        GameObject shotInstance = Instantiate(shot);
        shotInstance.transform.position = this.transform.position;
        shotInstance.transform.rotation = this.transform.rotation;
        Destroy(shotInstance, 2);
        lastShotTime = Time.time;
        isShotReady = false;
    }

    /// <summary>
    /// Every second, this coroutine searches radius 2, widening to 4 if nothing is found. It shoots
    /// once at the first Building-tagged object without checking whether it is alive.
    /// </summary>
    private IEnumerator CheckTarget()
    {
        while (true)
        {
            Collider[] hitColliders = Physics.OverlapSphere(this.transform.parent.transform.position, 2f);
            if (hitColliders.Length < 1)
            {
                hitColliders = Physics.OverlapSphere(this.transform.parent.transform.position, 4f);
            }


            for (int i = 0; i < hitColliders.Length; i++)
            {
                if (hitColliders[i].gameObject.tag == "Building")
                {
                    Debug.Log("Target locked: " + hitColliders[i].gameObject.name);
                    this.transform.LookAt(hitColliders[i].gameObject.transform);
                    Instantiate(shot, this.transform.position, this.transform.rotation);
                    break;
                }
            }
            yield return delay;
        }
    }
}

/*
 * Tracks objects tagged Building inside this object's sphere trigger, whose radius is copied from
 * radius at Start. Entries leave on trigger exit, and destroyed buildings are pruned each time
 * anything enters.
 */
using System.Collections.Generic;
using UnityEngine;



public class AICollider : MonoBehaviour
{
    public List<GameObject> objects;
    public float radius = 5.0f;

    void Start()
    {
        SphereCollider collider = GetComponent<SphereCollider>();
        collider.radius = radius;
    }

    void OnTriggerEnter(Collider other)
    {
        PurgeDeadObjects();

        if (other.gameObject.tag == "Building")
        {
            objects.Add(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        objects.Remove(other.gameObject);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    private void PurgeDeadObjects()
    {
        // Every listed object must carry a BuildingController. Any whose hit points have dropped
        // to zero or below is removed.
        objects.RemoveAll(x => !x.GetComponent<BuildingController>().IsAlive());
    }

}

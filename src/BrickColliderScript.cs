/*
 * Schedules the brick's removal two seconds after it first touches Terrain; the flag keeps later
 * contacts from rescheduling it.
 */
using UnityEngine;

public class BrickColliderScript : MonoBehaviour
{
    bool isDestroying = false;

    void OnCollisionEnter(Collision collision)
    {
        if(!isDestroying && collision.gameObject.CompareTag("Terrain"))
        {
            isDestroying = true;
            Destroy(this.gameObject, 2.0f);
        }
    }

}

/*
 * A projectile that damages an object tagged Godzilla through its PlayerColliderScript and, when
 * hitBuildings is set, also stops on buildings without damaging them.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Transform target;
    public float speed = 4f;
    public GameObject hitFX;
    public float damage;
    public bool hitBuildings;

    void Update()
    {
        // Moves along its own forward (Translate is in local space), in units per second.
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }

    void OnTriggerEnter(Collider other) {

        if (other.gameObject.tag == "Godzilla")
        {
            other.gameObject.GetComponent<PlayerColliderScript>().DoDamage(damage);

            GameObject bulletImpactFX = Instantiate(hitFX);
            bulletImpactFX.transform.position = transform.position;
            Destroy(bulletImpactFX, 2.0f);
            // The impact effect lasts two seconds, while the bullet keeps flying one more second
            // before removal. The two tag checks are independent of each other.
            Destroy(this.gameObject, 1.0f);
        }

        if (hitBuildings && other.gameObject.tag == "Building")
        {
            GameObject bulletImpactFX = Instantiate(hitFX);
            bulletImpactFX.transform.position = transform.position;
            Destroy(bulletImpactFX, 2.0f);
            Destroy(this.gameObject, 1.0f);
        }
    }
}

using UnityEngine;

/// <summary>
/// The monster's breath, active only while breathing: what it touches inside its cone is hit.
/// </summary>
public class FireBreath : MonoBehaviour
{
    /// <summary>
    /// Width of the cone in degrees, from the firebreath upgrade.
    /// </summary>
    public float angle = 90f;

    public void RefreshFirebreathForce()
    {
        angle = UpgradesManager.instance.FirebreathAngle;
    }

    void OnTriggerEnter(Collider other)
    {
        Vector3 direction = other.transform.position - transform.position;
        direction.y = 0;
        if (Mathf.Abs(Vector3.SignedAngle(transform.forward, direction, Vector3.up)) > angle / 2)
        {
            return;
        }

        BuildingController building = other.gameObject.GetComponent<BuildingController>();
        if (building != null && building.IsAlive())
        {
            building.HandleUpdate(1f, transform.forward);
        }

        UtilityController utility = other.gameObject.GetComponent<UtilityController>();
        if (utility != null)
        {
            utility.HandleUpdate(transform.forward);
        }
    }
}

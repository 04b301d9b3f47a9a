/*
 * Replaces the first child with a random car prefab, parented here and placed at its local pose.
 */
using UnityEngine;

public class CarRandomizer : MonoBehaviour
{
    public GameObject[] carPrefabs;
    public void Awake()
    {
        Destroy(transform.GetChild(0).gameObject);
        int random = Random.Range(0, carPrefabs.Length);
        Instantiate(carPrefabs[random], this.transform, false);
    }
}

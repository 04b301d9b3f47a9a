/*
 * On start, gives an object a random tilt of 0 to 19 degrees and a random turn of 0 to 359
 * degrees, plus an optional uniform scale between 0.75 and 1.25.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour
{

    public bool useScale = true;

    // Use this for initialization
    void Start()
    {
        transform.Rotate(new Vector3(Random.Range(0, 20), Random.Range(0, 360)));

        float scale = Random.Range(0.75f, 1.25f);
        if (useScale)
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}

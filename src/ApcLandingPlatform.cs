using UnityEngine;
using DG.Tweening;

public class ApcLandingPlatform : MonoBehaviour
{
    public GameObject shute;
    public GameObject[] engines;

    public void OnLanded()
    {
        // Removes the shute first, then each engine rises 10 units above the platform over 2 to 4
        // seconds and is removed.
        Destroy(shute);

        foreach (GameObject engine in engines)
        {
            engine.transform
                .DOMoveY(transform.position.y + 10.0f, Random.Range(2.0f, 4.0f))
                .OnComplete(() => Destroy(engine));
        }
	}
}

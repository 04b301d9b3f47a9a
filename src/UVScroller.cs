/*
 * Scrolls a renderer's main texture vertically from a coroutine that steps every updateDelay
 * seconds instead of every frame. Each instance takes a random phase from Random.value and uses it
 * both as the starting V offset and as an initial wait, so separate copies start out of step.
 */
using UnityEngine;
using System.Collections;

public class UVScroller : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    public float updateDelay = 0.1f;
    public Renderer rend;

    private float randomOffset;
    private Vector2 offsetValue;

    private WaitForSeconds delay;

    void Start()
    {
        // Replaces any Inspector-assigned renderer with this object's own Renderer.
        rend = GetComponent<Renderer>();

        randomOffset = Random.value;

        offsetValue = new Vector2(0, randomOffset);

        // Cached once; changing updateDelay later alters the distance per step but not the wait.
        delay = new WaitForSeconds(updateDelay);
        StartCoroutine(MoveWave());
    }

    IEnumerator MoveWave()
    {
        yield return new WaitForSeconds(randomOffset);

        while (true)
        {
            // Distance per step is speed times delay: 0.5 × 0.1 = 0.05 UV every 0.1 s, i.e. 0.5
            // per second.
            offsetValue.y += scrollSpeed * updateDelay;

            // Reading material gives this renderer its own material instance.
            rend.material.mainTextureOffset = offsetValue;

            yield return delay;
        }
    }
}

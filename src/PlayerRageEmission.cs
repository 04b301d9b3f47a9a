/*
 * Drives the player mesh's emission colour from its rage time, sampled every 0.1 seconds by an
 * endless coroutine started in Start. While fire breath is active the emission is left as it is.
 * Otherwise the emission colour read at start is scaled by the rage value, which ramps in over
 * preIgnitionTime each time rage rises from zero.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(PlayerColliderScript))]
public class PlayerRageEmission : MonoBehaviour
{
    PlayerColliderScript playerColliderScript;
    Material material;
    Color emissionColor;
    const string EmissiveColour = "_EmissionColor";

    public float preIgnitionTime = 2f;

    static float delay = 0.1f;
    private WaitForSeconds waitForSeconds = new WaitForSeconds(delay);

    private void Start()
    {
        playerColliderScript = GetComponent<PlayerColliderScript>();
        material = GetComponentInChildren<SkinnedMeshRenderer>().material;
        emissionColor = material.GetColor(EmissiveColour);
        StartCoroutine(applyEmission());
    }

    private IEnumerator applyEmission()
    {
        float ignitionTime = preIgnitionTime;        
        while (true)
        {
            if (playerColliderScript.firebreathTime <= 0f)
            {
                // Zero rage re-arms the ramp, so the next rage starts from dark again.
                if (playerColliderScript.rageTime == 0)
                {
                    ignitionTime = preIgnitionTime;
                }
                float currentRageTime = playerColliderScript.rageTime;

                if (ignitionTime > 0)
                {
                    // t is the share of the ramp already used, and Lerp(t, rage, t) starts at 0
                    // and reaches rage as t reaches 1. With preIgnitionTime 2, rage 1 and
                    // ignitionTime 1, t is 0.5 and the value is 0.5 + 0.5 * 0.5 = 0.75. Each pass
                    // takes 0.1 off, so the ramp lasts about 20 passes.
                    currentRageTime = Mathf.Lerp((preIgnitionTime - ignitionTime) / preIgnitionTime, currentRageTime, (preIgnitionTime - ignitionTime) / preIgnitionTime);
                    ignitionTime -= delay;
                }

                material.SetColor(EmissiveColour, emissionColor * Mathf.LinearToGammaSpace(currentRageTime));
            }
            yield return waitForSeconds;
        }
    }

}

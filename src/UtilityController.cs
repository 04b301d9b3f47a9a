/*
 * Makes a destructible scene object that breaks when an object tagged Godzilla hits it. Start tags
 * it Utility, hides the broken version and effects, and shows lights only on night levels.
 * HandleUpdate swaps the intact mesh for the broken one, pushes every Rigidbody under the broken
 * mesh along the hitter's facing with upward lift, reports objectType to LevelManager.OnCrashed,
 * spawns bonus pickups for 敌人 objects and, if set, destroys itself after killTimer. Because
 * HandleUpdate is public, other code can break the object without a collision.
 */
using UnityEngine;

/// <summary>
/// Start fetches this collider and HandleUpdate disables it.
/// </summary>
[RequireComponent(typeof(Collider))]

public class UtilityController : MonoBehaviour
{
    public LevelTaskType objectType;

    public GameObject buildingMesh;
    public GameObject brokenMesh;
    public GameObject buildingFX;
    public GameObject lights;

    public float killTimer = 2.0f;
    public bool isDisappearing = true;

    public int scoreValue = 10;

    private Collider myCollider;

    private SoundManager soundManager;
    public string destroySound = string.Empty;
    private float rndSound;

    private void Start()
    {
        // Cached here, so SoundManager.Instance has to exist when Start runs.
        soundManager = SoundManager.Instance;

        myCollider = gameObject.GetComponent<Collider>();

        // Set at runtime, overriding the prefab's tag.
        gameObject.tag = "Utility";
        // brokenMesh has no null check here, unlike buildingFX and lights, so it must be assigned.
        brokenMesh.SetActive(false);

        if (buildingFX)
        {
            buildingFX.SetActive(false);
        }

        if (lights != null)
        {
            // Lights follow the current level's day or night setting.
            if (LevelManager.Instance.GetCurrentLevel().dayTime == DayNightTime.Night)
            {
                lights.SetActive(true);
            }
            else
            {
                lights.SetActive(false);
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Godzilla"))
        {
            // The hitter's forward direction becomes the push direction for the debris.
            HandleUpdate(collision.gameObject.transform.forward);
        }
    }

    /// <summary>
    /// The default is the zero vector, so a call without an argument pushes pieces straight up once
    /// y is set to 1 below.
    /// </summary>
    public void HandleUpdate(Vector3 gVector = new Vector3())
    {
        if (destroySound != string.Empty)
        {
            soundManager.Play(destroySound);
        }

        rndSound = Random.Range(0f, 1f);
        // Gives a 15% chance per break of an extra breath sound.
        if (rndSound < 0.15f)
        {
            soundManager.Play("Godzilla_Breath");
        }

        // With the collider off, later collisions no longer reach OnCollisionEnter to break it
        // again.
        myCollider.enabled = false;

        buildingMesh.SetActive(false);

        if (lights != null)
        {
            lights.SetActive(false);
        }

        brokenMesh.SetActive(true);

        if (buildingFX)
        {
            buildingFX.SetActive(true);
        }

        // Y is forced to 1 for lift: forward (0,0,1) becomes (0,1,1), then scaled by 50 to 100.
        gVector.y = 1;

        Rigidbody[] childRigidbodyColliders = brokenMesh.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody childRigid in childRigidbodyColliders)
        {
            // Each piece gets its own random magnitude, so debris scatters unevenly.
            childRigid.AddForce(gVector * Random.Range(50f, 100f));
        }

        LevelManager.Instance.OnCrashed(objectType);

        if (objectType == LevelTaskType.敌人)
        {
            SpawnBonuses();
        }

        // With isDisappearing false, the broken mesh stays in the scene.
        if (isDisappearing)
        {
            Destroy(gameObject, killTimer);
        }
    }

    public void SpawnBonuses()
    {
        Vector3 sPos = transform.position;

        // Without a BoxCollider the spawn point stays at the object's pivot.
        BoxCollider myBox = GetComponent<BoxCollider>();

        if (myBox)
        {
            // The box centre is local, so it is rotated into world space; the height is then reset
            // to the pivot plus 0.5.
            Vector3 colliderOffset = transform.rotation * myBox.center;

            sPos = sPos + colliderOffset;

            sPos.y = transform.position.y;

            sPos.y = sPos.y + 0.5F;
        }

        // Both bonus prefabs come from the player's PlayerColliderScript.
        PlayerColliderScript playerCol = MonsterSelector.Player.GetComponent<PlayerColliderScript>();

        // The roll is at least 0.0001, so a probability of 0 never spawns and 1 always does.
        float rageRoll = Random.Range(0.0001f, 1f);

        if (rageRoll <= LevelManager.Instance.rageBonusSpawnProbability)
        {
            // Each spawned bonus lifts the point by 0.6, so if both spawn the fire-breath one sits
            // 1.2 above base.
            sPos.y = sPos.y + 0.6F;
            Instantiate(playerCol.rageBonusPrefab, sPos, Quaternion.identity);
        }

        // An independent roll, so both, one or neither bonus can appear.
        float firebreathRoll = Random.Range(0.0001f, 1f);

        if (firebreathRoll <= LevelManager.Instance.firebreathBonusSpawnProbability)
        {
            sPos.y = sPos.y + 0.6F;
            Instantiate(playerCol.fireBreathBonusPrefab, sPos, Quaternion.identity);
        }
    }
}

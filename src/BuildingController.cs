/*
 * A destructible building made of parts, each of which swaps its intact mesh for a broken,
 * physics-driven one once hit points fall to that part's threshold. Start sets lights and emission
 * for day or night and hides broken meshes and effects. HandleUpdate applies each hit. The hit
 * that takes hit points to zero or below reports the destruction, disables the collider and
 * scatters radiation bonuses.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Collider))]
public class BuildingController : MonoBehaviour
{
    public LevelTaskType objectType = LevelTaskType.建筑物;
    public int scoreValue = 30;
    public GameObject lights;
    public float hitPoints = 1.0f;
    public BuildingStruct[] buildingParts;
    public string destroySound = string.Empty;

    private Vector3 torqueVector;
    private Collider myCollider;
    private SoundManager soundManager;

    void Start()
    {
        soundManager = SoundManager.Instance;
        myCollider = gameObject.GetComponent<Collider>();

        foreach (BuildingStruct bs in buildingParts)
        {
            if (LevelManager.Instance.GetCurrentLevel().dayTime == DayNightTime.Day)
            {
                Renderer meshRenderer = bs.buildingMesh.GetComponent<Renderer>();

                if (meshRenderer != null)
                {
                    foreach (Material material in meshRenderer.materials)
                    {
                        material.SetFloat("_EmissionStrength", 0f);
                    }
                }
            }

            if (bs.brokenMesh)
            {
                bs.brokenMesh.SetActive(false);
            }

            if (bs.buildingFX)
            {
                bs.buildingFX.SetActive(false);
            }

        }

        if (lights != null)
        {
            if (LevelManager.Instance.GetCurrentLevel().dayTime == DayNightTime.Night)
            {
                lights.SetActive(true);
            }
            else
            {
                lights.SetActive(false);
            }
        }
        torqueVector = new Vector3(0, 0, 0);
    }

    public bool IsAlive()
    {
        return hitPoints > 0;
    }

    public bool IsLowBuilding()
    {
        // The threshold depends on the selected monster: 0.5 hit points for monster 0, 1.0 for any
        // other.
        if (PersistentDataManager.Instance.selectedMonster == 0)
        {
            return hitPoints <= 0.5f;
        }

        return hitPoints <= 1.0f;
    }

    public void HandleUpdate(float hitAmount, Vector3 gVector = new Vector3())
    {
        hitPoints -= hitAmount;
        // The int overload of Random.Range excludes the upper bound, so this plays Building_Crash0
        // or Building_Crash1.
        soundManager.Play("Building_Crash" + Random.Range(0, 2).ToString());

        if (lights != null)
        {
            lights.SetActive(false);
        }

        if (!IsAlive())
        {
            if (destroySound != string.Empty)
            {
                soundManager.Play(destroySound);
            }

            LevelManager.Instance.OnCrashed(objectType);
            // With the collider off, the building gets no further trigger or collision contacts.
            myCollider.enabled = false;

            SpawnBonuses();
        }

        // The push always tilts upward. The default zero vector becomes (0, 250, 0), and (1, 0, 0)
        // becomes (1, 2, 0) normalized, about (112, 224, 0).
        gVector.y = 2.0f;
        gVector = gVector.normalized * 250.0f;

        foreach (BuildingStruct bs in buildingParts)
        {
            // A part breaks when its hpTrigger is at or above the remaining hit points. With 1.0
            // hit points and a 0.6 hit, a part set to 0.5 breaks, since 0.4 is left. Parts that
            // already broke match again on later hits.
            if (bs.hpTrigger >= hitPoints)
            {
                if (bs.buildingFX)
                {
                    bs.buildingFX.SetActive(true);
                    Destroy(bs.buildingFX, 8.0f);
                }

                if (bs.buildingMesh)
                {
                    bs.buildingMesh.SetActive(false);
                    Destroy(bs.buildingMesh, 3.0f);
                }

                if (bs.brokenMesh)
                {
                    bs.brokenMesh.SetActive(true);

                    Rigidbody[] rbs = bs.brokenMesh.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody rb in rbs)
                    {
                        rb.AddForce(gVector);

                        // Integer Random.Range gives each torque axis a whole value from -200 to
                        // 199.
                        torqueVector.x = Random.Range(-200, 200);
                        torqueVector.y = Random.Range(-200, 200);
                        torqueVector.z = Random.Range(-200, 200);
                        rb.AddTorque(torqueVector);
                    }
                }
            }
        }
    }

    public void SpawnBonuses()
    {
        GameObject player = MonsterSelector.Player;
        Vector3 position = transform.position;

        BoxCollider boxCollider = GetComponent<BoxCollider>();
        if (boxCollider)
        {
            // The box's local center is rotated into world orientation, so bonuses start above the
            // box's middle. The height is then reset to the building's base plus 0.5.
            Vector3 center = transform.rotation * boxCollider.center;

            position += center;
            position.y = transform.position.y;
            position.y += 0.5f;
        }

        GameObject bonusPrefab = player.GetComponent<PlayerColliderScript>().radiationBonusPrefab;
        // Two to four bonuses, since the upper bound is excluded.
        int bonusCount = Random.Range(2, 5);
        for (int i = 0; i < bonusCount; i++)
        {
            GameObject rad = Instantiate(bonusPrefab);
            rad.transform.position = position;

            float spawnRadius = 3.5f;

            // Each bonus glides over 1.5 seconds to a point up to 1.75 units off on x and z. The
            // target height adds the building's y to the spawn height, so a building at y 0 gives
            // 0.5.
            Vector3 randomPos = position + new Vector3((Random.value - 0.5f) * spawnRadius, transform.position.y, (Random.value - 0.5f) * spawnRadius);
            rad.transform.DOMove(randomPos, 1.5f);
        }
    }
}

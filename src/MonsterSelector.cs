/*
 * Activates the child whose sibling index equals PersistentDataManager.Instance.selectedMonster
 * and deactivates every other child. The active child is exposed through the static Player
 * property. Each read reruns that pass, so a changed selection takes effect on the next read.
 */
using UnityEngine;

public class MonsterSelector : MonoBehaviour
{
    private static MonsterSelector instance;
    private GameObject player;

    private void Awake()
    {
        // Whichever instance runs Awake last becomes the one that Player reads.
        instance = this;
    }

    public static GameObject Player
    {
        get
        {
            // Player returns null, with a warning, when no instance exists or its GameObject is
            // inactive.
            if (instance != null && instance.gameObject.activeSelf)
            {
                return instance.GetActivePlayer();
            }

            Debug.LogWarning("Player is not alive");

            return null;
        }
    }

    private void Start()
    {
        UpdateActivePlayer();
    }

    public void UpdateActivePlayer()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            // If selectedMonster matches no child index, every child is deactivated and player
            // keeps its previous value.
            if (i == PersistentDataManager.Instance.selectedMonster)
            {
                player = child.gameObject;
                if (!child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(true);
                }
            }
            else
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    // Get currently selected monster
    public GameObject GetActivePlayer()
    {
        UpdateActivePlayer();
        return player;
    }
}

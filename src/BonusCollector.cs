/*
 * A pickup that waits half a second, then is pulled toward the player while within the upgraded
 * magnet radius. It is collected on touching the player or on coming within 0.5 units. Collecting
 * adds a coin and a radiation count, reports the task to LevelManager, refreshes the player's coin
 * display, heals the player and removes the pickup. The player is read from MonsterSelector at
 * Start, so it must be set before a pickup spawns.
 */
using UnityEngine;

public class BonusCollector : MonoBehaviour
{
    protected GameObject Player;
    protected PlayerColliderScript m_PlayerColliderScript;

    private float startTime;
    private float speed;
    private float acceleration;

    void Start()
    {
        Player = MonsterSelector.Player;
        m_PlayerColliderScript = Player.GetComponent<PlayerColliderScript>();
        startTime = Time.time;
        speed = 0;
        acceleration = UpgradesManager.instance.MagnetAccelValue;
    }


    void OnTriggerEnter(Collider other)
    {
        CheckBonus(other);
    }

    void CheckBonus(Collider other)
    {
        if (other.gameObject == Player)
        {
            CollectBonus();
        }
    }

    /// <summary>
    /// Virtual, so subclasses can override the reward. The base version ends by destroying this
    /// object.
    /// </summary>
    public virtual void CollectBonus()
    {
        SoundManager.Instance.Play("CoinCollected");
        PersistentDataManager.Instance.coinCount++;

        LevelDataClass.radCollected++;
        LevelManager.Instance.OnCrashed(LevelTaskType.辐射);

        m_PlayerColliderScript.UpdateCoins();
        m_PlayerColliderScript.AddHealth(UpgradesManager.instance.HpRefillValue);

        Destroy(gameObject);
    }

    void Update()
    {
        if (Time.time < startTime + 0.5f)
        {
            return;
        }

        if (Vector3.Distance(transform.position, Player.transform.position) <= UpgradesManager.instance.MagnetRadius)
        {
            if (Vector3.Distance(transform.position, Player.transform.position) < 0.5f)
            {
                CollectBonus();
            }
            else
            {
                // Speed grows by the acceleration each frame: with 0.2 it is 2 units per second
                // after ten frames. Leaving the radius resets it to zero.
                speed += acceleration;
                transform.position = Vector3.MoveTowards(transform.position,
                                                        Player.transform.position,
                                                        Time.deltaTime * speed);
            }
        }
        else
        {
            speed = 0;
        }
    }
}

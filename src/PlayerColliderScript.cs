/*
 * Handles the player's side of combat. A Building contact either deals rage damage at once or
 * queues the building for the running attack animation. OnAttackFinish applies the queued damage
 * when the animation, or the delayed backup, reports the end. Rage and fire breath run on timers
 * counted down in Update and are paid for from counters in PersistentDataManager. Score, coins, HP
 * and power-up counts are pushed to the UI references taken from UIIngameController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;


public class PlayerColliderScript : MonoBehaviour
{

    public UIIngameController uiController;
    /// <summary>
    /// Seconds left for each power-up. Both are counted down to zero in Update, and any rage time
    /// above zero turns building contacts into instant damage.
    /// </summary>
    public float rageTime, firebreathTime;
    private Button rageButton, firebreathButton;
    private Text coinsText, scoreText;
    public GameObject spawnPoint, radiationBonusPrefab, rageBonusPrefab, fireBreathBonusPrefab;
    public FireBreath fireBreath;
    public Transform targetDummy;

    private SoundManager soundManager;
    private Animator m_Animator;
    private bool m_IsAttacking;
    /// <summary>
    /// Buildings touched outside rage whose hit is still pending. Each is added once on contact,
    /// removed on exit, and dropped by OnAttackFinish once destroyed.
    /// </summary>
    private List<BuildingController> m_collidedWith;
    private int m_Score;
    private float hpAmount;
    private float hpMax;
    /// <summary>
    /// Set by OnRewardedVideoFinished and consumed by the next Update, which refreshes the coins
    /// and both counters once.
    /// </summary>
    private bool updateUIOnceFlag;

    // Use this for initialization
    void Start()
    {
        soundManager = SoundManager.Instance;

        // Without a UIIngameController the button and text fields stay null, and the counter and
        // score updates return early. UpdateHP, GoRage and the fire breath methods read
        // uiController directly.
        if (uiController != null)
        {
            rageButton = uiController.rageButton;
            firebreathButton = uiController.fireBreathButton;
            coinsText = uiController.coinsText;
            scoreText = uiController.scoreText;
        }
        else
        {
            Debug.LogWarning("UIIngameController is not set in Player");
        }

        m_Animator = GetComponent<Animator>();
        m_IsAttacking = false;
        m_collidedWith = new List<BuildingController>(10);

        if (spawnPoint != null)
        {
            Vector3 spawnPos = spawnPoint.transform.position;
            // Random.Range with int arguments excludes the upper bound, so the offset is a whole
            // number from -5 to 4.
            spawnPos.x += UnityEngine.Random.Range(-5, 5);
            transform.position = spawnPos;
        }

        fireBreath.gameObject.SetActive(false);
        fireBreath.RefreshFirebreathForce();

        hpMax = UpgradesManager.instance.HpAmount;
        // Start health comes from the start-upgrade table at the saved hp level, so it can be
        // below hpMax; for example 60 of 100 gives a 0.6 bar.
        hpAmount = UpgradesManager.instance.hpStartUpgrade.valuesArray[PersistentDataManager.Instance.godzillaStats.hpLevel];

        UpdateHP();

        // Coins and power-up counters are refreshed after a 0.1 second wait, not directly in
        // Start.
        StartCoroutine(LateStart(0.1f));

    }

    void OnEnable()
    {
    }

    void OnDisable()
    {

    }

    void OnRewardedVideoFinished()
    {
        print("updateUIOnceFlag = true");
        updateUIOnceFlag = true;
    }

    IEnumerator LateStart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        UpdateCoins();
        UpdateRageButton();
        UpdateFirebreathButton();
    }

    // Update is called once per frame
    void Update()
    {
        // Manage rage time
        if (rageTime > 0f)
        {
            rageTime -= Time.deltaTime;

            if (rageTime < 0f)
            {
                rageTime = 0f;
            }

            // Player is attacking trigger impact
            if (m_IsAttacking)
            {
                m_IsAttacking = false;
                foreach (var col in m_collidedWith)
                {
                    HandleRageCollision(col);
                }
                m_collidedWith.Clear();
            }
        }

        // Fire breath time runs down the same way; steering and breathing wait for it to reach 0
        if (firebreathTime > 0f)
        {
            firebreathTime -= Time.deltaTime;

            if (firebreathTime < 0f)
            {
                firebreathTime = 0f;
            }
        }

        // These parameters are sent every frame; RageTime stays positive for the whole rage.
        m_Animator.SetBool("IsAttacking", m_IsAttacking);
        m_Animator.SetFloat("RageTime", rageTime);

        if (updateUIOnceFlag)
        {
            updateUIOnceFlag = false;
            UpdateCoins();
            UpdateRageButton();
            UpdateFirebreathButton();
        }

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Building"))
        {
            BuildingController bc = collision.gameObject.GetComponent<BuildingController>();
            if (bc == null)
            {
                Debug.Log("No BuildingController component on building " + collision.gameObject.name);
                return;
            }

            // During rage a building is hit immediately and never queued. Outside rage, a building
            // already in the queue is ignored, so repeated contacts do not restart the attack.
            if (rageTime > 0f)
            {
                HandleRageCollision(bc);
            }
            else if (!m_collidedWith.Contains(bc))
            {
                m_collidedWith.Add(bc);
                m_IsAttacking = true;
                ApplyRandomAttackType(bc);
            }

        }
        else if (collision.gameObject.CompareTag("Utility"))
        {
            // Each Utility contact adds that utility's scoreValue again, so touching the same one
            // twice scores twice.
            UtilityController utility = collision.gameObject.GetComponent<UtilityController>();
            m_Score += utility.scoreValue;
            UpdateScore();
        }

    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Building"))
        {
            BuildingController bc = collision.gameObject.GetComponent<BuildingController>();
            if (bc != null)
            {
                m_collidedWith.Remove(bc);
            }
            // Attacking stops only when the queue is empty after an exit, and this check runs even
            // when the building had no controller.
            if (m_collidedWith.Count == 0)
            {
                m_IsAttacking = false;
            }
        }
    }

    public void ApplyRandomAttackType(BuildingController controller)
    {
        // Int Random.Range excludes its upper bound. Tall buildings get attack type 1 or 2; low
        // ones, or a null controller, get 3 or 4.
        if (controller != null && !controller.IsLowBuilding())
        {
            m_Animator.SetInteger("AttackType",
                UnityEngine.Random.Range(1, 3));
        }
        else
        {
            m_Animator.SetInteger("AttackType",
                UnityEngine.Random.Range(3, 5));
        }
    }


    /// <summary>
    /// Sometimes attack animation (tale attack) can stuck because
    /// OnAttackFinish doesn't get called. This is extra backup
    /// so no buildings will stay untouched.
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="delay"></param>
    public void DelayAttackFinish(int attack, float delay)
    {
        // If the animation also reports the finish, OnAttackFinish runs twice, and the second run
        // deals another hit to any building still queued.
        StartCoroutine(WaitAndFinishAttack(attack, delay));
    }

    IEnumerator WaitAndFinishAttack(int attack, float delay)
    {
        yield return new WaitForSeconds(delay);
        OnAttackFinish(attack);
    }

    public void OnAttackFinish(int attack)
    {

        // Each queued building that is still alive takes one hit along the player's forward
        // direction. Every queued building not alive after that adds its scoreValue, and then
        // destroyed entries leave the queue.
        BuildingController fallback = null;

        //make damage to the buildings
        foreach (var col in m_collidedWith)
        {
            if (col.IsAlive())
            {
                col.HandleUpdate(1f, transform.forward);
            }

            //update score
            if (!col.IsAlive())
            {
                m_Score += col.scoreValue;
                UpdateScore();
            }
            else
            {
                fallback = col;
            }
        }

        //remove already destroyed buildings
        m_collidedWith.RemoveAll(item => !item.IsAlive());

        // The last queued building still standing picks the next attack type, so the animation
        // continues; with none left, attacking stops.
        if (fallback != null)
        {
            ApplyRandomAttackType(fallback);
        }
        else
        {
            m_IsAttacking = false;
        }
    }

    public void GoRage()
    {
        // Example with RageTimerValue 5: activating with no rage running gives 6 seconds, while
        // activating with 2 seconds left gives 7. The extra second is added only when no rage is
        // running.
        if (PersistentDataManager.Instance.rageCount > 0)
        {
            soundManager.Play("Godzilla_Rage");
            float addedRageTime = UpgradesManager.instance.RageTimerValue;
            if (rageTime <= 0f)
            {
                addedRageTime += 1f;
            }
            rageTime += addedRageTime;
            PersistentDataManager.Instance.rageCount -= 1;
            UpdateRageButton();
        }
        else
        {
            // With no rage left, the shop opens on its first tab instead.
            uiController.uiShop.Show();
            uiController.uiShop.tabSelector.ChangeTab(0);
        }
    }

    public void FireBreath()
    {
        // Spends one fire breath, sets firebreathTime to 4.5 seconds and disables both power-up
        // buttons. They become interactable again only when FireBreathStop is called.
        PersistentDataManager.Instance.firebreathCount -= 1;
        UpdateFirebreathButton();
        firebreathTime = 4.5f;
        fireBreath.gameObject.SetActive(true);
        soundManager.Play("Godzilla_Rage");
        uiController.fireBreathButton.interactable = false;
        uiController.rageButton.interactable = false;
    }

    public void FireBreathStop()
    {
        fireBreath.gameObject.SetActive(false);
        uiController.fireBreathButton.interactable = true;
        uiController.rageButton.interactable = true;
    }

    public void UpdateRageButton()
    {
        if (rageButton == null)
        {
            return;
        }

        // The count label is the Count child under the button's first child. It shows + when the
        // counter is zero or less, and the number otherwise.
        Transform rageCountText = rageButton.transform.GetChild(0).Find("Count");

        if (rageCountText != null)
        {
            Text text = rageCountText.GetComponent<Text>();
            text.text = "+";

            if (PersistentDataManager.Instance.rageCount > 0)
            {
                text.text = PersistentDataManager.Instance.rageCount.ToString();
            }
        }
    }

    public void UpdateFirebreathButton()
    {
        if (firebreathButton == null)
        {
            return;
        }

        // Same label layout and + rule as the rage button.
        Transform firebreathCountText = firebreathButton.transform.GetChild(0).Find("Count");

        if (firebreathCountText != null)
        {
            Text text = firebreathCountText.GetComponent<Text>();
            text.text = "+";
            if (PersistentDataManager.Instance.firebreathCount > 0)
            {
                text.text = PersistentDataManager.Instance.firebreathCount.ToString();
            }
        }
    }

    public void UpdateCoins()
    {
        if (coinsText != null)
        {
            coinsText.text = PersistentDataManager.Instance.coinCount.ToString();
        }
    }

    public void UpdateScore()
    {
        if (scoreText != null)
        {
            scoreText.text = "得分: " + m_Score.ToString();
        }
    }

    public void UpdateHP()
    {
        // Example: hpAmount 7.2 of 10 fills 0.72 of the bar and reads 8/10, because the current
        // value is rounded up and the maximum is printed as is.
        uiController.hpBar.fillAmount = hpAmount / hpMax;
        // White from half up; red overrides yellow below 0.15.
        uiController.hpText.color = Color.white;
        if (uiController.hpBar.fillAmount < 0.5f)
        {
            uiController.hpText.color = Color.yellow;
        }
        if (uiController.hpBar.fillAmount < 0.15f)
        {
            uiController.hpText.color = Color.red;
        }
        uiController.hpText.text = Mathf.CeilToInt(hpAmount).ToString() + "/" + hpMax.ToString();
    }

    public void DoDamage(float damageValue)
    {
        hpAmount -= damageValue;
        // Health is floored at zero. Every call that leaves it there calls uiIngameWin.OnInit
        // again before the bar is redrawn.
        if (hpAmount <= 0)
        {
            hpAmount = 0;
            uiController.uiIngameWin.OnInit();
            print("die");
            //here is game over sequence
        }
        UpdateHP();

    }

    public void AddHealth(float healthValue)
    {
        // Healing is capped at hpMax before the bar is redrawn.
        hpAmount += healthValue;
        if (hpAmount > hpMax)
        {
            hpAmount = hpMax;
        }
        UpdateHP();
    }

    /// Damage the building passed in the parameter
    public void HandleRageCollision(BuildingController buildingController)
    {
        if (buildingController != null)
        {
            // Rage hits use a damage value of 10. The building's scoreValue is added on every rage
            // hit, whether or not the building is destroyed.
            buildingController.HandleUpdate(10);
            m_Score += buildingController.scoreValue;
            UpdateScore();
        }
    }

    // To call from animation clip
    public void PlayFootstepSound(int foot)
    {
        // The foot number is appended to the clip name, so 1 plays Godzilla_Footstep1.
        soundManager.Play("Godzilla_Footstep" + foot);
    }

}

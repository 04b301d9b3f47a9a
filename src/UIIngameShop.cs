/*
 * In-level shop screen. Start caches the player's PlayerColliderScript, opens tab 0 and refreshes
 * once. Each UpdateUI runs the base refresh, writes coinCount to coinsText and updates the
 * player's rage button, logging an error when that script is missing.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIIngameShop : UIShopScreen
{
    public Text coinsText;

    PlayerColliderScript m_ColliderScript = null;

    void Start()
    {
        m_ColliderScript = MonsterSelector.Player.GetComponent<PlayerColliderScript>();
        tabSelector.ChangeTab(0);
        UpdateUI();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        coinsText.text = PersistentDataManager.Instance.coinCount.ToString();
        if(m_ColliderScript != null)
        {
            m_ColliderScript.UpdateRageButton();
        }
        else
        {
            Debug.LogError("Player not set in UIIngameShop");
        }
    }
}

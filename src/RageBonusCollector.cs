/*
 * When a rage bonus is collected, this plays its sound and adds one stored rage charge. It then
 * refreshes the rage button, shows a pickup message with a blink animation and destroys the
 * pickup.
 */
using UnityEngine;

public class RageBonusCollector : BonusCollector
{

    public override void CollectBonus()
    {
        SoundManager.Instance.Play("RageCollected");
        PersistentDataManager.Instance.rageCount++;
        m_PlayerColliderScript.UpdateRageButton();
        m_PlayerColliderScript.uiController.windowCollect.ShowInfo("+1 ��ŭ���!");
        m_PlayerColliderScript.uiController.rageButton.gameObject.GetComponent<Animator>().Play("RageAdd_Blink");
        Destroy(gameObject);
    }
}

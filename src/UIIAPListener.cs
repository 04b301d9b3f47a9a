/*
 * Holds references to an info label and the cash and rage texts; its Start, OnDisable and
 * purchase-result methods all have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using PritaLor;
using GoogleMobileAds.Api;

public class UIIAPListener : MonoBehaviour
{
    public UIInfoLabel windowInfo;
    public Text gameCashText;
    public Text gameRageText;


    void Start()
    {

    }

    void OnDisable()
    {

    }

    private void OnPurchaseResult(string productId, bool success, int coinCount, int rageCount)
    {
    }
}

/*
 * Connects the purchase client on Awake and credits coins when a purchase completes. PurchaseCoins
 * subscribes a handler, then starts the purchase. The handler unsubscribes itself first. On
 * success it adds the amount matching the product id, saves, and refreshes the shop display.
 */
using UnityEngine;

public class InAppPurchasedManager : MonoBehaviour
{
    void Awake()
    {
        UM_InAppPurchaseManager.Client.Connect();
    }
    void Start()
    {
       
    }

    public void PurchaseCoins(string coinId)
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;

        UM_InAppPurchaseManager.instance.Purchase(coinId);

        
    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        // Removing itself here keeps the handler from firing again on later, unrelated purchases.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
        if (result.isSuccess)
        {
            Debug.Log("purchase success: " + result.product.id);

            // An unmatched id credits nothing but still saves and refreshes the display.
            switch (result.product.id)
            {
                case "coins10000":
                    Singleton<ScoreManager>.Instance.runtimeData.currentCoin += 10000;
                    Debug.Log("Purchased : 10000 Coins");
                    break;

                case "coins20000":
                    Singleton<ScoreManager>.Instance.runtimeData.currentCoin += 20000;
                    Debug.Log("Purchased : 20000 Coins");
                    break;

                case "coins35000":
                    Singleton<ScoreManager>.Instance.runtimeData.currentCoin += 35000;
                    Debug.Log("Purchased : 35000 Coins");
                    break;

                case "coins50000":
                    Singleton<ScoreManager>.Instance.runtimeData.currentCoin += 50000;
                    Debug.Log("Purchased : 50000 Coins");
                    break;
            }

            Singleton<ScoreManager>.Instance.SaveData();
            Singleton<UIDisplayScoreManager>.Instance.displayShop_Coin_Power();

        }
        else
        {
            Debug.Log("PURCHASE FAILED!");
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the runtime data into the texts of the in-play display, the main menu and the shop.
/// </summary>
public class UIDisplayScoreManager : Singleton<UIDisplayScoreManager>
{
    public Image PauseBtn;
    public Image PowerButtonImg;
    public Transform ShopCharacterViewPort;
    public Text inPlayScoreText, inPlayCoinText, inPlayPowerText;
    public Text menuBestScoreText, menuCoinText;
    public Text shopCoinText, shopPowerText;

    RuntimeData runtimeData
    {
        get { return Singleton<ScoreManager>.Instance.runtimeData; }
    }

    public void displayInPlayScore_Coin()
    {
        inPlayScoreText.text = runtimeData.currentScore.ToString();
        inPlayCoinText.text = runtimeData.currentCoin.ToString();
    }

    public void displayInPlayPower()
    {
        inPlayPowerText.text = runtimeData.currentPower.ToString();
    }

    public void displayMenuScore()
    {
        menuBestScoreText.text = runtimeData.currentBestScore.ToString();
        menuCoinText.text = runtimeData.currentCoin.ToString();
    }

    public void displayShop_Coin_Power()
    {
        shopCoinText.text = runtimeData.currentCoin.ToString();
        shopPowerText.text = runtimeData.currentPower.ToString();
    }
}

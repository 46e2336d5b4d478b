using UnityEngine;

[CreateAssetMenu(menuName = "Data/RuntimeData")]
public class RuntimeData : ScriptableObject
{
    public int currentScore;
    public int currentBestScore;
    public int currentCoin;
    public int currentPower;
}

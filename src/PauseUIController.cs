/*
 * Each time the pause panel is enabled, it copies the player's current score, coin and distance,
 * truncated to whole numbers, into whichever of the three labels are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUIController : MonoBehaviour {
    public Text scoreLabel;
    public Text coinLabel;
    public Text distanceLabel;

    void OnEnable()
    {
        PlayerController player = GlobalRef.GetPlayerController();
        if(scoreLabel != null)
        {
            scoreLabel.text = ((int)player.Score).ToString();
        }
        if(coinLabel != null)
        {
            coinLabel.text = ((int)player.Coin).ToString();
        }
        if(distanceLabel != null)
        {
            distanceLabel.text = ((int)player.GameDistance).ToString();
        }
    }
}

/*
 * Fills the game-over screen from the player's run and the stored balances. It then plays a
 * one-second shake on the chest, and when that finishes it opens the chest to grant and show the
 * reward. The flow is OnEnable, then the tween's completion callback OnOpenBaoxiang. The chest
 * count used in both steps comes from the same PlayerController.
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class GameOverUIController : MonoBehaviour {

    public Text scoreLabel;
    public Text scoreAdditionLabel;
    public Text coinLabel;
    public Text coinAdditionLabel;
    public Text distanceLabel;
    public Text storeCoinLabel;
    public Text storeDiamondLabel;
    public BaoxiangManager baoxiangManager;
    public Text baoxiangCountLabel;
    public Transform baoxiangBoxTrans;
    public GameObject rewardItemGo;
    public Image rewardItemSprite01;
    public Text rewardItemLabel01;
    public Image rewardItemSprite02;
    public Text rewardItemLabel02;
    public Image rewardItemSprite03;
    public Text rewardItemLabel03;

    void OnEnable()
    {
        PlayerController playerController = GlobalRef.GetPlayerController();
        // The player is ended before its score, coin and distance are read for the labels.
        playerController.Over();
        scoreLabel.text = ((int)playerController.Score).ToString();
        coinLabel.text = ((int)playerController.Coin).ToString();
        distanceLabel.text = ((int)playerController.GameDistance).ToString();

        storeCoinLabel.text = GlobalRef.GetPlayerDataManager().GetCoinNumString();
        storeDiamondLabel.text = GlobalRef.GetPlayerDataManager().Diamond.ToString();

        baoxiangCountLabel.text = string.Format("X{0}", playerController.BaoxiangCount.ToString());

        // The reward panel stays hidden until the chest tween completes.
        rewardItemGo.SetActive(false);
        HOTween.Shake(baoxiangBoxTrans, 1, new TweenParms().Prop("localRotation", new Vector3(0, 0, 30))
            .OnComplete(new TweenDelegate.TweenCallback(OnOpenBaoxiang)), 0.1f, 0.12f);
    }

    void OnOpenBaoxiang()
    {
        baoxiangBoxTrans.gameObject.SetActive(false);
        List<BaoxiangManager.BoxRewardItem> reward = baoxiangManager.GetReward(GlobalRef.GetPlayerController().BaoxiangCount);
        if (reward != null && reward.Count > 0)
        {
            rewardItemGo.SetActive(true);
            // Only the third reward's count label is written here, and only when at least three
            // items were returned.
            if (reward.Count > 2)
            {
                rewardItemLabel03.text = string.Format("X{0}", reward[2].count);
            }
        }
        // Balances are read again after GetReward so the store labels reflect any change it made.
        storeCoinLabel.text = GlobalRef.GetPlayerDataManager().GetCoinNumString();
        storeDiamondLabel.text = GlobalRef.GetPlayerDataManager().Diamond.ToString();
    }
}

/*
 * Connects the in-game HUD to the game. It caches the global managers at Start and hides the pause
 * and death groups. It toggles GameUIManager's pause control when switching between play and the
 * shot reward view, and forwards button presses to GameManager. It also shows a distance as a row
 * of digit prefabs that remove themselves after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {
    #region Fields
    public GameObject gamePanel;
    public GameObject shotRewardPanel;

    public Text scoreLabel;
    public Text coinLabel;
    public Text baoxiangLabel;

    public GameObject pauseGroup;
    public GameObject deathGroup;
    public GameObject overGroup;
    public GameObject[] hpGoArr;
    public Text citieCountLabel;
    public Text baohudunCountLabel;
    public Text shaoziCountLabel;
    public GameObject[] numberPrefArr;
    public GameObject countDownRootGo;
    public GameObject distanceHintRootGo;

    private GameManager gameManager_;
    private PlayerController playerController_;
    private GameAttribute gameAttribute_;
    private PlayerDataManager playerDataManager_;
    #endregion

    void Start()
    {
        gameManager_ = GlobalRef.GetGameManager();
        gameAttribute_ = GlobalRef.GetGameAttribute();
        playerDataManager_ = GlobalRef.GetPlayerDataManager();
        playerController_ = GlobalRef.GetPlayerController();

        // Init runs only after the references are cached, and it hides the two groups at startup.
        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdatePlayerDataInfo()
    {
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        pauseGroup.SetActive(false);
        deathGroup.SetActive(false);
    }

    public void SetToHomeUI()
    {
    }

    public void SetToGameUI()
    {
        GameUIManager.Instance().SetParseEnable(true);
        // The coin total is truncated to an int before it is passed on.
        GameUIManager.Instance().SetGameCoin((int)playerController_.Coin);
    }

    public void SetToShotRewardUI()
    {
        GameUIManager.Instance().SetParseEnable(false);
    }

    public void SetToOverUI()
    {
    }

    public void UpdateScore()
    {
    }

    public void UpdateCoin()
    {
    }

    public void UpdateBaoxiang()
    {
    }

    public void SetDeathGroupEnable(bool enable)
    {
    }

    public void OnPauseButton()
    {
        gameManager_.Pause();
        pauseGroup.SetActive(true);
    }

    public void OnResumeButton()
    {
    }

    void OnCountDown(int sec)
    {
        // Only seconds 0 to 3 are accepted; other values return at once.
        if (sec < 0 || sec > 3)
        {
            return;
        }
    }

    void OnCountDown0()
    {
        OnCountDown(0);
    }

    void OnCountDown1()
    {
        OnCountDown(1);
    }

    void OnCountDown2()
    {
        OnCountDown(2);
    }

    void OnCountDownComplete()
    {
    }

    public void OnResetButton()
    {
        gameManager_.Reset();
    }

    public void OnReviveButton()
    {
        gameManager_.Revive();
    }

    public void OnTabToPlay()
    {
        gameManager_.TapToPlay();
    }

    public void HintDistance(int distance)
    {
        List<int> everyNumber = ComputeEveryNumber(distance);
        List<Transform> numberTraList = new List<Transform>();
        for (int i = 0; i < everyNumber.Count; i++)
        {
            // Each value indexes numberPrefArr directly, so the array needs entries 0 to 10: the
            // digits plus the extra index 10 appended below.
            GameObject numberGo = Instantiate(numberPrefArr[everyNumber[i]]);
            numberGo.transform.SetParent(distanceHintRootGo.transform, false);
            numberTraList.Add(numberGo.transform);
            Destroy(numberGo, 2.0f);
        }
    }

    /// <summary>
    /// Splits a non-negative distance into its digits, most significant first, followed by 10. For
    /// 305, the first loop counts 3 digits; the second yields 10, 5, 0, 3, which reversal turns
    /// into 3, 0, 5, 10. A distance of 0 still gives one digit, [0, 10], since both loops are
    /// do-while.
    /// </summary>
    List<int> ComputeEveryNumber(int distance)
    {
        int count = 0;
        int d = distance;
        do
        {
            count++;
            d = d / 10;
        } while (d > 0);
        // Capacity is the digit count plus one for the trailing 10.
        List<int> everyNumber = new List<int>(count + 1);
        
        d = distance;
        everyNumber.Add(10);
        do
        {
            everyNumber.Add(d % 10);
            d = d / 10;
        } while (d > 0);

        everyNumber.Reverse();

        return everyNumber;
    }
}

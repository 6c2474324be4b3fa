/*
 * The single entry point for every pickup. CollectPowerup sends types whose value is 10 or more to
 * an immediate effect and the rest to a timed record, applies the effect through ActivePowerup and
 * plays a pickup sound. Timed records are kept in an array indexed by enum value and built in
 * Start for the first six values. Update ends expired records during Play, pauses them in any
 * other status at or past Idle, and resumes them on the first Play frame. Enabled coins register
 * here so the double-coin powerup can switch all of them at once.
 */
using UnityEngine;
using System.Collections.Generic;
public class PowerupController : MonoBehaviour {
    private bool doubleCoin;
    private int persistPowerupCount_;
    private PowerupRecord[] powerupRecordArr_;
    private bool IsPaused;
    private GameManager gameManager_;
    private PlayerController playerController_;
    private OpController opController_;
    private PlayerFXController playerFXController_;
    private RewardSceneManager rewardSceneManager_;
    private GameObject magnetCollider_;
    private List<CoinAbsorbTrigger> coinList = new List<CoinAbsorbTrigger>();
    void Start () {
        gameManager_ = GlobalRef.GetGameManager();
        playerController_ = GlobalRef.GetPlayerController();
        opController_ = GlobalRef.GetOpController();
        playerFXController_ = GlobalRef.GetPlayerFXController();
        rewardSceneManager_ = GlobalRef.GetRewardSceneManager();
        // Found by its scene path and kept inactive until Citie enables it.
        magnetCollider_ = GameObject.Find("Player/PlayerOp/Colliders/MagnetCollider");
        if (magnetCollider_ != null) {
            magnetCollider_.SetActive(false);
        } else {
            Debug.LogError("No MagnetCollider!");
        }
        persistPowerupCount_ = 6;
        powerupRecordArr_ = new PowerupRecord[persistPowerupCount_];
        for (int i = 0; i < persistPowerupCount_; ++i) {
            powerupRecordArr_[i] = new PowerupRecord();
            powerupRecordArr_[i].type = (PowerupType)i;
        }
        IsPaused = false;
    }

    void Update () {
        // Relies on the GameStatus ordering: statuses below Idle leave all records untouched.
        if (gameManager_.Status < GameStatus.Idle) {
            return;
        }
        if (gameManager_.Status == GameStatus.Play) {
            for (int i = 0; i < persistPowerupCount_; ++i) {
                PowerupRecord tmp = powerupRecordArr_[i];
                if (tmp.isActive) {
                    if (tmp.isPause) {
                        // A record paused earlier resumes here, and its end is checked from the
                        // next Play frame on.
                        tmp.Resume();
                    } else if (tmp.CheckEnd()) {
                        tmp.Stop();
                        DeActivePowerup(tmp.type);
                    }
                }
            }
        } else {  // other situations.
            for (int i = 0; i < persistPowerupCount_; ++i) {
                PowerupRecord tmp = powerupRecordArr_[i];
                if (tmp.isActive && !tmp.isPause) {
                    // Pausing saves the elapsed time, so time spent outside Play does not count
                    // toward the duration.
                    tmp.Pause();
                }
            }
        }
    }
    //使用道具
    private void ActivePowerup(PowerupType type) {
        switch (type) {
            case PowerupType.Toukui:
                playerFXController_.PlayShieldFX();
                playerController_.Score += GameConfig.scoreEveryPowerup;  // 获得道具加分
				break;
            case PowerupType.Citie:
                magnetCollider_.SetActive(true);
                playerController_.Score += GameConfig.scoreEveryPowerup;  // 获得道具加分
                break;
            case PowerupType.Fly:
                opController_.StartFly();
                playerController_.Score += GameConfig.scoreEveryPowerup;  // 获得道具加分
                break;
            case PowerupType.DoubleCoin:
                // Double coin doubles later JinBi pickups through CoinMultiple and switches every
                // registered coin to its double model.
                playerController_.CoinMultiple = 2;
                playerController_.Score += GameConfig.scoreEveryPowerup;  // 获得道具加分
                SetAllCoinDouble(true);
                doubleCoin = true;
                break;
            case PowerupType.JinBi:
                // Adds the current multiple, so a coin is worth 1, or 2 while DoubleCoin is
                // active.
                playerController_.Coin += playerController_.CoinMultiple;
                playerFXController_.PlayCoinFX();
                playerController_.Score += GameConfig.scoreEveryCoin;  // 获得道具加分
                break;
            case PowerupType.DizzyItem:
            case PowerupType.DonnieItem:
            case PowerupType.JeromeItem:
                // The reward depends on the correct count: 3 unlocks the item for 300 score, 2
                // gives 50 coins and 200 score, 1 gives 30 coins and 100 score, and any other
                // value gives nothing.
                int num = OctupsManager.Instanse().GetCorrectNum();
                if (num == 3)
                {
                    GlobalRef.GetPlayerDataManager().AddUnlockItem(type);
                    playerController_.Score += 300;  // 获得道具加分
                }
                else if (num == 2)
                {
                    playerController_.Coin += 50;
                    playerController_.Score += 200;  // 获得道具加分
                }
                else if (num == 1)
                {
                    playerController_.Coin += 30;
                    playerController_.Score += 100;  // 获得道具加分
                }
                break;
        }

        // The coin display is refreshed after every activation, whatever the type.
        GameUIManager.Instance().SetGameCoin((int)playerController_.Coin);
    }
    //使用完道具
    private void DeActivePowerup(PowerupType type) {
        // Reverses each timed effect; types without a case do nothing here.
        switch (type) {
            case PowerupType.Toukui:
                playerFXController_.StopShieldFX();
                break;
            case PowerupType.Citie:
                magnetCollider_.SetActive(false);
                break;
            case PowerupType.Fly:
                opController_.StopFlyFly();
                break;
            case PowerupType.DoubleCoin:
                SetAllCoinDouble(false);
                playerController_.CoinMultiple = 1;
                doubleCoin = false;
                break;
        }
    }

    private void CollectInstantPowerup(PowerupType type) {
        ActivePowerup(type);
    }
    private void CollectPersistPowerup(PowerupType type) {
        // Indexes the record by enum value, so the type must fall within the six records built in
        // Start.
        PowerupRecord record = powerupRecordArr_[(int)type];

        // Duration is the base plus the selected role's bonus for that type; for example, base 10
        // with a bonus of 2 gives 12 seconds.
        float basicDuration = GameConfig.PowerupDuration;
        switch (type)
        {
            case PowerupType.Citie:
                basicDuration += GlobalRef.GetGameAttribute().SelectedRole.CitieAddition;
                break;
            case PowerupType.Toukui:
                basicDuration += GlobalRef.GetGameAttribute().SelectedRole.ToukuiAddition;
                break;
            case PowerupType.Fly:
                basicDuration += GlobalRef.GetGameAttribute().SelectedRole.FlyAddition;
                break;
            case PowerupType.DoubleCoin:
                basicDuration += GlobalRef.GetGameAttribute().SelectedRole.DoubleCoinAddition;
                break;
        }
        // Collecting a type that is already active restarts its timer from now and runs
        // ActivePowerup again, including the score bonus.
        record.Start(basicDuration);

        ActivePowerup(type);
        // Searches the scene for the bar controller on every timed pickup.
        FindObjectOfType<PowerupUIController>().StartPowerupBar(type, record);
    }

    public bool IsPowerupActive(PowerupType type) {
        // Instant types have no record and always report inactive.
        if ((int)type >= 10) {
            return false;
        }
        PowerupRecord record = powerupRecordArr_[(int)type];
        return record.isActive;
    }

    // 吃到道具后的统一入口
	public void CollectPowerup(PowerupType type) {
        if ((int)type >= 10) {
            CollectInstantPowerup(type);
        } else {
            CollectPersistPowerup(type);
        }

        if (type == PowerupType.JinBi){
            AudioManager.Instanse().SetGameSoundEffect("EatCoin");
        }else{
            AudioManager.Instanse().SetGameSoundEffect("EatPowerup");
        }
    }


    public void AddEnableCoin(CoinAbsorbTrigger coin)
    {
        // The Contains checks keep each coin listed once, even if it is enabled twice without a
        // disable.
        if (!coinList.Contains(coin))
        {
            coinList.Add(coin);
        }
    }
    public void DelEnableCoin(CoinAbsorbTrigger coin)
    {
        if (coinList.Contains(coin))
        {
            coinList.Remove(coin);
        }
    }
    public void SetAllCoinDouble(bool isDouble)
    {
        for (int i = 0; i < coinList.Count; i++)
        {
            // Coins that are already eaten ignore the call inside SetDouble.
            coinList[i].SetDouble(isDouble);
        }
    }


    // 停止相应的道具
	public void StopPowerup(PowerupType type) {
        // Instant types have nothing to stop.
        if ((int)type >= 10) {
            return;
        }
        PowerupRecord record = powerupRecordArr_[(int)type];
        record.Stop();
        DeActivePowerup(type);
    }
    public void Reset() {
        // Stops and deactivates all six records, active or not, so effects, the magnet collider
        // and CoinMultiple go back to their defaults.
        StopAllCoroutines();
        for (int i = 0; i < persistPowerupCount_; ++i) {
            powerupRecordArr_[i].Stop();
            DeActivePowerup((PowerupType)i);
        }
        IsPaused = false;
    }

    public class PowerupRecord {
        public bool isActive;
        public float startTime;
        public float duration;
        public float elapseTime;
        public bool isPause;
        public PowerupType type;
        public PowerupRecord() {
            isActive = false;
            startTime = 0f;
            duration = 0f;
            elapseTime = 0f;
            isPause = false;
            type = PowerupType.None;
        }
        public PowerupRecord(float duration_) {
            isActive = false;
            startTime = 0f;
            duration = duration_;
            elapseTime = 0f;
            isPause = false;
            type = PowerupType.None;
        }
        public void Start(float duration_) {
            isActive = true;
            startTime = Time.time;
            duration = duration_;
            elapseTime = 0f;
            isPause = false;
        }
        public void Pause() {
            // Has no effect on an inactive or already expired record.
            if (isActive && !CheckEnd()) {
                elapseTime = Time.time - startTime;
                isPause = true;
            }
        }
        public void Resume() {
            if (isActive && isPause) {
                // Shifts startTime so that Time.time - startTime equals the saved elapsed time
                // again: started at 10 with duration 8, paused at 13 (elapsed 3) and resumed at 20
                // gives startTime 17, and the record ends once Time.time passes 25.
                startTime = Time.time - elapseTime;
                isPause = false;
            }
        }
        public void Stop() {
            isActive = false;
            startTime = 0f;
            duration = 0f;
        }
        public bool CheckEnd() {
            // A record expires only when elapsed time strictly exceeds duration; an inactive
            // record counts as ended.
            if (!isActive || (Time.time - startTime > duration)) {
                return true;
            }
            return false;
        }
        public float GetRate() {
            if (isActive) {
                // Fraction of the duration that has elapsed; for example, 4 seconds into 8 returns
                // 0.5, and an inactive record returns 0.
                return (Time.time - startTime) / duration;
            }
            return 0f;
        }

    }
}

/*
 * Drives a fixed pool of four powerup countdown bars during play and lets buttons spend stored
 * items to start powerups. Each BarRecord binds one bar slot to a powerup type and a
 * PowerupRecord, and a slot counts as busy exactly when its bar GameObject is active.
 * StartPowerupBar claims a free slot. Update redraws every active slot from its record each frame
 * and frees the slot once the record stops being active, so slots recycle without extra
 * bookkeeping.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PowerupUIController : MonoBehaviour {
    [System.Serializable]
    public class PowerupProgressBar
    {
        public GameObject go;
        public Slider slider;
        public Image icon;
    }

    public List<PowerupProgressBar> powerupBarList = new List<PowerupUIController.PowerupProgressBar>();
    public List<string> powerupIconList = new List<string>();

    private PowerupController powerupController_;
    private BarRecord[] barRecordArr;
    private GameManager gameManager_;

    /// <summary>
    /// A slot's type and record are placeholders until StartPowerupBar overwrites them.
    /// </summary>
    public class BarRecord
    {
        public PowerupType type;
        public PowerupProgressBar bar;
        public PowerupController.PowerupRecord record;

        public BarRecord(PowerupProgressBar bar_)
        {
            type = PowerupType.None;
            bar = bar_;
            record = new PowerupController.PowerupRecord();
        }

        public BarRecord(PowerupType type_, PowerupProgressBar bar_)
        {
            type = type_;
            bar = bar_;
            record = new PowerupController.PowerupRecord();
        }

        public BarRecord(PowerupType type_, PowerupProgressBar bar_, PowerupController.PowerupRecord record_)
        {
            type = type_;
            bar = bar_;
            record = record_;
        }

        public bool IsActive
        {
            get
            {
                return bar.go.activeSelf;
            }
        }

        public void Update()
        {
            if(this.IsActive)
            {
                // The slider shows the remaining share: a rate of 0.25 draws the bar at 0.75, and
                // the bar empties as the rate reaches 1.
                bar.slider.value = 1 - record.GetRate();
            }
        }

        public void SetEnable(bool flag)
        {
            bar.go.SetActive(flag);
        }

        public void SetIcon(string spriteName)
        {
            // Only active bars take an icon, so the bar must be enabled before this is called.
            if(IsActive)
            {
                bar.icon.sprite = Resources.Load<Sprite>(spriteName);
            }
        }
    }

	// Use this for initialization
	void Start () {
        powerupController_ = GlobalRef.GetPowerupController();
        for(int i = 0; i < powerupBarList.Count; i++)
        {
        }
        // Exactly the first four configured bars become slots, so powerupBarList needs at least
        // four entries.
        barRecordArr = new BarRecord[4] { new BarRecord(powerupBarList[0]),
            new BarRecord(powerupBarList[1]),
            new BarRecord(powerupBarList[2]),
            new BarRecord(powerupBarList[3])
        };
        gameManager_ = GlobalRef.GetGameManager();
	}
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < barRecordArr.Length; i++)
        {
            BarRecord br = barRecordArr[i];
            br.Update();
            // Hiding the bar is what frees the slot and makes it available to GetIdleBarRecord
            // again.
            if (br.IsActive && !br.record.isActive)
            {
                br.SetEnable(false);
            }
        }
	}

    BarRecord GetActiveBarRecordByType(PowerupType type)
    {
        for (int i = 0; i < barRecordArr.Length; i++)
        {
            BarRecord br = barRecordArr[i];
            if (br.type == type && br.IsActive)
            {
                return br;
            }
        }
        return null;
    }

    BarRecord GetIdleBarRecord()
    {
        for (int i = 0; i < barRecordArr.Length; i++)
        {
            BarRecord br = barRecordArr[i];
            if (!br.IsActive)
            {
                return br;
            }
        }
        return null;
    }

    public void StartPowerupBar(PowerupType type, PowerupController.PowerupRecord record)
    {
        // A type that already has an active bar is not shown twice, and its existing bar keeps its
        // own record. When all four slots are busy, the request is dropped.
        if(GetActiveBarRecordByType(type) == null)
        {
            BarRecord br = GetIdleBarRecord();
            if(br != null)
            {
                br.type = type;
                br.SetEnable(true);
                // Icons are indexed by the enum's integer value; a type beyond the list keeps the
                // bar's current sprite.
                if((int)type < powerupIconList.Count)
                {
                    br.SetIcon(powerupIconList[(int)type]);
                }
                br.record = record;
            }
        }
    }

    public void UseCitie()
    {
        // Items can only be spent while the game is in the Play state.
        if (gameManager_.Status != GameStatus.Play)
        {
            return;
        }

        // One item is consumed per press; the powerup starts and the counts refresh only if
        // UseItem reports success.
        if (GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Citie, 1))
        {
            powerupController_.CollectPowerup(PowerupType.Citie);
            GlobalRef.GetUIManager().UpdatePlayerDataInfo();
        }
    }

    public void UseBaohudun()
    {
        if (gameManager_.Status != GameStatus.Play)
        {
            return;
        }

        if (GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Baohudun, 1))
        {
            powerupController_.CollectPowerup(PowerupType.Toukui);
            GlobalRef.GetUIManager().UpdatePlayerDataInfo();
        }
    }

    public void UseShaozi()
    {
        if (gameManager_.Status != GameStatus.Play)
        {
            return;
        }

        if (GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Shaozi, 1))
        {
            powerupController_.CollectPowerup(PowerupType.DoubleCoin);
            GlobalRef.GetUIManager().UpdatePlayerDataInfo();
        }
    }
}

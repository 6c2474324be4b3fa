/*
 * Runs a seven-day login reward cycle. On Start it loads a reward table from a JSON resource,
 * restores the next reward index and the last claim date from PlayerPrefs, and shows the reward
 * panel only when today's date differs from the stored claim date. Claiming grants the table entry
 * at the current index through the player data manager, advances the index, stores today's date as
 * a yyyyMMdd integer, saves and hides the panel. The index goes back to 0 only in Init, once it
 * has reached 7.
 */
using System;
using UnityEngine;
using LitJson;

public class LoginRewardManager : MonoBehaviour
{
	//奖励表
	private RewardItem[] rewardItemArr_;

	//每天从第一天开始，依次递增，直到第七天形成循环
	[HideInInspector]
	public int loginRewardIdx;
	//记录领取奖励领到哪一天
	[HideInInspector]
	public int loginRewardRecievedFlag;
	//记录当天领取奖励的日期
	[HideInInspector]
	public int loginRewardRecievedDay;

	//奖励界面
	public GameObject loginRewardGo_;
	//奖励是否领取标记
	public GameObject[] receiveCheckGoes_;

	//领取奖励之后更新首页奖励
    private HomeManager homeManager_;

	//奖励具体信息
	class RewardItem
	{
		//类型
		public PlayerDataType type;
		//数量
		public int count;
	}

	//初始化
	void Init()
    {
		homeManager_ = GetComponent<HomeManager>();
		
		//读取登录奖励配置信息
		TextAsset ta = (TextAsset)Resources.Load("Data/loginReward", typeof(TextAsset));
		if (ta != null)
		{
			// The JSON must be an array whose objects map onto the type and count fields of
			// RewardItem.
			rewardItemArr_ = JsonMapper.ToObject<RewardItem[]>(ta.text);
		}
		else
		{
			//这种情况只会出在打包出现脚本修改错误，或者.json文件没有打包进去
            Debug.LogError("There is no loginReward.json!");
		}
		
		loginRewardIdx = 0;
		loginRewardRecievedFlag = 0;
		loginRewardRecievedDay = 0;

		//玩家下次准备领取的奖励idx
		if (PlayerPrefs.HasKey(PlayerPrefKeyName.LoginRewardIdx))
		{
            loginRewardIdx = PlayerPrefs.GetInt(PlayerPrefKeyName.LoginRewardIdx);

            // A stored 7 means the seventh reward has been claimed. Resetting it and writing it
            // back restarts the cycle at the first day on this launch.
            if (loginRewardIdx >= 7)
            {
                //七天领完之后从第一天重新开始
                loginRewardIdx = 0;
                PlayerPrefs.SetInt(PlayerPrefKeyName.LoginRewardIdx, loginRewardIdx);
            }
		}
		else
		{
			// Missing keys are seeded with the zero defaults, so later reads find them.
			PlayerPrefs.SetInt(PlayerPrefKeyName.LoginRewardIdx, loginRewardIdx);
		}

		//标记领取对应的奖励
		if (PlayerPrefs.HasKey(PlayerPrefKeyName.LoginRewardRecievedFlag))
		{
			loginRewardRecievedFlag = PlayerPrefs.GetInt(PlayerPrefKeyName.LoginRewardRecievedFlag);
		}
		else
		{
			PlayerPrefs.SetInt(PlayerPrefKeyName.LoginRewardRecievedFlag, loginRewardRecievedFlag);
		}

		//天数
		if (PlayerPrefs.HasKey(PlayerPrefKeyName.LoginRewardRecievedDay))
		{
			loginRewardRecievedDay = PlayerPrefs.GetInt(PlayerPrefKeyName.LoginRewardRecievedDay);
		}
		else
		{
			PlayerPrefs.SetInt(PlayerPrefKeyName.LoginRewardRecievedDay, loginRewardRecievedDay);
		}

		// Writes any seeded or reset values before the panel is shown or hidden.
		PlayerPrefs.Save();

		//根据当天是否领取奖励来决定是否显示奖励界面
		if (IsTodayRecieved())
		{
			Display(false);
		}
		else
		{
			Display(true);
		}
	}

	//此时一定是第一次，不是每次激活都会执行
	void	Start()
    {
		Init();
    }

    //状态控制
    public void Display(bool display)
    {
        if (display)
        {
            loginRewardGo_.SetActive(true);

            // The check markers need at least seven entries. Only the one at the next reward index
            // is shown, so index 2 lights the third day.
            for (int idx = 0; idx < 7; ++idx)
            {
                if (idx == loginRewardIdx)
                {
                    receiveCheckGoes_[idx].SetActive(true);
                }
                else
                {
                    receiveCheckGoes_[idx].SetActive(false);
                }
            }
        }
        else
        {
            loginRewardGo_.SetActive(false);
        }
    }

    //领取
    public void ReceiveReward()
    {
        // This guard keeps a second click on the same day from granting the reward twice.
        if (IsTodayRecieved())
        {
            //当天领取过了
            return;
        }

        // The table is read at the next reward index, so it needs an entry for each index from 0
        // to 6.
        RewardItem rewardItem = rewardItemArr_[loginRewardIdx];
        PlayerDataManager playerData = GlobalRef.GetPlayerDataManager();
        // Without a player data manager nothing is granted or recorded, and the panel stays open.
        if (playerData != null)
        {
            //领取奖励
            playerData.AddItem(rewardItem.type, rewardItem.count);

            // The index is not wrapped here. An index of 7 is reset to 0 by Init.
            ++loginRewardIdx;

            // The new index and the claim date, an eight-digit yyyyMMdd integer, are both written
            // before the single Save call.
            PlayerPrefs.SetInt(PlayerPrefKeyName.LoginRewardIdx, loginRewardIdx);

            //记录当前领取的时间
            loginRewardRecievedDay = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
            //记录当前领取的时间，方便今天不再领取
            PlayerPrefs.SetInt(PlayerPrefKeyName.LoginRewardRecievedDay, loginRewardRecievedDay);
            PlayerPrefs.Save();

            //领取当天的奖励之后隐藏奖励界面
            Display(false);

            //更新首页奖励
            if (homeManager_ != null)
            {
                // Updates the home screen's coin and diamond display after the reward has been
                // added.
                homeManager_.UpdateCoinAndDiamond();
            }
        }
    }

    //今天的奖励是否已经被领取过了
    public bool IsTodayRecieved()
    {
        // The date is stored as yyyyMMdd, so the stored default 0 never matches and a first launch
        // shows the panel.
        return int.Parse(System.DateTime.Now.ToString("yyyyMMdd")) == loginRewardRecievedDay;
    }
}

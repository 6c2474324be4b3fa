/*
 * Tracks a daily sign-in streak and which sign-in rewards have been claimed, both stored in
 * PlayerPrefs. Awake loads reward configs from JSON and reads one claimed flag per config. It then
 * compares today's day number with the stored one to extend, restart or keep the streak, clearing
 * claim flags as each config allows. canGetReward tests one entry against the streak, and
 * getReward claims every eligible entry at once, pays coins and diamonds, may unlock a random
 * role, and saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

public class SignInManager : MonoBehaviour
{
    private int _loginNum;//总天数
    private bool[] _rewardGetList;//奖励是否被领取
    /// <summary>
    /// Same indexing as _rewardGetList: entry i's claimed flag is _rewardGetList[i].
    /// </summary>
    private List<SignInConfig> _configs;
    private static SignInManager single;

    public SignInManager() { }
    public static SignInManager Instanse()
    {
        return single;
    }
    void Awake()
    {
        single = this;

        var datas=Resources.Load<TextAsset>("Data/SignInData");
        _configs = JsonMapper.ToObject<List<SignInConfig>>(datas.text);
        // Sized to the config count, so loadRewardGet reads exactly one key per config.
        _rewardGetList = new bool[_configs.Count];
        loadRewardGet();//获取存储的奖励是否被领取

        _loginNum = PlayerPrefs.GetInt("loginNum", 0);

        int lastLoginDay = PlayerPrefs.GetInt("loginDay", 0);
        // On a first launch the stored day is 0, so the gap is thousands of days and the streak
        // starts at 1.
        int currentLoginDay = getDayOffset(0, 0, 0);

        int offset = currentLoginDay - lastLoginDay;//计算相隔的天数
        // A zero gap (same day) or a negative one changes and saves nothing.
        if (offset > 0)//若相隔的天数大于0
        {
            if (offset > 1)//相隔的天数大于1 ，证明 登录中断过，要重置天数和奖励是否被领取的值
            {
                // Today counts as the first day of the new streak.
                _loginNum = 1;
                bool update = false;
                for (int a = 0; a < _configs.Count; a++)
                {
                    SignInConfig config = _configs[a];
                    // Entries marked once keep their claimed state across resets.
                    if (!config.once)
                    {
                        _rewardGetList[a] = false;
                        update = true;
                    }
                }
                if (update)
                {
                    saveRewardGet();//保存更改的奖励是否被领取
                }
            }
            else//若相隔的天数为1 ，领取的奖励有些天数执行重置操作。
            {
                // Consecutive day: a stored streak of 3 becomes 4.
                _loginNum++;
                bool update = false;
                for (int a = 0; a < _configs.Count; a++)
                {
                    SignInConfig config = _configs[a];
                    if (!config.once && config.newDayResetGet)
                    {
                        _rewardGetList[a] = false;
                        update = true;
                    }
                }
                if (update)
                {
                    saveRewardGet();//保存更改的奖励是否被领取
                }
            }
            // Saved only when the day changed.
            PlayerPrefs.SetInt("loginNum", _loginNum);//保存天数
            PlayerPrefs.SetInt("loginDay", currentLoginDay);//保存当前的天数
            PlayerPrefs.Save();
        }
    }

    public int getRewardNum()//奖励的个数
    {
        return _configs.Count;
    }

    public int getLoginNum()//登录的天数
    {
        return _loginNum;
    }

    public SignInConfig getConfig(int index)//根据索引获取signInConfig
    {
        return _configs[index];
    }

    public bool aleadyGetReward(int index)//是否已经领取该当前项的奖励
    {
        return _rewardGetList[index];
    }

    public bool canGetReward(int index)//根据索引判断是否可以领取
    {
        if(_rewardGetList[index])
        {
            return false;
        }

        SignInConfig config = _configs[index];
        bool can = false;
        // Type 0 needs the streak equal to needDays, type 1 below it, type 2 above it; any other
        // type is never claimable. With needDays 7 and type 0, only day 7 qualifies.
        switch(config.needDaysType)
        {
            case 0:
                if(_loginNum == config.needDays)
                {
                    can = true;
                }
                break;
            case 1:
                if(_loginNum < config.needDays)
                {
                    can = true;

                }
                break;
            case 2:

                if (_loginNum>config.needDays)
                {
                    can = true;

                }
                break;
        }
        return can;

    }
    /// <summary>
    /// rewardType 0 adds coins, 1 adds diamonds, other types add no currency; the hero flag is
    /// independent of type.
    /// </summary>
    public bool getReward()//领取奖励 返回值：是否有解锁的角色
    {
        bool haveHeroUp = false;
        PlayerDataManager playerData = GlobalRef.GetPlayerDataManager();
         var coinAdd = 0;
        var diamondAdd = 0;
        var unlockRandomHero = false;
        for(var i = 0; i < _configs.Count; i++)
        {
            SignInConfig config = _configs[i];
            if(canGetReward(i))
            {
                if(config.rewardType == 0)
                {
                    coinAdd += config.rewardNum;
                }
                else if(config.rewardType == 1)
                {
                    diamondAdd += config.rewardNum;
                }
                if(config.rewardRandomHero)
                {
                    unlockRandomHero = true;
                }
                // Marking entry i does not change whether later indices qualify, since
                // canGetReward checks only that index's own flag.
                _rewardGetList[i] = true;
            }
        }
        if(coinAdd > 0)
        {
            playerData.AddItem(PlayerDataType.Coin, coinAdd);
        }
        if(diamondAdd > 0)
        {
            playerData.AddItem(PlayerDataType.Diamond, diamondAdd);
        }
        if(unlockRandomHero)
        {
            List<int> heroCannUnlock = new List<int>();
            // Only role ids 2, 3 and 4 are candidates.
            for(int i = 2; i < 5; i++)
            {
                if(playerData.GetRoleById(i).UnLocked == 0)
                {
                    heroCannUnlock.Add(i);
                }
            }
            if(heroCannUnlock.Count > 0)
            {
                // Picks one locked candidate at random; if all are unlocked, nothing is unlocked
                // and the result stays false.
                int index = new System.Random().Next(heroCannUnlock.Count);
                int id = heroCannUnlock[index];
                playerData.GetRoleById(id).UnLock();
                haveHeroUp = true;
            }
        }
        // Flags are saved even when nothing was claimed.
        saveRewardGet();
        return haveHeroUp;
    }

    private int getDayOffset(int hour, int minute, int second)//从1970 1 1 到现在的天数
    {
        // Uses local time, with the base at local midnight for zero arguments; Days truncates, so
        // the count changes at local midnight.
        DateTime now = DateTime.Now;
        DateTime baseTime = new DateTime(1970, 1, 1, hour, minute, second, 0);
        return (now - baseTime).Days;
    }

    private void loadRewardGet()//加载奖励是否被领取
    {
        for (int a = 0; a < _rewardGetList.Length; a++)
        {
            // A missing key reads as 0, meaning not claimed.
            _rewardGetList[a] = Convert.ToBoolean(PlayerPrefs.GetInt("SignInGetReward_" + a, 0));
        }
    }

    private void saveRewardGet()//保存奖励是否被领取
    {
        for (int a = 0; a < _rewardGetList.Length; a++)
        {
            PlayerPrefs.SetInt("SignInGetReward_" + a, Convert.ToInt32(_rewardGetList[a]));
        }
        PlayerPrefs.Save();
    }
}

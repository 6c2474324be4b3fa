/*
 * Loads the game's static tables from resources and keeps the player's daily and redemption state
 * in PlayerPrefs. Init must run before any getter. It reads the question and plot lists from JSON,
 * the exchange and lottery rows from comma-separated text, the list of redeemed codes, and today's
 * score and lottery count. The daily counters are tied to a stored year,month,day string, so they
 * start from zero on a new day. Each change to them or to the redeemed codes is written back to
 * PlayerPrefs at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Object = System.Object;


/// <summary>
/// 游戏数据管理器
/// </summary>
public class GameDataManager
{
    /// <summary>
    /// 题目数据
    /// </summary>
   List<DataOfQuestion> _DataOfQuestion; 

    /// <summary>
    /// 兑换数据
    /// </summary>
    Dictionary<string, DataOfExchange> _DataOfExchange;

    /// <summary>
    /// 已兑换了的兑换码
    /// </summary>
    List<string> _AlreadyExchange = new List<string>();

    /// <summary>
    /// 抽奖数据
    /// </summary>
    List<DataOfLottery> _DataOfLottery;

    /// <summary>
    /// 剧情数据
    /// </summary>
    List<DataOfPlot> _DataOfPlot;


    /// <summary>
    /// 今日获得总的分数（滚动获得分数）
    /// </summary>
    int todayTotalScore;
    /// <summary>
    /// Holds the stored date as year,month,day without leading zeros. Init compares it with the
    /// clock and then overwrites it with today's date.
    /// </summary>
    string tempDayData = string.Empty;
    /// <summary>
    /// 今日抽奖次数
    /// </summary>
    int todayLotteryTimes;

    /// <summary>
    /// 初始化游戏数据
    /// </summary>
    public void Init()
    {
		string file = "Data/Question";
        
        TextAsset ta = Resources.Load<TextAsset>(file);
        
        _DataOfQuestion = JsonMapper.ToObject<List<DataOfQuestion>>(ta.text);

    
        file = "Data/ExchangeData";
        ta = Resources.Load<TextAsset>(file);
        _DataOfExchange = new Dictionary<string, DataOfExchange>();
        // Rows are split only on CRLF, and the first row is skipped as a header. A file with
        // LF-only line ends becomes one element and loads no rows.
        string[] strs = ta.text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 1; i < strs.Length; i++)
        {
            string str = strs[i];
            if (string.IsNullOrEmpty(str))
            {
                continue;
            }
            string[] oneLine = str.Split(new char[] { ',' });
            // Each kept row needs five fields: id, code, coin count, diamond count and item id.
            // The code is the key, so a repeated code makes Dictionary.Add throw.
            if (oneLine.Length > 1)
            {
                _DataOfExchange.Add(oneLine[1], new DataOfExchange(int.Parse(oneLine[0]), oneLine[1], int.Parse(oneLine[2]), int.Parse(oneLine[3]), int.Parse(oneLine[4])));
            }
        }

        // Without a saved value, the redeemed list starts with the single entry "0".
        string save = PlayerPrefs.GetString("AlreadyExchangeStr", "0");
        string[] asStr = save.Split(new char[] { ',' });
        for (int i = 0; i < asStr.Length; i++)
        {
            _AlreadyExchange.Add(asStr[i]);
        }


        file = "Data/PlotData";
        ta = Resources.Load<TextAsset>(file);
        _DataOfPlot = JsonMapper.ToObject<List<DataOfPlot>>(ta.text);



        tempDayData = PlayerPrefs.GetString("tempDayData", string.Empty);
        DateTime cur = DateTime.Now;
        if (string.IsNullOrEmpty(tempDayData))
        {
            //根据当前日期定日期
            todayTotalScore = PlayerPrefs.GetInt("todayTotalScore", 0);
            todayLotteryTimes = PlayerPrefs.GetInt("todayLotteryTimes", 0);
        }
        else
        {
            string[] strs2 = tempDayData.Split(new char[] { ',' });
            // A stored date that matches today restores both counters. Any other date zeros them
            // and saves the zeros. When no date is stored, the saved counters are kept as they
            // are.
            if (cur.Year == int.Parse(strs2[0]) && cur.Month == int.Parse(strs2[1]) && cur.Day == int.Parse(strs2[2]))
            {
                todayTotalScore = PlayerPrefs.GetInt("todayTotalScore", 0);
                todayLotteryTimes = PlayerPrefs.GetInt("todayLotteryTimes", 0);
            }
            else
            {
                todayTotalScore = 0;
                todayLotteryTimes = 0;
                PlayerPrefs.SetInt("todayTotalScore", todayTotalScore);
                PlayerPrefs.SetInt("todayLotteryTimes", todayLotteryTimes);
            }
        }
        tempDayData = cur.Year.ToString() + "," + cur.Month.ToString() + "," + cur.Day.ToString();
        PlayerPrefs.SetString("tempDayData", tempDayData);


        file = "Data/LotteryData";
        ta = Resources.Load<TextAsset>(file);
        _DataOfLottery = new List<DataOfLottery>();
        // Lottery rows follow the same CRLF and header rules and need three fields: id, coin count
        // and diamond count.
        strs = ta.text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 1; i < strs.Length; i++)
        {
            string str = strs[i];
            if (string.IsNullOrEmpty(str))
            {
                continue;
            }
            string[] oneLine = str.Split(new char[] { ',' });
            if (oneLine.Length > 1)
            {
                _DataOfLottery.Add(new DataOfLottery(int.Parse(oneLine[0]), int.Parse(oneLine[1]), int.Parse(oneLine[2])));
            }
        }
    }

    public List<DataOfQuestion> GetQuestionData()
    {

        return _DataOfQuestion;


    }

    [System.Serializable]
    public class DataOfQuestion
    {
        public int id;
        public string title;
        public string answer1;
        public string answer2;
        public string answer3;
        public int CorrectAs;
    }

    /// <summary>
    /// 兑换数据
    /// </summary>
    public class DataOfExchange
    {

        public DataOfExchange(int id,string Code,int CoinNum,int DiamondNum,int ItemID)
        {
            this.id = id;
            this.Code = Code;
            this.CoinNum = CoinNum;
            this.DiamondNum = DiamondNum;
            this.ItemID = ItemID;

        }
        public int id;
        public string Code;
        public int CoinNum;
        public int DiamondNum;
        public int ItemID;
       
    }

    public DataOfExchange GetExchangeData(string Code)
    {
       // Returns null for a code with no exchange row, so callers check before reading the fields.
       if(_DataOfExchange.ContainsKey(Code))
        {
            return _DataOfExchange[Code];
        }
        else
        {
            return null;
        }
    }

    public bool GetIsExchangeData(string Code)
    {
        if(_AlreadyExchange.Contains(Code))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The whole list is re-joined and saved for every new code. With "0" and "A" stored, adding
    /// "B" saves "0,A,B". A code already present changes nothing.
    /// </summary>
    public void SetExchangeData(string Code)
    {
        if (_AlreadyExchange.Contains(Code))
        {
            return;
        }
        _AlreadyExchange.Add(Code);
        string save = string.Empty;
        for (int i = 0; i < _AlreadyExchange.Count;i++)
        {
            save = save + (i == 0 ? "" : ",") + _AlreadyExchange[i];
        }
        PlayerPrefs.SetString("AlreadyExchangeStr", save);
    }

    [Serializable]
    public class DataOfPlot
    {
        public int id;
        public int roleid;
        public string text;
    }

    public List<DataOfPlot> GetPlotData()
    {
        return _DataOfPlot;

    }


    public void AddTodayScore(int score)
    {
        todayTotalScore = todayTotalScore + score;
        // The score total has no cap and is saved on every call.
        PlayerPrefs.SetInt("todayTotalScore", todayTotalScore);
    }

    public int GetTodayScore()
    {
        return todayTotalScore;

    }

    /// <summary>
    /// 抽奖数据
    /// </summary>
    public class DataOfLottery
    {
        public DataOfLottery(int id, int CoinNum, int DiamondNum)
        {
            this.id = id;
            this.CoinNum = CoinNum;
            this.DiamondNum = DiamondNum;
        }
        public int id;
        public int CoinNum;
        public int DiamondNum;
    }

    public void AddTodayLotteryTimes()
    {
        if(todayLotteryTimes >= 3)
        {
            // 大于三次之后不再累加
            return;
        }
        todayLotteryTimes++;
        PlayerPrefs.SetInt("todayLotteryTimes", todayLotteryTimes);
    }

    /// <summary>
    /// Starting from a count between 0 and 3, the value stays within 0 to 3 because
    /// AddTodayLotteryTimes stops at 3.
    /// </summary>
    public int GetTodayLotteryTimes()
    {
        return todayLotteryTimes;
    }


    public List<DataOfLottery> GetLotteryData()
    {
        return _DataOfLottery;
    }

}

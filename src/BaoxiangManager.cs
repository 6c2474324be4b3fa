/*
 * Loads the box reward tables from the boxReward JSON resource at Awake and grants rewards when
 * boxes are opened. GetReward turns a box count into a reward level, and BoxRewardCenter draws
 * three entries from that level's list. Each drawn entry's type and count are added to the
 * player's data before the drawn list is returned to the caller.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 宝箱管理器
/// </summary>
public class BaoxiangManager : MonoBehaviour
{

    /// <summary>
    /// 奖励列表
    /// </summary>
    BoxRewardCenter boxRewardCenter_;
 

    /// <summary>
    /// 等级宝箱最多个数
    /// </summary>
    public int boxCountLevel01 = 2;
    /// <summary>
    /// 等级2宝箱最多个数
    /// </summary>
    public int boxCountLevel02 = 5;

    #region 宝箱奖励

    void Awake()
    {
        string file = "Data/boxReward";
        TextAsset ta = Resources.Load<TextAsset>(file);
        if (ta != null)
        {
            boxRewardCenter_ = JsonMapper.ToObject<BoxRewardCenter>(ta.text);
        }        
    }

    /// <summary>
    /// Counts map to levels as follows: 1 to 2 gives level 1, 3 to 5 gives level 2, and above 5
    /// gives level 3. For example, 4 boxes give level 2. A count of zero or below returns null and
    /// grants nothing.
    /// </summary>
    public List<BoxRewardItem> GetReward(int boxCount)
    {
        List<BoxRewardItem> items;
        if (boxCount <= 0)
        {
            items = null;
        }
        else
        {
            if (boxCount <= 2)
            {
                items = boxRewardCenter_.GetItemByLevel(1);
            }
            else if (boxCount > 2 && boxCount <= 5)
            {
                items = boxRewardCenter_.GetItemByLevel(2);
            }
            else
            {
                items = boxRewardCenter_.GetItemByLevel(3);
            }
        }

        if (items != null && items.Count > 0)
        {
            PlayerDataManager dataManager = GlobalRef.GetPlayerDataManager();
            for (int i = 0; i < items.Count; i++)
            {
                dataManager.AddItem(items[i].type, items[i].count);
            }
        }

        return items;
    }

    public class BoxRewardItem
    {
        public PlayerDataType type;
        public int count;
    }

    class BoxRewardCenter
    {
        public List<BoxRewardItem> level_01;
        public List<BoxRewardItem> level_02;
        public List<BoxRewardItem> level_03;

        public List<BoxRewardItem> GetItemByLevel(int level)
        {
            // An unknown level, or a level list that is null or empty, yields an empty list, so
            // GetReward grants nothing.
            List<BoxRewardItem> items = new List<BoxRewardItem>();
            List<BoxRewardItem> currentLevel = null;

            switch (level)
            {
                case 1:
                    currentLevel = level_01;
                    break;
                case 2:
                    currentLevel = level_02;
                    break;
                case 3:
                    currentLevel = level_03;
                    break;
            }

            if (currentLevel != null && currentLevel.Count > 0)
            {
                // The three picks are independent draws with replacement, so the same entry can
                // appear and be granted more than once in one opening.
                int startIndex = Random.Range(0, currentLevel.Count);
                items.Add(currentLevel[startIndex]);
                startIndex = Random.Range(0, currentLevel.Count);
                items.Add(currentLevel[startIndex]);
                startIndex = Random.Range(0, currentLevel.Count);
                items.Add(currentLevel[startIndex]);
            }

            return items;
        }
    }

    #endregion


}

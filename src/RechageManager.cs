/*
 * Loads the store item list from a JSON resource in Awake and indexes it by id, with one callback
 * slot per id. RechargeItem records the current id and its callback, then asks the native side to
 * pay the price in cents. JavaEventListener's payment success calls RechargeSuc, which runs the
 * callback stored for the most recently recorded id.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using LitJson;
using System;

public class RechageManager : MonoBehaviour
{

    private static RechageManager single;
    private RechageManager() { }
    private List<StoreItem> _storeItemList;
    private Dictionary<int, StoreItem> _storeItemDic=new Dictionary<int, StoreItem>();
    private Dictionary<int, UnityAction> _storeItemActionDic=new Dictionary<int, UnityAction>();
    private int _currentRechargeID;
    public static RechageManager Instanse()
    {
        return single;
    }
    void Awake()
    {
        single = this;
        var itemsInfo=Resources.Load<TextAsset>("Data/storeZuanshi");
        _storeItemList = JsonMapper.ToObject<List<StoreItem>>(itemsInfo.text);
        for (int a = 0; a < _storeItemList.Count; a++)
        {
            // Dictionary.Add throws on a duplicate id in the JSON.
            _storeItemDic.Add(_storeItemList[a].id, _storeItemList[a]);
            _storeItemActionDic.Add(_storeItemList[a].id, null);
        }
    }

    public StoreItem GetRechargeInfo(int id)
    {
        // Throws KeyNotFoundException for an id missing from the store data.
        return _storeItemDic[id];
    }

    public void setRechargeID(int id)
    {
        _currentRechargeID = id;
    }

    public void RechargeItem(int id, UnityAction action)
    {
        // For ids above 9, a stored flag of 1 under "shangpin" plus the id makes the call return
        // without paying.
        if (id > 9)
        {
            bool havePay = PlayerPrefs.GetInt("shangpin" + id.ToString(), 0) == 1;
            if (havePay)
            {
                return;
            }
        }
        _currentRechargeID = id;
        _storeItemActionDic[id] = action;
        StoreItem data=GetRechargeInfo(id);
        // Price is sent in hundredths, with the fraction truncated by the cast: 6.0 becomes 600.
        SDK.JavaHelper.pay(id, (int)(data.price * 100));
    }

    public void RechargeSuc()
    {
        // The callback stays registered after it runs, so another success for the same id runs it
        // again.
        if (_storeItemActionDic.ContainsKey(_currentRechargeID) && _storeItemActionDic[_currentRechargeID] != null)
        {
            _storeItemActionDic[_currentRechargeID]();
        }
    }

    [Serializable]
    public class StoreItem
    {
        public int id;
        public string name;
        public int diamondCount;
        public int coinCount;
        public string itemStr;
        public bool isDiamondBuy;
        public double price;
        public int addRole;
    }
}

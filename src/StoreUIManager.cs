/*
 * Drives the store panel as a plain class bound to a panel Transform. Init must run first: it
 * wires the close, confirm, cancel and dialog buttons. OpenPanel fills item texts and click
 * handlers once from RechageManager, then lays out the one-time offers again on every call. A
 * diamond item is paid for at once. Other items open a confirmation, which hands the purchase to
 * RechageManager with BuySuc as the callback. BuySuc grants a role, coins or diamonds, marks
 * offers as bought in PlayerPrefs and shows a result dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreUIManager
{
    private Transform _tra;
    private Text Score1;
    private Text Score2;
    private bool _isInit;

    /// <summary>
    /// Every lookup uses a child path, so a renamed child makes Find return null and the following
    /// GetComponent call throws.
    /// </summary>
    public void Init(Transform tra)
    {
        _tra = tra;
        _tra.Find("Top/Close").GetComponent<Button>().onClick.AddListener(CloseStorePanel);
        Score1 = _tra.Find("Top/Score1/Text").GetComponent<Text>();
        Score2 = _tra.Find("Top/Score2/Text").GetComponent<Text>();
        _tra.Find("ConfirmDlg/ButtonOk").GetComponent<Button>().onClick.AddListener(ConfirmBuy);
        _tra.Find("ConfirmDlg/ButtonCancel").GetComponent<Button>().onClick.AddListener(CancelBuy);

        _tra.Find("DiamondTipDlg/title").GetComponent<Text>().text = "提示";
        _tra.Find("DiamondTipDlg/Des").GetComponent<Text>().text = "钻石不足，请先购买钻石";
        _tra.Find("DiamondTipDlg/ButtonOk").GetComponent<Button>().onClick.AddListener(DiamondTip);
        _tra.Find("SucfirmDlg/ButtonOk").GetComponent<Button>().onClick.AddListener(CloseSucDlg);
    }
    private void CloseStorePanel()
    {
        _tra.gameObject.SetActive(false);
        HomeUIManager.Instance().CloseStorePanel();
    }

    public void UpdateStoreScore()
    {
        // The coin text uses the player data's own formatted string. The diamond count is printed
        // as is.
        Score1.text = GlobalRef.GetPlayerDataManager().GetCoinNumString();
        Score2.text = GlobalRef.GetPlayerDataManager().Diamond.ToString();
    }

    public void OpenPanel()
    {
        _tra.gameObject.SetActive(true);
        // Setup runs only once, because calling AddListener again would stack duplicate purchase
        // handlers on each button.
        if (!_isInit)
        {
            InitPanel();
        }
        ReflashPanel();
    }

    private void InitPanel()
    {
        // Normal goods are ids 1 to 8, on children Item1 to Item8. Neither loop uses id 9.
        for (int i = 1; i < 9; i++)
        {
            Transform item = _tra.Find("Goods/Normal/Item" + i.ToString() + "/back");
            RechageManager.StoreItem storeItem = RechageManager.Instanse().GetRechargeInfo(i);
            // An item shows its coin amount if it has one, and its diamond amount otherwise.
            if (storeItem.coinCount > 0)
            {
                item.Find("descrips").GetComponent<Text>().text = storeItem.coinCount.ToString();
            }
            else
            {
                item.Find("descrips").GetComponent<Text>().text = storeItem.diamondCount.ToString();
            }
            if (storeItem.isDiamondBuy)
            {
                item.Find("Text").GetComponent<Text>().text = "钻" + storeItem.price.ToString();
            }
            else
            {
                item.Find("Text").GetComponent<Text>().text = "￥" + storeItem.price.ToString();
            }
            Button btn = item.GetComponent<Button>();
            // The loop variable is copied so that each lambda keeps its own id. Capturing i
            // directly would make every button buy with the final value, 9.
            int j = i;
            btn.onClick.AddListener(() => { BuyItem(j); });
        }

        // Offers are ids 10 to 12, and their price is always shown in yuan.
        for (int i = 10; i < 13; i++)
        {
            Transform item = _tra.Find("Goods/Others/Item" + i.ToString() + "/back");
            RechageManager.StoreItem storeItem = RechageManager.Instanse().GetRechargeInfo(i);

            item.Find("descrips0").GetComponent<Text>().text = storeItem.name;
            item.Find("descrips3").GetComponent<Text>().text = storeItem.itemStr;
            item.Find("PayBT/Text").GetComponent<Text>().text = "￥" + storeItem.price.ToString();
            Button btn = item.GetComponent<Button>();
            int j = i;
            btn.onClick.AddListener(() => { BuyItem(j); });
        }

        _isInit = true;
    }

    private void ReflashPanel()
    {
        // Each offer's bought flag is stored under "shangpin" plus its id, and BuySuc sets it to
        // 1.
        bool[] ss = new bool[3];
        ss[0] = PlayerPrefs.GetInt("shangpin10", 0) == 1;
        ss[1] = PlayerPrefs.GetInt("shangpin11", 0) == 1;
        ss[2] = PlayerPrefs.GetInt("shangpin12", 0) == 1;

        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            if (!ss[i])
            {
                _tra.Find("Goods/Others/Item" + (i + 10).ToString()).gameObject.SetActive(true);
                // Unbought offers stack downward in steps of 317 from y 630. If only 11 is left it
                // sits at 630. If 10 and 12 are left they sit at 630 and 313.
                _tra.Find("Goods/Others/Item" + (i + 10).ToString()).localPosition = new Vector3(0, 630 - 317 * count, 0);
                count++;
            }
            else
            {
                _tra.Find("Goods/Others/Item" + (i + 10).ToString()).gameObject.SetActive(false);
            }
        }
        // Once all three offers are bought, the normal goods move up to y 504.
        if (count == 0)
        {
            _tra.Find("Goods/Normal").localPosition = new Vector3(0, 504, 0);
        }
        else
        {
            _tra.Find("Goods/Normal").localPosition = new Vector3(0, 0, 0);
        }
    }

    private int _currentBuyItem;
    void BuyItem(int id)
    {
        // The id is kept in a field because the confirm button and the purchase callback use it
        // later.
        _currentBuyItem = id;

        RechageManager.StoreItem storeItem = RechageManager.Instanse().GetRechargeInfo(_currentBuyItem);
        //判断是否钻石购买
        if (storeItem.isDiamondBuy)
        {
            //钻石购买判断是否足够，算处理
            if (GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Diamond, (int)storeItem.price))
            {
                BuySuc();
            }
            else
            {
                _tra.Find("DiamondTipDlg").gameObject.SetActive(true);
            }
        }
        else
        {
            _tra.Find("ConfirmDlg").gameObject.SetActive(true);
            // The confirmation text quotes the price in yuan and the item description.
            _tra.Find("ConfirmDlg/Des").GetComponent<Text>().text = "确认花费" + storeItem.price.ToString() + "元购买" + storeItem.itemStr + "?";
        }
    }

    void ConfirmBuy()
    {
        //购买结果以回调方式返回
        RechageManager.Instanse().RechargeItem(_currentBuyItem, BuySuc);
    }

    void CancelBuy()
    {
        _tra.Find("ConfirmDlg").gameObject.SetActive(false);
    }

    void DiamondTip()
    {
        _tra.Find("DiamondTipDlg").gameObject.SetActive(false);
    }

    void BuySuc()
    {
        // Hides the confirmation dialog. For diamond purchases it is already hidden.
        CancelBuy();
        RechageManager.StoreItem storeItem = RechageManager.Instanse().GetRechargeInfo(_currentBuyItem);
        if (storeItem.addRole > 0)
        {
            // A role grant unlocks the lowest-numbered locked role among ids 1 to 4. If all four
            // are already unlocked, nothing happens.
            for (int i = 0; i < 4; i++)
            {
                if (GlobalRef.GetPlayerDataManager().GetRoleById(i + 1).UnLocked == 0)
                {
                    GlobalRef.GetPlayerDataManager().GetRoleById(i + 1).UnLock();
                    break;
                }
            }
        }
        if (storeItem.coinCount > 0)
        {
            GlobalRef.GetPlayerDataManager().AddItem(PlayerDataType.Coin, storeItem.coinCount);
            HomeUIManager.Instance().UpdateAllScore();
        }
        if (storeItem.diamondCount > 0)
        {
            GlobalRef.GetPlayerDataManager().AddItem(PlayerDataType.Diamond, storeItem.diamondCount);
            HomeUIManager.Instance().UpdateAllScore();
        }
        // Only offers (ids above 9) are recorded as bought. The layout refresh right after hides
        // them.
        if (_currentBuyItem > 9)
        {
            PlayerPrefs.SetInt("shangpin" + _currentBuyItem.ToString(),1);
            ReflashPanel();
        }

        // An item that grants neither coins nor diamonds, such as a role-only item, shows only the
        // greeting.
        string des = "恭喜获得";
        if (storeItem.diamondCount > 0)
        {
            des += storeItem.diamondCount + "个钻石";
        }
        if (storeItem.coinCount > 0)
        {
            des += storeItem.coinCount + "个金砖";
        }
        _tra.Find("SucfirmDlg/Des").GetComponent<Text>().text = des;
        _tra.Find("SucfirmDlg").gameObject.SetActive(true);
    }
    void CloseSucDlg()
    {
        _tra.Find("SucfirmDlg").gameObject.SetActive(false);
    }
}

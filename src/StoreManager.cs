/*
 * Runs the in-game store with two catalogs: items bought with currency, and diamond packs. Both
 * are loaded from JSON in Resources, matched by position to the child slots under daojuRoot and
 * zuanshiRoot, and displayed by UpdateStoreInfo. Purchases change balances through
 * PlayerDataManager and then redraw the store; a failed item purchase raises an alert instead.
 * Awake must run before any purchase or refresh, since it builds both lists and binds their
 * labels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour {
    /// <summary>
    /// Catalog entry for an item: the data fields come from JSON, and the UI fields are filled in
    /// Awake from the scene.
    /// </summary>
    [System.Serializable]
    public class StoreDaojuItem
    {
        public int id;
        public PlayerDataType type;
        public int count;
        public int price;
        public PlayerDataType priceType;
        public string nameStr;

        public Text countLabel;
        public Text nameLabel;
        public Text priceLabel;
        public Image priceTypeSprite;
    }

    /// <summary>
    /// Catalog entry for a diamond pack: priceStr is the displayed price, while count is the number
    /// of diamonds granted.
    /// </summary>
    [System.Serializable]
    public class StoreZuanshiItem
    {
        public int id;
        public int count;
        public string name;
        public string priceStr;
        public int price;

        public Text nameLabel;
        public Text priceLabel;
    }

    public Transform daojuRoot;
    public Transform zuanshiRoot;
    public Text storeCoinLabel;
    public Text storeDiamondLabel;
    public GameObject storeGameObject_;
    public Toggle daojuToggle_;
    public Toggle zuanshiToggle_;

    public AlertController alertController;
    public HomeManager homeManager;

    private List<StoreDaojuItem> storeDaojuList_;
    private List<StoreZuanshiItem> storeZuanshiList_;
    private PlayerDataManager playerDataMananger_;
    
    private string countLabelStr = "已有 {0} 个";
    private string jinbiSpriteName = "icon_jinbi";
    private string zuanshiSpriteName = "icon_baoshi";
    private string alertJinbi = "金币不足！";
    private string alertZuanshi = "钻石不足！";

    void Awake()
    {
        playerDataMananger_ = GlobalRef.GetPlayerDataManager();
        TextAsset daojuTa = Resources.Load<TextAsset>("Data/storeDaoju");
        TextAsset zuanshiTa = Resources.Load<TextAsset>("Data/storeZuanshi");

        // LitJson fills each entry's public fields from the JSON arrays. List order defines both
        // the slot mapping and the 1-based purchase ids.
        storeDaojuList_ = LitJson.JsonMapper.ToObject<List<StoreDaojuItem>>(daojuTa.text);
        storeZuanshiList_ = LitJson.JsonMapper.ToObject<List<StoreZuanshiItem>>(zuanshiTa.text);

        if (daojuRoot != null)
        {
            // Child i is bound to catalog entry i, so the JSON list must have at least as many
            // entries as there are child slots; extra entries get no labels.
            for (int i = 0; i < daojuRoot.childCount; i++)
            {
                StoreDaojuItem item = storeDaojuList_[i];
                Transform tra = daojuRoot.GetChild(i);
                // Passing true also collects Text components on inactive children.
                Text[] textArr = tra.GetComponentsInChildren<Text>(true);
                for (int j = 0; j < textArr.Length; j++)
                {
                    // Labels are matched by a substring of their object name; a name containing
                    // several keys is taken by the first check it passes.
                    if (textArr[j].name.IndexOf("NameLabel") >= 0)
                    {
                        item.nameLabel = textArr[j];
                    }
                    else if (textArr[j].name.IndexOf("CountLabel") >= 0)
                    {
                        item.countLabel = textArr[j];
                    }
                    else if (textArr[j].name.IndexOf("PriceLabel") >= 0)
                    {
                        item.priceLabel = textArr[j];
                    }
                }

                Transform priceTypeTra = tra.Find("BuyBtn/Sprite");
                if(priceTypeTra != null)
                {
                    item.priceTypeSprite = priceTypeTra.GetComponent<Image>();
                }
            }
        }

        if (zuanshiRoot != null)
        {
            for (int i = 0; i < zuanshiRoot.childCount; i++)
            {
                StoreZuanshiItem item = storeZuanshiList_[i];
                Transform tra = zuanshiRoot.GetChild(i);

                // Pack slots use fixed child paths rather than a name search.
                Transform nameTra = tra.Find("NameLabel");
                if (nameTra != null)
                {
                    item.nameLabel = nameTra.GetComponent<Text>();
                }
                Transform priceTra = tra.Find("BuyBtn/PriceLabel");
                if (priceTra != null)
                {
                    item.priceLabel = priceTra.GetComponent<Text>();
                }
            }
        }
    }

    public void UpdateStoreInfo()
    {
        for (int i = 0; i < storeDaojuList_.Count; i++)
        {
            StoreDaojuItem item = storeDaojuList_[i];
            if (item.nameLabel != null)
            {
                item.nameLabel.text = item.nameStr;
            }
            if (item.countLabel != null)
            {
                // The owned count comes from player data on each refresh and fills the {0} slot of
                // countLabelStr.
                item.countLabel.text = string.Format(countLabelStr, playerDataMananger_.GetItemCount(item.type));
            }
            if (item.priceLabel != null)
            {
                item.priceLabel.text = item.price.ToString();
            }
            if (item.priceTypeSprite != null)
            {
                if(item.priceType == PlayerDataType.Money)
                {

                }
                else if(item.priceType == PlayerDataType.Diamond)
                {

                }
            }
        }

        for (int i = 0; i < storeZuanshiList_.Count; i++)
        {
            StoreZuanshiItem item = storeZuanshiList_[i];
            item.nameLabel.text = item.name;
            item.priceLabel.text = item.priceStr;
        }

        if (storeCoinLabel != null)
        {
            storeCoinLabel.text = playerDataMananger_.GetCoinNumString(); ;
        }
        if (storeDiamondLabel != null)
        {
            storeDiamondLabel.text = playerDataMananger_.Diamond.ToString();
        }

        // Refreshing the store also refreshes the home screen's currency display when one is
        // linked.
        if (homeManager != null)
        {
            homeManager.UpdateCoinAndDiamond();
        }
    }

    public void purchaseDaoju(int id)
    {
        // Ids are 1-based: id 1 reads entry 0.
        StoreDaojuItem daojuItem = storeDaojuList_[id - 1];
        // The item is granted only if UseItem reports success for the price in its price currency.
        if(playerDataMananger_.UseItem(daojuItem.priceType, daojuItem.price))
        {
            playerDataMananger_.AddItem(daojuItem.type, daojuItem.count);
            UpdateStoreInfo();
        }
        else
        {
            // The price currency is cast straight to AlertType, so the alert shown depends on the
            // two enums sharing underlying values.
            alertController.Alert((AlertType)daojuItem.priceType);
        }
    }

    public void purchaseZuanshi(int id)
    {
        StoreZuanshiItem zuanshiItem = storeZuanshiList_[id - 1];
        // Diamonds are added directly by the pack count; no currency is taken in this method.
        playerDataMananger_.AddItem(PlayerDataType.Diamond, zuanshiItem.count);
        UpdateStoreInfo();
        if (homeManager != null)
        {
            homeManager.UpdateCoinAndDiamond();
        }
    }

    /// <summary>
    /// Shows the store with the item tab on; the selected toggle is set before the other is
    /// cleared.
    /// </summary>
    public void OpenStoreWithDaoju()
    {
        storeGameObject_.SetActive(true);
        daojuToggle_.isOn = true;
        zuanshiToggle_.isOn = false;
    }

    public void OpenStoreWithZuanshi()
    {
        storeGameObject_.SetActive(true);
        zuanshiToggle_.isOn = true;
        daojuToggle_.isOn = false;
    }

    /// <summary>
    /// Parameterless wrappers for UI buttons: the six item wrappers need at least six catalog
    /// entries, and the three pack wrappers need three.
    /// </summary>
    public void purchaseDaoju01()
    {
        this.purchaseDaoju(1);
    }

    public void purchaseDaoju02()
    {
        this.purchaseDaoju(2);
    }

    public void purchaseDaoju03()
    {
        this.purchaseDaoju(3);
    }

    public void purchaseDaoju04()
    {
        this.purchaseDaoju(4);
    }

    public void purchaseDaoju05()
    {
        this.purchaseDaoju(5);
    }

    public void purchaseDaoju06()
    {
        this.purchaseDaoju(6);
    }

    public void purchaseZuanshi01()
    {
        this.purchaseZuanshi(1);
    }

    public void purchaseZuanshi02()
    {
        this.purchaseZuanshi(2);
    }

    public void purchaseZuanshi03()
    {
        this.purchaseZuanshi(3);
    }
}

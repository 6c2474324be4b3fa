/*
 * Shows a modal alert whose text is chosen by AlertType, remembers that type, and sends coin and
 * diamond shortfalls on to the store when the alert is closed. Alert and CloseAlert work as a
 * pair: CloseAlert acts on the type saved by the latest Alert call.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertController : MonoBehaviour {
    public GameObject alertGo;
    public Text alertInfoLabel;
    public StoreManager storeMananger;

    private string alertCoin = "金币不足！";
    private string alertDiamond = "钻石不足！";
    private string alertUnlock = "该角色还没解锁！";
    private string alertMaxLevel = "该角色已经满级！";

    private AlertType alertType_ = AlertType.None;
    /// <summary>
    /// A type with no case below keeps the label's previous text, but it is still stored as the
    /// last type.
    /// </summary>
    public void Alert(AlertType type)
    {
        alertGo.SetActive(true);
        switch(type)
        {
            case AlertType.InSufficientCoin:
                alertInfoLabel.text = alertCoin;
                break;
            case AlertType.InSufficientDiamond:
                alertInfoLabel.text = alertDiamond;
                break;
            case AlertType.RoleLocked:
                alertInfoLabel.text = alertUnlock;
                break;
            case AlertType.RoleMaxLevel:
                alertInfoLabel.text = alertMaxLevel;
                break;
        }
        alertType_ = type;
    }

    public void CloseAlert()
    {
        alertGo.SetActive(false);
        // Only the two currency shortfalls open the store; locked-role and max-level alerts just
        // close.
        if(storeMananger != null)
        {
            switch(alertType_)
            {
                case AlertType.InSufficientCoin:
                    storeMananger.OpenStoreWithDaoju();
                    break;
                case AlertType.InSufficientDiamond:
                    storeMananger.OpenStoreWithZuanshi();
                    break;
            }
        }
    }
    
}
